/*
 * Holds main menu difficulty and attack mode objects behind a static Instance; a newer component
 * replaces the older, destroying it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TemporaryButtonData : MonoBehaviour
{
    public GameObject MainMenuDumbDifficulty;
    public GameObject MainMenuHumanDifficulty;
    public GameObject MainMenuSingleAttack;
    public GameObject MainMenuMultiAttack;

    public static TemporaryButtonData Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(Instance);

            Instance = this;
        }
    }
}
