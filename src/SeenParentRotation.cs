/*
 * Every frame, forces its object to sibling index 1 and sets its local Z rotation to 0 or 180
 * degrees based on the current turn, its owner and the game type. On the player's turn, the
 * player's side is upright and the AI's side is flipped. On the AI's turn in PvP the flip is
 * reversed, while in PvE the layout stays as on the player's turn.
 */
using UnityEngine;

public class SeenParentRotation : MonoBehaviour
{
    public TurnState PlayerOwner;

    private void Update()
    {
        SeenRotation();    
    }

    public void SeenRotation()
    {
        // For any other CurrentTurn value the rotation is left unchanged, but the sibling index is
        // still set.
        gameObject.transform.SetSiblingIndex(1);
        if (GameHandlerV2.Instance.CurrentTurn == TurnState.Player)
        {
            if (PlayerOwner == TurnState.Player)
            {
                transform.localRotation = Quaternion.Euler(0, 0, 000);
            }
            if (PlayerOwner == TurnState.AI)
            {
                transform.localRotation = Quaternion.Euler(0, 0, 180);
            }
        }
        else if (GameHandlerV2.Instance.CurrentTurn == TurnState.AI)
        {
            if (PlayerOwner == TurnState.Player)
            {
                if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvP)
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 180);
                }
                else if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE)
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 000);
                }
            }
            if (PlayerOwner == TurnState.AI)
            {
                if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvP)
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 000);
                }
                else if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE)
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 180);
                }
            }
        }
    }
}
