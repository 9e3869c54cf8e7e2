/*
 * Turns every card in both players' hands and frontlines face up, by asking each container to set
 * its cards face up.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardVisibility : MonoBehaviour
{
    public void MakeAllCardsWasAttacked()
    {
        GameHandlerV2.Instance.Player1.Hand.SetAllCardsToFaceUp();
        GameHandlerV2.Instance.Player2.Hand.SetAllCardsToFaceUp();
        GameHandlerV2.Instance.Player1.Frontline.SetAllCardsToFaceUp();
        GameHandlerV2.Instance.Player2.Frontline.SetAllCardsToFaceUp();
    }

    private static bool wasAttackedToggle;
}
