/*
 * Swaps the sprite on one Image between a serialized red and blue card back whenever asked.
 */
using UnityEngine;
using UnityEngine.UI;


public class ResultCard : MonoBehaviour
{
    [SerializeField] private Image thisImage;
    [SerializeField] private Sprite RedBack;
    [SerializeField] private Sprite BlueBack;
    public void SwitchBackToBlue()
    {
        thisImage.sprite = BlueBack;
    }
    public void SwitchBackToRed()
    {
        thisImage.sprite = RedBack;
    }
}
