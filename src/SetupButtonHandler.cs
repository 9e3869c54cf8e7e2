/*
 * Lets a setup-complete button be pressed only by the side whose turn it is, once that side's
 * frontline holds MaxCardsOnFrontline cards. Start sets the state once and Update re-evaluates it
 * every frame. While doingFakeSetup is set, as RedoSetup does, an empty hand also enables the
 * button. The PvE setup tip is offered only outside that mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetupButtonHandler : MonoBehaviour
{
    public PlayerV2 startingHand;

    [SerializeField] private TurnState Owner;
    [SerializeField] private Button ThisButton;

    void Awake()
    {
        // Overwrites the serialized ThisButton with the Button on this same GameObject, so one
        // must be present there.
        ThisButton = GetComponent<Button>();
    }

    void Start()
    {
        // When it is not this side's turn, interactable is left as it was, both here and in
        // Update.
        if (Owner == GameHandlerV2.Instance.CurrentTurn)
        {
            switch (Owner)
            {
                case TurnState.Player:
                    if (GameHandlerV2.Instance.Player1.Frontline.CardsOnFrontline == GameHandlerV2.Instance.MaxCardsOnFrontline)
                    {
                        ThisButton.interactable = true;
                    }
                    else
                    {
                        ThisButton.interactable = false;
                    }
                    break;
                case TurnState.AI:
                    if (GameHandlerV2.Instance.Player2.Frontline.CardsOnFrontline == GameHandlerV2.Instance.MaxCardsOnFrontline)
                    {
                        ThisButton.interactable = true;
                    }
                    else
                    {
                        ThisButton.interactable = false;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    private void Update()
    {
        if (!GameHandlerV2.Instance.doingFakeSetup)
        {
            if (Owner == GameHandlerV2.Instance.CurrentTurn)
            {
                switch (Owner)
                {
                    case TurnState.Player:
                        if (GameHandlerV2.Instance.Player1.Frontline.CardsOnFrontline == GameHandlerV2.Instance.MaxCardsOnFrontline)
                        {
                            ThisButton.interactable = true;
                            // The tip appears only for the human side in PvE, until SetupDoneHint
                            // is set; it is re-checked each frame while the frontline is full.
                            if(GameHandlerV2.Instance.TypeGame== TypeOfGame.PvE)
                            {
                                if(!InGameTipManager.instance.SetupDoneHint)
                                {
                                    GameHandlerV2.Instance.InGameTutHandler().ShowIGTSetupDone();
                                }
                            }
                        }
                        else
                        {
                            ThisButton.interactable = false;
                        }
                        break;
                    case TurnState.AI:
                        if (GameHandlerV2.Instance.Player2.Frontline.CardsOnFrontline == GameHandlerV2.Instance.MaxCardsOnFrontline)
                        {
                            ThisButton.interactable = true;
                        }
                        else
                        {
                            ThisButton.interactable = false;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            if (Owner == GameHandlerV2.Instance.CurrentTurn)
            {
                switch (Owner)
                {
                    case TurnState.Player:
                        // An empty hand lets a redone setup finish even with free frontline slots,
                        // for example when the deck could not supply enough cards.
                        if (GameHandlerV2.Instance.Player1.Frontline.CardsOnFrontline == GameHandlerV2.Instance.MaxCardsOnFrontline || GameHandlerV2.Instance.Player1.Hand.CardsInHand==0)
                        {
                            ThisButton.interactable = true;
                        }
                        else
                        {
                            ThisButton.interactable = false;
                        }
                        break;
                    case TurnState.AI:
                        if (GameHandlerV2.Instance.Player2.Frontline.CardsOnFrontline == GameHandlerV2.Instance.MaxCardsOnFrontline || GameHandlerV2.Instance.Player2.Hand.CardsInHand == 0)
                        {
                            ThisButton.interactable = true;
                        }
                        else
                        {
                            ThisButton.interactable = false;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
