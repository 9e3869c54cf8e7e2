/*
 * Runs the special abilities of flag, scout and spy cards and the choice menu that offers them. A
 * clicked card is stored in ClickedObject through SetCard, and Update opens the menu for it when
 * no special is in progress. The menu's buttons lead to DeciderOfSpecialAction, DoNormalAttack or
 * HideChoiceMenuOnFlagAbbort. A spy reveals the whole opposing hand at once, and a flag sends its
 * owner back to setup. A scout sets CardsLeftToReveal, and later clicks are handled in Update as
 * reveal targets. ClickedObject, ScoutTemp, SpecialBusy and CardsLeftToReveal carry this state
 * between frames, and a spy or scout action ends the turn after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CardSpecialBehaviour : MonoBehaviour
{
    /// <summary>
    /// The card currently being acted on. It is reset to null after each action, and Update does
    /// nothing while it is null.
    /// </summary>
    public GameObject ClickedObject;
    /// <summary>
    /// Holds the scout card while its targets are picked, because each target click overwrites
    /// ClickedObject.
    /// </summary>
    public GameObject ScoutTemp;
    /// <summary>
    /// Hand cards revealed by a spy owned by Player; a spy owned by AI collects its cards in a
    /// local list instead.
    /// </summary>
    public List<GameObject> finalList = new List<GameObject>();
    /// <summary>
    /// Targets revealed so far in the current scout action, passed to AddResultScout and cleared
    /// when the action ends.
    /// </summary>
    public List<GameObject> ScoutRevealedCards = new List<GameObject>();
    public GameObject ChoiceMenu;
    /// <summary>
    /// Set in Awake, so the instance whose Awake runs last is the one other code reaches.
    /// </summary>
    public static CardSpecialBehaviour Instance;
    /// <summary>
    /// While true, Update treats clicks as scout targets instead of opening the choice menu.
    /// </summary>
    public bool SpecialBusy;
    public bool isFlagSpecialUsedByPlayer1;
    public bool isFlagSpecialUsedByPlayer2;
    public ButtonHandlerGame doneButton1;
    public ButtonHandlerGame doneButton2;
    /// <summary>
    /// Remaining scout reveals, from 0 to 2 because GetCardsToRevealNumber clamps it.
    /// </summary>
    public int CardsLeftToReveal;
    /// <summary>
    /// Delay in seconds that EndingTurnOnActionDone waits before the turn ends.
    /// </summary>
    public float SecondsToWaitBeforeEndActionTakesPlace;

    public void SetCard(GameObject GO)
    {
        ClickedObject = GO;
    }

    private void Awake()
    {
        if (Instance != this)
        {
            Instance = this;
        }
    }

    public void DeciderOfSpecialAction()
    {
        // When AmountOfAttacks is zero, BattleResultHandler's last-battle list is cleared before
        // this special adds its own result.
        if (BattleHandlerV2.self.AmountOfAttacks == 0)
        {
            BattleResultHandler.Instance.ClearCardFromLastBattleList();
        }

        // A card of a rank with no special still hides the menu and sets SpecialBusy below.
        if (ClickedObject.GetComponent<CardV2>().UnitRank == UnitRankInnumbers.FLAG)
        {
            Debug.Log("Red Flag Special!");
            SpecialFlagBehaviour();
        }
        else if (ClickedObject.GetComponent<CardV2>().UnitRank == UnitRankInnumbers.SCOUT)
        {
            GameHandlerV2.Instance.SetCurrentActionTextTo("Click Cards to Scout!");
            SpecialScoutBehaviour();
        }
        else if (ClickedObject.GetComponent<CardV2>().UnitRank == UnitRankInnumbers.SPY)
        {
            SpecialSpyBehaviour(ClickedObject.GetComponent<CardV2>());
        }

        AudioHandler.instance.ButtonSound.Play();
        HideChoiceMenu();
        // The scout stays busy until its reveals are used and the spy until its turn ends; the flag
        // retreat has left the battle for a new setup, so it leaves no special busy.
        SpecialBusy = GameHandlerV2.Instance.BattleState;
    }

    /// <summary>
    /// Hands the clicked card to GameHandlerV2 as ButtonDownObject for an ordinary attack. Clearing
    /// ClickedObject stops Update from reopening the menu.
    /// </summary>
    public void DoNormalAttack()
    {
        AudioHandler.instance.ButtonSound.Play();
        HideChoiceMenu();
        GameHandlerV2.Instance.ButtonDownObject = ClickedObject;
        InputHandler.Instance.SetBlockInput(false, false, true, true);
        ClickedObject = null;
    }

    /// <summary>
    /// Sets ScoutTemp as a side effect, because GetCardsToRevealNumber reads the owner from
    /// ScoutTemp and not from ClickedObject.
    /// </summary>
    public int AvailableScoutTargetCount()
    {
        ScoutTemp = ClickedObject;
        return GetCardsToRevealNumber();
    }

    public void SpecialScoutBehaviour()
    {
        // Marking the scout itself as attacked lets CardV2.Update show it face up, except in PvE
        // on Normal difficulty.
        ClickedObject.GetComponent<CardV2>().WasAttacked = true;
        ScoutTemp = ClickedObject;

        var ScoutPos = ClickedObject.GetComponent<CardV2>().PositionInFrontline;
        if (GameHandlerV2.Instance.CurrentTurn == TurnState.Player)
        {
            Debug.Log("RF" + ScoutPos + "-S");
        }
        else
        {
            Debug.Log("BF" + ScoutPos + "-S");
        }

        // If this is 0, Update's else branch ends the turn on the next click and records no scout
        // result.
        CardsLeftToReveal = GetCardsToRevealNumber();
        InputHandler.Instance.SetBlockInput(false, false, true, true);
    }

    /// <summary>
    /// Counts the opposing frontline's non-null cards that are not yet WasAttacked, then clamps the
    /// count to 2. With 3 such cards it returns 2, and with 1 it returns 1. An AI-owned scout looks
    /// at Player1's frontline, and a Player-owned scout looks at Player2's.
    /// </summary>
    private int GetCardsToRevealNumber()
    {
        int Count = 0;
        if (ScoutTemp.GetComponent<CardV2>().PlayerOwner == TurnState.AI)
        {
            foreach (var card in GameHandlerV2.Instance.Player1.Frontline.GameObjects)
                if (card != null)
                    if (!card.GetComponent<CardV2>().WasAttacked)
                        Count++;
        }
        else if (ScoutTemp.GetComponent<CardV2>().PlayerOwner == TurnState.Player)
        {
            foreach (var card in GameHandlerV2.Instance.Player2.Frontline.GameObjects)
                if (card != null)
                    if (!card.GetComponent<CardV2>().WasAttacked)
                        Count++;
        }

        Count = Mathf.Clamp(Count, 0, 2);

        return Count;
    }

    /// <summary>
    /// Marks every non-null card in the opposing hand as attacked and turns it face up. Up to three
    /// of these cards go to AddResultSpy, with null in each unused slot: two revealed cards give
    /// (spy, first, second, null).
    /// </summary>
    public void SpecialSpyBehaviour(CardV2 Spy)
    {
        if (Spy.PlayerOwner == TurnState.Player)
        {
            Debug.Log("RF" + Spy.PositionInFrontline + "-S" + " , ");

            var OpponentCards = GameHandlerV2.Instance.Player2.Hand.GameObjects;
            finalList.Clear();

            for (int i = 0; i < OpponentCards.Count; i++)
            {
                // Empty hand slots hold null and are skipped.
                if (OpponentCards.ElementAtOrDefault(i) != null)
                {
                    OpponentCards[i].GetComponent<CardV2>().WasAttacked = true;
                    OpponentCards[i].GetComponent<CardV2>().TurnCard();
                    OpponentCards[i].GetComponent<CardV2>().SwitchFace(CardFace.FaceUp);
                    finalList.Add(OpponentCards[i]);
                }
            }

            if (finalList.Count == 3)
            {
                BattleResultHandler.Instance.AddResultSpy(Spy, finalList[0].GetComponent<CardV2>(), finalList[1].GetComponent<CardV2>(), finalList[2].GetComponent<CardV2>());
            }
            if (finalList.Count == 2)
            {
                BattleResultHandler.Instance.AddResultSpy(Spy, finalList[0].GetComponent<CardV2>(), finalList[1].GetComponent<CardV2>(), null);
            }
            if (finalList.Count == 1)
            {
                BattleResultHandler.Instance.AddResultSpy(Spy, finalList[0].GetComponent<CardV2>(), null, null);
            }
            if (finalList.Count == 0)
            {
                BattleResultHandler.Instance.AddResultSpy(Spy, null, null, null);// SPy is alone
            }
        }
        else if (Spy.PlayerOwner == TurnState.AI)
        {
            Debug.Log("BF" + Spy.PositionInFrontline + "-S" + " , ");

            var OpponentCards = GameHandlerV2.Instance.Player1.Hand.GameObjects;
            var revealedCards = new List<GameObject>();
            for (int i = 0; i < OpponentCards.Count; i++)
            {
                if (OpponentCards.ElementAtOrDefault(i) != null)
                {
                    OpponentCards[i].GetComponent<CardV2>().WasAttacked = true;
                    OpponentCards[i].GetComponent<CardV2>().TurnCard();
                    OpponentCards[i].GetComponent<CardV2>().SwitchFace(CardFace.FaceUp);
                    revealedCards.Add(OpponentCards[i]);
                }
            }

            if (revealedCards.Count == 3)
            {
                BattleResultHandler.Instance.AddResultSpy(Spy, revealedCards[0].GetComponent<CardV2>(), revealedCards[1].GetComponent<CardV2>(), revealedCards[2].GetComponent<CardV2>());
            }
            if (revealedCards.Count == 2)
            {
                BattleResultHandler.Instance.AddResultSpy(Spy, revealedCards[0].GetComponent<CardV2>(), revealedCards[1].GetComponent<CardV2>(), null);
            }
            if (revealedCards.Count == 1)
            {
                BattleResultHandler.Instance.AddResultSpy(Spy, revealedCards[0].GetComponent<CardV2>(), null, null);
            }
            if (revealedCards.Count == 0)
            {
                BattleResultHandler.Instance.AddResultSpy(Spy, null, null, null);// SPy is alone
            }
        }

        // ClickedObject is the spy itself here, because DeciderOfSpecialAction passes its CardV2.
        // HasAttacked makes CardV2.Update show the card's overlay.
        ClickedObject.GetComponent<CardV2>().WasAttacked = true;
        ClickedObject.GetComponent<CardV2>().HasAttacked = true;
        ClickedObject = null;
        SpecialBusy = false;

        HideChoiceMenu();
        StartCoroutine(EndingTurnOnActionDone());
    }

    /// <summary>
    /// Counts non-null cards in the opposing hand that are not yet revealed. ClickedObject must be
    /// set. Any owner other than Player counts Player1's hand.
    /// </summary>
    public int SpyCardCount()
    {
        List<GameObject> OpponentCards = null;

        if (ClickedObject.GetComponent<CardV2>().PlayerOwner == TurnState.Player)
        {
            OpponentCards = GameHandlerV2.Instance.Player2.Hand.GameObjects;
        }
        else
        {
            OpponentCards = GameHandlerV2.Instance.Player1.Hand.GameObjects;
        }
        int toReturn = 0;

        for (int i = 0; i < OpponentCards.Count; i++)
        {
            if (OpponentCards.ElementAtOrDefault(i) != null)
                if (!OpponentCards[i].GetComponent<CardV2>().WasAttacked)
                    toReturn++;
        }

        return toReturn;
    }

    /// <summary>
    /// Leaves the battle by clearing the battle, draw and restock flags, setting StartUp and hiding
    /// the Game object. The flag owner's cards are then returned to the deck, reset, moved to setup
    /// locations and shuffled, and the owner's setup runs again.
    /// </summary>
    public void SpecialFlagBehaviour()
    {
        GameHandlerV2.Instance.BattleState = false;
        GameHandlerV2.Instance.CardDrawState = false;
        GameHandlerV2.Instance.ResotckFrontlineState = false;
        GameHandlerV2.Instance.StartUp = true;
        GameHandlerV2.Instance.Game.SetActive(false);

        if (ClickedObject.GetComponent<CardV2>().PlayerOwner == TurnState.AI)
        {
            isFlagSpecialUsedByPlayer2 = true;
            doneButton2.isClickable = true;
            // In PvE the player-2 setup panel stays hidden and the game view is shown again. In
            // PvP the setup panel is reopened and its completion flag is reset.
            if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE)
            {
                GameHandlerV2.Instance.SetupPlayer2.SetActive(false);
                GameHandlerV2.Instance.Game.SetActive(true);
            }

            BattleResultHandler.Instance.AddResultFlag(ClickedObject.GetComponent<CardV2>());

            if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvP)
            {
                GameHandlerV2.Instance.SetupPlayer2Complete = false;
                GameHandlerV2.Instance.SetupPlayer2.SetActive(true);
            }
            GameHandlerV2.Instance.Player2.ReturnAllCardsToDeck();
            GameHandlerV2.Instance.Player2.ResetCardOnTurnStart();
            GameHandlerV2.Instance.Player2.Deck.SwapLocationsToSetup();
            GameHandlerV2.Instance.Player2.Deck.ShuffleDeck();
            GameHandlerV2.Instance.Player2.RedoSetup();
        }
        else if (ClickedObject.GetComponent<CardV2>().PlayerOwner == TurnState.Player)
        {
            isFlagSpecialUsedByPlayer1 = true;
            doneButton1.isClickable = true;
            BattleResultHandler.Instance.AddResultFlag(ClickedObject.GetComponent<CardV2>());

            GameHandlerV2.Instance.SetupPlayer1Complete = false;
            GameHandlerV2.Instance.SetupPlayer1.SetActive(true);

            GameHandlerV2.Instance.Player1.ReturnAllCardsToDeck();
            GameHandlerV2.Instance.Player1.ResetCardOnTurnStart();
            GameHandlerV2.Instance.Player1.Deck.SwapLocationsToSetup();
            GameHandlerV2.Instance.Player1.Deck.ShuffleDeck();
            GameHandlerV2.Instance.Player1.RedoSetup();
        }

        InputHandler.Instance.SetBlockInput(false, false, true, true);
        SpecialBusy = false;
        ClickedObject = null;
    }

    /// <summary>
    /// Shows the menu only for a card that belongs to the player whose turn it is and has not
    /// attacked yet; in every other case the menu is hidden.
    /// </summary>
    private void SpecialCard()
    {
        if (ClickedObject.GetComponent<CardV2>().PlayerOwner == GameHandlerV2.Instance.CurrentTurn &&
               !ClickedObject.GetComponent<CardV2>().HasAttacked)
        {
            ShowChoiceMenu();
        }
        else
        {
            HideChoiceMenu();
        }
    }

    /// <summary>
    /// Runs every frame while a card is clicked. With no special in progress it drives the menu.
    /// During a scout action each click is checked as a target: with CardsLeftToReveal at 2, the
    /// first valid click lowers it to 1 and the second lowers it to 0 and reports the result.
    /// </summary>
    void Update()
    {
        if (ClickedObject != null)
        {
            if (SpecialBusy == false)
            {
                SpecialCard();
            }
            else
            {
                if (CardsLeftToReveal > 0)
                {
                    // A target must belong to the opponent, sit on the frontline and not be
                    // revealed yet. A click that fails this check is ignored, but ClickedObject
                    // stays set until another click replaces it.
                    if (ClickedObject.GetComponent<CardV2>().PlayerOwner != GameHandlerV2.Instance.CurrentTurn &&
                         ClickedObject.GetComponent<CardV2>().cardState == CardState.OnFrontLine &&
                          !ClickedObject.GetComponent<CardV2>().WasAttacked)
                    {
                        ClickedObject.GetComponent<CardV2>().WasAttacked = true;
                        ClickedObject.GetComponent<CardV2>().TurnCard();
                        ClickedObject.GetComponent<CardV2>().SwitchFace(CardFace.FaceUp);
                        CardsLeftToReveal--;
                        ScoutRevealedCards.Add(ClickedObject);
                        ClickedObject = null;

                        // One or two cards have been revealed at this point, matching the count
                        // the scout started with.
                        if (CardsLeftToReveal == 0)
                        {
                            if (ScoutRevealedCards.Count == 0)
                            {
                                BattleResultHandler.Instance.AddResultScout(ScoutTemp.GetComponent<CardV2>(), null, null);
                            }
                            else if (ScoutRevealedCards.Count == 1)
                            {
                                BattleResultHandler.Instance.AddResultScout(ScoutTemp.GetComponent<CardV2>(), ScoutRevealedCards[0].GetComponent<CardV2>(), null);
                                Debug.Log("B" + ScoutRevealedCards[0].GetComponent<CardV2>().PositionInFrontline);
                            }
                            else
                            {
                                BattleResultHandler.Instance.AddResultScout(ScoutTemp.GetComponent<CardV2>(), ScoutRevealedCards[0].GetComponent<CardV2>(), ScoutRevealedCards[1].GetComponent<CardV2>());
                                Debug.Log("B" + ScoutRevealedCards[0].GetComponent<CardV2>().PositionInFrontline + ", B" + ScoutRevealedCards[1].GetComponent<CardV2>().PositionInFrontline);
                            }
                            ScoutRevealedCards.Clear();
                            StartCoroutine(EndingTurnOnActionDone());
                            SpecialBusy = false;
                            ScoutTemp = null;
                        }
                    }
                }
                else
                {
                    Debug.Log("There are no cards left to reveal");
                    ClickedObject = null;
                    ScoutRevealedCards.Clear();
                    StartCoroutine(EndingTurnOnActionDone());
                    SpecialBusy = false;
                    ScoutTemp = null;
                }
            }
        }
    }

    /// <summary>
    /// Blocks input for the delay, then restores the input setting used after other actions. It
    /// clears SpecialBusy again, because DeciderOfSpecialAction sets it after the spy returns, and
    /// then raises both players' OnBattleDonePlayer events.
    /// </summary>
    private IEnumerator EndingTurnOnActionDone()
    {
        GameHandlerV2.Instance.SetCurrentActionTextTo("Ending turn!");
        InputHandler.Instance.SetBlockInput(true, false, false, false);
        yield return new WaitForSeconds(SecondsToWaitBeforeEndActionTakesPlace);
        InputHandler.Instance.SetBlockInput(false, false, true, true);
        SpecialBusy = false;
        Debug.Log("Ending turn for a reason");
        GameHandlerV2.Instance.Player1.OnBattleDonePlayer.Invoke();
        GameHandlerV2.Instance.Player2.OnBattleDonePlayer.Invoke();
    }

    /// <summary>
    /// Places the menu on the clicked card. The last rotation assignment copies the card's
    /// rotation, so the menu faces the same way as the card.
    /// </summary>
    public void ShowChoiceMenu()
    {
        ChoiceMenu.SetActive(true);
        ChoiceMenu.GetComponent<ChoiceMenu>().Special.gameObject.SetActive(true);
        ChoiceMenu.GetComponent<ChoiceMenu>().ShowSpecial();
        ChoiceMenu.transform.position = ClickedObject.transform.position;

        if (ClickedObject.GetComponent<CardV2>().PlayerOwner == TurnState.AI)
        {
            ChoiceMenu.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180f));
            ChoiceMenu.transform.localRotation = ClickedObject.transform.rotation;
        }
        else if (ClickedObject.GetComponent<CardV2>().PlayerOwner == TurnState.Player)
        {
            ChoiceMenu.transform.localRotation = Quaternion.Euler(Vector3.zero);
            ChoiceMenu.transform.localRotation = ClickedObject.transform.rotation;
        }
    }

    public void HideChoiceMenu()
    {
        ChoiceMenu.SetActive(false);
        // Moves the hidden menu back to the origin until ShowChoiceMenu places it again.
        ChoiceMenu.transform.position = Vector3.zero;
    }

    /// <summary>
    /// Cancels the menu without using a special. It also clears GameHandlerV2's clicked objects and
    /// resets local state, so Update stays idle until the next click.
    /// </summary>
    public void HideChoiceMenuOnFlagAbbort()
    {
        AudioHandler.instance.ButtonSound.Play();
        HideChoiceMenu();
        GameHandlerV2.Instance.ClearClickedObjects();
        InputHandler.Instance.SetBlockInput(false, false, true, true);
        ClickedObject = null;
        SpecialBusy = false;
    }
}
