/*
 * Holds one card's state, meaning its attack flags, owner, rank, frontline position and face
 * sprites. SwitchFace picks a sprite from the owner and the face, and TurnCard rotates the card so
 * it reads upright for whoever is viewing. Update then reveals attacked cards and shows an overlay
 * on cards that have attacked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CardV2 : MonoBehaviour
{
    //Properties to give to build a card
    public bool WasAttacked;

    //Sprites
    public Sprite CardFaceUpPlayer1;

    public Sprite CardFaceUpPlayer2;
    public Sprite CardFaceDownPlayer1;
    public Sprite CardFaceDownPlayer2;

    public int PositionInFrontline;

    public CardState cardState;

    public bool HasAttacked;

    public bool CanAttack;
    public Image ThisObjectRenderer;

    [SerializeField]
    private bool _hasSpecialAbility;

    /// <summary>
    /// Read-only from code; the value comes from the serialized field set in the inspector.
    /// </summary>
    public bool HasSpecialAbility
    {
        get { return _hasSpecialAbility; }
    }

    public TurnState PlayerOwner = TurnState.Player;

    public UnitRankInnumbers UnitRank = UnitRankInnumbers.NONE;

    public string UnitNameBasedOnRank = "N/A";

    public CardFace CurrentFace = CardFace.FaceDown;

    public int _LastListIndex = -1;

    public bool Interactable;
    public GameObject Overlay;

    public void SetParent(Transform parent)
    {
        transform.SetParent(parent);
    }

    public void SetState(CardState state)
    {
        cardState = state;
    }

    public void SetOwner(TurnState owner)
    {
        PlayerOwner = owner;
    }

    /// <summary>
    /// Player-owned cards use the Player1 sprites, and any other owner uses the Player2 sprites.
    /// Both branches see the same face, because CurrentFace is assigned first.
    /// </summary>
    public void SwitchFace(CardFace Face)
    {
        CurrentFace = Face;

        if (PlayerOwner == TurnState.Player)
        {
            if (Face == CardFace.FaceDown)
            {
                ThisObjectRenderer.sprite = CardFaceDownPlayer1;
            }
            else
            {
                ThisObjectRenderer.sprite = CardFaceUpPlayer1;
            }
        }
        else
        {
            if (CurrentFace == CardFace.FaceDown)
            {
                ThisObjectRenderer.sprite = CardFaceDownPlayer2;
            }
            else
            {
                ThisObjectRenderer.sprite = CardFaceUpPlayer2;
            }
        }
    }

    public void ResetTransform()
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Rotates the card to 0 or 180 degrees. On Player's turn, Player cards sit at 0 and AI cards
    /// at 180. On AI's turn in PvP this is inverted, since the second player is viewing, while in
    /// PvE it stays the same as on Player's turn.
    /// </summary>
    public void TurnCard()
    {
        //Vertical Card flip
        if (GameHandlerV2.Instance.CurrentTurn == TurnState.Player)
        {
            if (PlayerOwner == TurnState.Player)
            {
                transform.localRotation = Quaternion.Euler(0, 0, 0f);
            }
            if (PlayerOwner == TurnState.AI)
            {
                transform.localRotation = Quaternion.Euler(0, 0, 180f);
            }
        }
        else if (GameHandlerV2.Instance.CurrentTurn == TurnState.AI)
        {
            if (PlayerOwner == TurnState.Player)
            {
                if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvP)
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 180f);
                }
                else if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE)
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 0f);
                }
            }
            if (PlayerOwner == TurnState.AI)
            {
                if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvP)
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 0f);
                }
                else if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE)
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 180f);
                }
            }
        }
    }

    /// <summary>
    /// Applied every frame, so an attacked card is turned face up again even after other code flips
    /// it. In PvE on Normal difficulty attacked cards are not revealed, and the overlay stays
    /// hidden during AI's turn.
    /// </summary>
    private void Update()
    {
        if (WasAttacked)
        {
            if (!(GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE &&
                 DifficultyHandler.Instance.Difficulty == AIDifficulty.Normal))
            {
                TurnCard();
                SwitchFace(CardFace.FaceUp);
            }
        }

        if (HasAttacked)
        {
            if ((!(GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE &&
                 DifficultyHandler.Instance.Difficulty == AIDifficulty.Normal)) ||
                 (GameHandlerV2.Instance.CurrentTurn != TurnState.AI))
            {
                Overlay.SetActive(true);
            }
        }
        else
        {
            Overlay.SetActive(false);
        }
    }
}
