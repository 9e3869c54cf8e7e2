/*
 * Drives one side of a card match. Start wires its own phase delegates, and the overlay's
 * screen-opened event either runs setup or refills the hand. A normal turn goes RefillHand,
 * OnBattleStart, OnBattleComplete, then either OnRestock or OnRestockDone. During restock, cards
 * come from the hand through RestockFrontline until OnRestockDone fires OnPlayerTurnComplete.
 * Update refreshes the card-tracking arrays and toggles the turn UI every frame. Most decisions
 * read shared state on the GameHandlerV2, InputHandler, BattleHandlerV2 and CardSpecialBehaviour
 * singletons, and IsActive gates these actions to the player whose turn it is.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PlayerV2 : MonoBehaviour
{
    public Button TurnCompleteButton;
    public Text CurrentAction;
    public GameObject ShowLastMoveButton;
    public GameObject DynamicBackgroundDuringSetup;
    public GameObject ShowReturnButton;

    /// <summary>
    /// Which side this player is; it is compared with CurrentTurn and with each card's PlayerOwner,
    /// and it picks Player1 or Player2 on the game handler.
    /// </summary>
    public TurnState Owner;

    public DeckHandlerV2 Deck;
    public HandHandlerV2 Hand;
    public FrontlineHandlerV2 Frontline;
    public PlayerCardTracking Collection;

    /// <summary>
    /// True while it is this player's turn; most handlers below do nothing when it is false, and
    /// Update then hides all turn UI.
    /// </summary>
    public bool IsActive;
    /// <summary>
    /// While true, StartTurn runs SetupStart instead of RefillHand, and Update does not switch on
    /// the last-move and return buttons.
    /// </summary>
    public bool InSetup;

    /// <summary>
    /// Turn-phase callbacks. Start subscribes this class's own handlers to several of them, so
    /// invoking OnBattleDonePlayer, for example, runs OnBattleComplete along with any outside
    /// listeners.
    /// </summary>
    public delegate void PlayerHandling();
    public PlayerHandling OnCardDrawPlayer;
    private PlayerHandling OnBattleStartPlayer;
    public PlayerHandling OnBattleDonePlayer;
    private PlayerHandling OnRestockNeededPlayer;
    public PlayerHandling onRestockDonePlayer;
    public PlayerHandling OnPlayerTurnComplete;
    public PlayerHandling OnNoAttackAvaiable;
    public PlayerHandling OnSetupStart;
    public PlayerHandling OnSetupComplete;
    /// <summary>
    /// Carries the clicked object during setup; Start binds it to OnSetup.
    /// </summary>
    public delegate void SetupLink(GameObject buttonDownObject);
    public SetupLink onSetup;

    void Start()
    {
        OnCardDrawPlayer += OnCardDraw;
        OnBattleStartPlayer += OnBattleStart;
        OnBattleDonePlayer += OnBattleComplete;
        OnRestockNeededPlayer += OnRestock;
        onRestockDonePlayer += OnRestockDone;
        OnSetupStart += SetupStart;
        onSetup += OnSetup;
        // Every player instance subscribes to the same overlay event, and StartTurn filters by
        // IsActive, so only the side whose turn it is reacts.
        OverlayHandlerNew.Instance.OnScreenOpened += StartTurn;
    }

    // Checks if a the game has started or if a turn is starting
    private void StartTurn()
    {
        // Attack flags are reset before either branch runs, so HasAttacked from the previous turn
        // does not carry into setup or the new turn.
        if (IsActive)
        {
            ResetCardOnTurnStart();
            if (InSetup)
            {
                SetupStart();
            }
            else if (!InSetup)
            {
                // RefillHand also moves the turn into the battle phase by calling OnBattleStart.
                RefillHand(); // draw cards till the hand is full
            }
        }
    }

    // handels the start of the setup
    protected virtual void SetupStart()
    {
        // The deck is built and shuffled before drawing, so the 8 draws below take the first
        // InDeck cards of the freshly shuffled order.
        DynamicBackgroundDuringSetup.SetActive(true);
        Deck.InstantiateDeck(); // instantiates the whole deck 
        Deck.ShuffleDeck(); // shuffles the deck

        for (int c = 0; c < 8; c++) // loop to draw 8 cards in hand
        {
            OnCardDraw(); // draws a card;
        }
        Hand.SetAllCardsToFaceUp();     // sets all cards in hand to face up
        Frontline.SetAllCardsToFaceUp(); // sets all cards on the Frontline to face up
    }

    public virtual void RedoSetup()
    {
        // Swaps the waiting-start subscriber so the next waiting screen calls the setup variant on
        // the game handler instead of the turn variant.
        OverlayHandlerNew.Instance.OnWaitingStart += GameHandlerV2.Instance.SwitchSetupOnScreenBlack;
        OverlayHandlerNew.Instance.OnWaitingStart -= GameHandlerV2.Instance.SwitchTurnOnScreenBlackened;

        CameraHandler.Instance.SetCameraToNeutral();
        ActionTekstHandler.Instance.DisableAllItems();

        // doingFakeSetup also lets SetupButtonHandler enable its button when the hand is empty.
        InSetup = true;
        GameHandlerV2.Instance.doingFakeSetup = true;
        // Hand and frontline are pointed back at their setup slot lists and rebuilt as all-null,
        // all-free entries; the lists only drop their old references here, and the draws below
        // fill them again.
        Hand.Childs = Hand.SetupPositions;
        Hand.ChildsFree.Clear();
        Hand.GameObjects.Clear();

        for (int c = 0; c < 8; c++) // loop to add 8 empty hand slots
        {
            Hand.GameObjects.Add(null);
            Hand.ChildsFree.Add(true);
        }

        Frontline.Childs = Frontline.SetupPositions;
        Frontline.ChildsFree.Clear();
        Frontline.GameObjects.Clear();

        // The frontline slot count comes from MaxCardsOnFrontline, unlike the hand's fixed 8
        // slots.
        for (int c = 0; c < GameHandlerV2.Instance.MaxCardsOnFrontline; c++)
        {
            Frontline.GameObjects.Add(null);
            Frontline.ChildsFree.Add(true);
        }

        for (int c = 0; c < 8; c++) // loop to draw 8 cards in hand
        {
            OnCardDraw(); // draws a card;
        }

        Hand.SetAllCardsToFaceUp();     // sets all cards in hand to face up
        Frontline.SetAllCardsToFaceUp(); // sets all cards on the Frontline to face up
        // These are the same input flags OnSetup sets when a player becomes active during setup.
        InputHandler.Instance.SetBlockInput(false, false, true, true, false);
        ActionTekstHandler.Instance.DisableAllItems();

    }

    // Every frame will do stuff with what is needed for the game to happen
    protected virtual void Update()
    {
        // Runs before the IsActive check, so the tracking arrays stay current for the inactive
        // side too.
        UpdateCollectionCards(Collection); // Function to save a copy of all the cards in the scene & there stuff

        // The no-moves check waits until both setups are complete, so empty hands and decks during
        // setup do not raise OnNoAttackAvaiable.
        if (GameHandlerV2.Instance.SetupPlayer1Complete && GameHandlerV2.Instance.SetupPlayer2Complete)
        {
            CheckAttackAvaiable();
        }

        // An inactive player hides every turn control and stops here; the rest of Update applies
        // only to the active player.
        if (!IsActive)
        {
            ShowLastMoveButton.SetActive(false);
            ShowReturnButton.SetActive(false);
            CurrentAction.gameObject.SetActive(false);
            TurnCompleteButton.gameObject.SetActive(false);
            return;
        }

        if (IsActive)
        {
            if (!InSetup)
            {
                ShowLastMoveButton.SetActive(true);
                ShowReturnButton.SetActive(true);
            }
            CurrentAction.gameObject.SetActive(true);
            // The end-turn button shows only in battle state with no special effect busy. The
            // BattleOccuring check comes last, so a running battle hides it even when SpecialBusy
            // is false.
            if (GameHandlerV2.Instance.BattleState)
            {
                if (!CardSpecialBehaviour.Instance.SpecialBusy)
                {
                    TurnCompleteButton.gameObject.SetActive(true);
                }
                else
                {
                    TurnCompleteButton.gameObject.SetActive(false);
                }
                if (BattleHandlerV2.self.BattleOccuring)
                {
                    TurnCompleteButton.gameObject.SetActive(false);
                }
            }
            else
            {
                TurnCompleteButton.gameObject.SetActive(false);
            }

            // Reasserted every frame, so the active player's hand and frontline stay face up.
            Hand.SetAllCardsToFaceUp();
            Frontline.SetAllCardsToFaceUp();
        }
    }
    
    // Will trigger on any moument a card is drawn
    protected virtual void OnCardDraw()
    {
        // Takes the first deck entry still in state InDeck, scanning from index 0; entries in
        // other states are skipped and stay in the list. The method returns right after RemoveAt,
        // so the loop never continues over shifted indices. If the deck is empty or holds no
        // InDeck card, nothing is drawn and no error is raised.
        if (Deck.GameObjects.Count > 0)
        {
            for (int d = 0; d < Deck.GameObjects.Count; d++)
            {
                if (Deck.GameObjects[d].GetComponent<CardV2>().cardState == CardState.InDeck)
                {
                    Hand.OnCardToHand(Deck.GameObjects[d], 0f);
                    Deck.GameObjects.RemoveAt(d);
                    return;
                }
            }
        }
    }

    // Will trigger when ever a active card tries to attack
    protected virtual void OnBattleStart()
    {
        // Entered from RefillHand. If no frontline card can attack, the phase is closed at once
        // through OnBattleComplete, and the PvE tip check below still runs afterwards.
        GameHandlerV2.Instance.SetCurrentActionTextTo("Attack!");
        GameHandlerV2.Instance.BattleState = true; // set the state of the game to battle
        if (!Frontline.ACardOnFrontlineCanAttack())
        {
            Debug.Log("Battle Complete when battle starts");
            OnBattleComplete();
        }
        if(GameHandlerV2.Instance.TypeGame==TypeOfGame.PvE)
        {
            if(!InGameTipManager.instance.FrontlineHint)
            {
                GameHandlerV2.Instance.InGameTutHandler().ShowIGTFrontline();
            }
        }
    }

    // Will trigger when the Battle is Completed
    protected virtual void OnBattleComplete()
    {
        // This is the handler behind OnBattleDonePlayer; only the active player continues.
        if (IsActive) // if it is this players turn
        {
            GameHandlerV2.Instance.BattleState = false; // Switch the battlestate to not battle anymore
            CardSpecialBehaviour.Instance.SetCard(null);
            CardSpecialBehaviour.Instance.HideChoiceMenu();

            // A full frontline ends the turn directly; otherwise the player enters restock.
            // Example with MaxCardsOnFrontline 3: 3 cards on the frontline go to OnRestockDone,
            // and 2 cards with a non-negative hand count go to OnRestock.
            if (Frontline.CardsOnFrontline == GameHandlerV2.Instance.MaxCardsOnFrontline)
            {
                OnRestockDone();
            }
            else if (Hand.CardsInHand >= 0)
            {
                OnRestock();
            }
            else
            {
                OnRestockDone();
            }
        }
    }

    // Will triger when the Frontline is in need of restocking
    protected virtual void OnRestock()
    {
        // Only raises the restock state and prompt. The card moves happen in RestockFrontline,
        // which ends restock when the hand is empty or the frontline is already full.
        GameHandlerV2.Instance.SetCurrentActionTextTo("Fill Frontline!");
        GameHandlerV2.Instance.ResotckFrontlineState = true;
        if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE)
        {
            if (!InGameTipManager.instance.HandHint)
            {
                GameHandlerV2.Instance.InGameTutHandler().ShowIGTHand();
            }
        }
    }
    
    // Will Trigger when restocking is need to be closed
    protected virtual void OnRestockDone()
    {
        // Restock state is cleared before the turn-end callback, so listeners of
        // OnPlayerTurnComplete already see it off.
        GameHandlerV2.Instance.ResotckFrontlineState = false; // sets the state to not needing restocking
        OnPlayerTurnComplete.Invoke(); // calls back and says this turn is compleate
    }

    // Will Trigger when a card is clicked during the setup
    protected virtual void OnSetup(GameObject ButtonDownObject)
    {
        
        // During setup, a click toggles a card between hand and frontline for the active player.
        if (IsActive)
        {
            if (ButtonDownObject != null) // if the object clicked is retrieved
            {
                if (ButtonDownObject.GetComponent<CardV2>().cardState == CardState.InHand) // if its card state is in the hand
                {

                    // A card moves only while the frontline has room. Afterwards the input flags
                    // depend on whether it is now full: with a maximum of 3, placing the third
                    // card sets the third flag to false, while 2 cards keep it true.
                    if (Frontline.CardsOnFrontline != GameHandlerV2.Instance.MaxCardsOnFrontline)
                    {
                        Frontline.OnClickToFrontline(ButtonDownObject,GameHandlerV2.Instance.TranstionTime); // card is moved to the frontline
                        Hand.CardRemove(ButtonDownObject); // card is removed from hand
                    }

                    if (Frontline.CardsOnFrontline == GameHandlerV2.Instance.MaxCardsOnFrontline)
                    {
                        InputHandler.Instance.SetBlockInput(false, false, false, true, true);
                    }
                    else
                    {
                        InputHandler.Instance.SetBlockInput(false, false, true, true, true);
                    }
                    
                }
                else if (ButtonDownObject.GetComponent<CardV2>().cardState == CardState.OnFrontLine) // if its card state is on the frontline
                {
                    // A frontline card returns to the hand with no capacity check on the hand.
                    Hand.OnCardToHand(ButtonDownObject,GameHandlerV2.Instance.TranstionTime); // card is moved back into hand
                    Frontline.CardRemove(ButtonDownObject); // card is removed from the frontline
                }

                // Cleared for any non-null click, including cards that were in neither state.
                GameHandlerV2.Instance.ClearClickedObjects();
            }

            Frontline.SetAllCardsToFaceUp(); // sets all the cards on the Frontline to face up
        }
        else
        {
            // An inactive player becomes active here only if it owns the current turn and its
            // frontline is not yet full; the clicked object is not handled in this call.
            if (GameHandlerV2.Instance.CurrentTurn == Owner && Frontline.CardsOnFrontline != GameHandlerV2.Instance.MaxCardsOnFrontline)
            {  
                IsActive = true;
                InputHandler.Instance.SetBlockInput(false, false, true, true, false);
            }
        }
    }

    // Used to deep copy the cards and place them in the collection cards
    protected void UpdateCollectionCards(PlayerCardTracking original)
    {
        // Copies each tracked card's position, state and face into arrays indexed like Cards.
        // CardPosition, CardState and CardFace need at least as many entries as Cards, or the
        // indexed assignment throws.
        for (int CardNumber = 0; CardNumber < original.Cards.Count; CardNumber++)
        {
            original.CardPosition[CardNumber] = original.Cards[CardNumber].transform.position;
            original.CardState[CardNumber] = original.Cards[CardNumber].GetComponent<CardV2>().cardState;
            original.CardFace[CardNumber] = original.Cards[CardNumber].GetComponent<CardV2>().CurrentFace;
        }
    }

    // Makes sure the player has the right amounts of cards in hand, if the hand is to small it will draw till this s not the sase anymore
    public void RefillHand()
    {
        if (IsActive)
        {
            // Hand info is refreshed first so CardsInHand is current. The number drawn is the
            // shortfall: with MaxHandSize 8 and 5 in hand, 3 draws run. If the deck runs dry,
            // fewer cards arrive but the battle still starts. A hand above the maximum only logs
            // an error, and the turn does not advance.
            Hand.UpdateHandInfo();
            if (Hand.CardsInHand < GameHandlerV2.Instance.MaxHandSize)
            {
                int NumberToDraw = GameHandlerV2.Instance.MaxHandSize - Hand.CardsInHand;
                for (int c = 0; c < NumberToDraw; c++)
                {
                    OnCardDraw();
                }
                GameHandlerV2.Instance.CardDrawState = false;
                OnBattleStart();
            }
            else if (Hand.CardsInHand == GameHandlerV2.Instance.MaxHandSize)
            {
                GameHandlerV2.Instance.CardDrawState = false;
                OnBattleStart();
            }
            else
            {
                Debug.LogError("More cards in hand then that are allowed");
            }
        }
    }

    /// <summary>
    /// Called with a clicked object during restock. Only in-hand cards owned by this player move
    /// onto a frontline that has room. Only a later call that finds the frontline full ends
    /// restock, so filling the last slot does not by itself end the turn.
    /// </summary>
    public void RestockFrontline(GameObject ButtonDownObject)
    {
        if (IsActive)
        {
            // With an empty hand, OnRestockDone runs here and the capacity check below is skipped.
            if (Hand.CardsInHand == 0)
            {
                // An empty hand and empty deck with no attacker only logs the win message; the
                // turn still ends below.
                if(Deck.GameObjects.Count == 0)
                {
                    if (!Frontline.ACardOnFrontlineCanAttack())
                    {
                        Debug.LogError("This player: " + gameObject.name + " has won the game since opponent has no more moves");
                    }
                }
                OnRestockDone();
            }
            else if (Frontline.CardsOnFrontline < GameHandlerV2.Instance.MaxCardsOnFrontline)
            {
                if (ButtonDownObject != null)
                {
                    if (ButtonDownObject.GetComponent<CardV2>().cardState == CardState.InHand)
                    {
                        if (ButtonDownObject.GetComponent<CardV2>().PlayerOwner == Owner)
                        {
                            Frontline.OnClickToFrontline(ButtonDownObject, GameHandlerV2.Instance.TranstionTime);
                            Hand.CardRemove(ButtonDownObject);
                        }
                    }
                }
            }
            else
            {
                OnRestockDone();
            }
        }
    }

    // This function handles a clicked card during the battle
    public virtual void BattleHandlingInPlayer(GameObject ClickedCardObject)
    {
        // A clicked frontline card is offered to BattleHandlerV2. A clicked in-battle card is
        // pulled back to its owner's frontline, Player1 for TurnState.Player and Player2 for
        // TurnState.AI, whichever player handles the click.
        if (IsActive)
        {
            if (ClickedCardObject != null)
            {
                if (ClickedCardObject.GetComponent<CardV2>().cardState == CardState.OnFrontLine)
                {
                    BattleHandlerV2.self.OnCardToBattleCheck(ClickedCardObject);
                    Frontline.UpdateFrontlineInfo();
                }
                else if (ClickedCardObject.GetComponent<CardV2>().cardState == CardState.InBattle)
                {
                    BattleHandlerV2.self.RemoveCardFromBattle(ClickedCardObject);
                    if (ClickedCardObject.GetComponent<CardV2>().PlayerOwner == TurnState.Player)
                    {
                        GameHandlerV2.Instance.Player1.Frontline.OnClickToFrontline(ClickedCardObject, GameHandlerV2.Instance.TranstionTime);
                    }
                    else if (ClickedCardObject.GetComponent<CardV2>().PlayerOwner == TurnState.AI)
                    {
                        GameHandlerV2.Instance.Player2.Frontline.OnClickToFrontline(ClickedCardObject, GameHandlerV2.Instance.TranstionTime);
                    }
                }
                GameHandlerV2.Instance.ClearClickedObjects();
            }
            else
            {
                // With no click, this counts frontline cards that cannot attack or have already
                // attacked, skipping null slots. The total it is compared with is the frontline
                // list length, empty slots included, plus one if this side has a card in battle.
                // Example: 3 slots whose cards have all attacked and no card in battle gives 3 ==
                // 3, so the battle phase ends.
                int CannotAttackOrHasAttackedCount = 0;
                for (int i = 0; i < Frontline.GameObjects.Count; i++)
                {
                    if (Frontline.GameObjects.ElementAtOrDefault(i) != null)
                    {
                        if (Frontline.GameObjects[i].GetComponent<CardV2>().CanAttack == false || Frontline.GameObjects[i].GetComponent<CardV2>().HasAttacked == true)
                        {
                            CannotAttackOrHasAttackedCount++;
                        }
                    }
                }
                int NumberToCompare = 0;
                if (Owner == TurnState.AI)
                {
                    NumberToCompare = Frontline.GameObjects.Count;
                    if (BattleHandlerV2.self.AICard != null)
                    {
                        NumberToCompare++;
                    }
                }
                else if (Owner == TurnState.Player)
                {
                    NumberToCompare = Frontline.GameObjects.Count;
                    if (BattleHandlerV2.self.PlayerCard != null)
                    {
                        NumberToCompare++;
                    }
                }
                if (CannotAttackOrHasAttackedCount == NumberToCompare)
                {
                    Debug.LogError("The amount of cards that Can not attack OR already have attacked (" + CannotAttackOrHasAttackedCount + "), is equal to the amount of cards on the frontline (+ card in battle): (" + NumberToCompare + ")");
                    OnBattleDonePlayer();
                }
            }

            // This check runs whether or not a card was clicked. Once no battle is running, this
            // side has no card in battle, and none of its frontline cards can attack, the battle
            // phase ends.
            if (!BattleHandlerV2.self.BattleOccuring)
            {
                if (Owner == TurnState.AI)
                {
                    if (BattleHandlerV2.self.AICard == null)
                    {
                        if (!Frontline.ACardOnFrontlineCanAttack())
                        {
                            Debug.Log("No AI card attacking And no card can attack");
                            OnBattleDonePlayer();
                        }
                    }
                }
                else if (Owner == TurnState.Player)
                {
                    if (BattleHandlerV2.self.PlayerCard == null)
                    {
                        if (!Frontline.ACardOnFrontlineCanAttack())
                        {
                            Debug.Log("No Player card attacking And no card can attack");
                            OnBattleDonePlayer();
                        }
                    }
                }
            }
        }
    }

    public void ReturnToFrontline(GameObject card)
    {
        // A card is put back only if this player owns it and the frontline has room; frontline
        // info is refreshed in every case.
        if (card.GetComponent<CardV2>().PlayerOwner == Owner)
        {
            if (Frontline.CardsOnFrontline < GameHandlerV2.Instance.MaxCardsOnFrontline)
            {
                if (card != null)
                {
                    Frontline.OnClickToFrontline(card, GameHandlerV2.Instance.TranstionTime);
                }
            }
        }
        Frontline.UpdateFrontlineInfo();
    }

    // This function is needed to move all the cards to the deck after a match is done.
    public void ReturnAllCardsToDeck()
    {
        // WasAttacked is cleared on each hand and frontline card before it goes to the deck. Both
        // lists are then emptied completely, leaving no slots until RedoSetup rebuilds them.
        for (int handobject = 0; handobject < Hand.GameObjects.Count; handobject++)
        {
            if (Hand.GameObjects.ElementAtOrDefault(handobject) != null)
            {
                Hand.GameObjects[handobject].GetComponent<CardV2>().WasAttacked = false;
                Deck.AddCardToDeck(Hand.GameObjects[handobject]);
            }
        }
        Hand.GameObjects.Clear();
        for (int frontlineobject = 0; frontlineobject < Frontline.GameObjects.Count; frontlineobject++)
        {
            if (Frontline.GameObjects.ElementAtOrDefault(frontlineobject) != null)
            {
                Frontline.GameObjects[frontlineobject].GetComponent<CardV2>().WasAttacked = false;
                Deck.AddCardToDeck(Frontline.GameObjects[frontlineobject]);
            }
        }
        Frontline.GameObjects.Clear();
    }

    // Function to set a player active
    public virtual void SetActive()
    {
        // Every tracked card is turned first, and then this player's hand and frontline are forced
        // face up regardless of that turn.
        IsActive = true;
        TurnAllCards();
        Hand.SetAllCardsToFaceUp();
        Frontline.SetAllCardsToFaceUp();
    }

    public void SetDeactive()
    {
        // Once IsActive is false, Update no longer forces these cards face up, so they stay face
        // down.
        IsActive = false;
        Hand.SetAllCardsToFaceDown();
        Frontline.SetAllCardsToFaceDown();
    }

    protected void CheckAttackAvaiable()
    {
        // Raises OnNoAttackAvaiable only when the deck and hand are empty and neither
        // ACardOnFrontlineCanAttack nor ACardOnFrontlineCanAttackEndTurn reports true. The message
        // grows as each condition passes but is logged only at the last step. The event is raised
        // on Player1 or Player2, chosen by Owner, and Update calls this every frame, so listeners
        // can fire repeatedly.
        string message = Owner.ToString();
        if (Deck.DeckIsEmpty)
        {
            message += " has an empty deck";
            if (Hand.CardsInHand == 0)
            {
                message += ", and an empty hand";
                if (!Frontline.ACardOnFrontlineCanAttackEndTurn() && !Frontline.ACardOnFrontlineCanAttack())
                {
                    message += ", and no cards able to attack";
                    Debug.Log(message);
                    if (Owner ==TurnState.Player)
                    {
                        GameHandlerV2.Instance.Player1.OnNoAttackAvaiable();
                    }
                    else
                    {
                        GameHandlerV2.Instance.Player2.OnNoAttackAvaiable();
                    }
                }
            }
        }
    }

    protected void CheckAttackAvaiableToEndTurn()
    {
        // Same chain as CheckAttackAvaiable, but it tests only ACardOnFrontlineCanAttack.
        string message = Owner.ToString();
        if (Deck.DeckIsEmpty)
        {
            message += " has an empty deck";
            if (Hand.CardsInHand == 0)
            {
                message += ", and an empty hand";
                if (!Frontline.ACardOnFrontlineCanAttack())
                {
                    message += ", and no cards able to attack";
                    Debug.Log(message);
                    if (Owner == TurnState.Player)
                    {
                        GameHandlerV2.Instance.Player1.OnNoAttackAvaiable();
                    }
                    else
                    {
                        GameHandlerV2.Instance.Player2.OnNoAttackAvaiable();
                    }
                }
            }
        }
    }

    public void TurnAllCards()
    {
        // Acts on every card in Collection, not only those in hand or on the frontline.
        foreach (GameObject card in Collection.Cards)
        {
            card.GetComponent<CardV2>().TurnCard();
        }
    }

    public void TurnAllCardsIfAttacked()
    {
        // Turns only cards flagged WasAttacked; within this class, ReturnAllCardsToDeck is where
        // that flag is cleared.
        foreach (GameObject card in Collection.Cards)
        {
            if (card.GetComponent<CardV2>().WasAttacked)
            {
                card.GetComponent<CardV2>().TurnCard();
            }
        }
    }


    //Debug function that logs for each card placed on the frontline
    public void GetStartingHand()
    {
        foreach (GameObject card in Collection.Cards)
        {
            // Logs a fixed text for each card whose PositionInFrontline is not -1, without
            // identifying the card.
            if (card.GetComponent<CardV2>().PositionInFrontline != -1)
            {
                Debug.Log("Something");
            }
        }
    }

    public void ResetCardOnTurnStart()
    {
        foreach (GameObject card in Collection.Cards)
        {
            // Resets every card in Collection, wherever it currently is.
            card.GetComponent<CardV2>().HasAttacked = false;
            card.GetComponent<CardV2>()._LastListIndex = -1;
        }
    }

    private void SwapLocationsToGameLocationsHand()
    {

        // Moves the hand from setup slots to game slots and marks every game slot occupied.
        // Non-null cards are packed into consecutive slots in list order, and any beyond
        // MaxHandSize go back to the deck. Example: with MaxHandSize 5 and 7 cards, the first 5
        // fill slots 0 to 4 and the last 2 are reparented to the deck holder and removed.
        // GamePositions needs at least MaxHandSize entries.
        Hand.ChildsFree.Clear();

        // loop for all the hand stuffs
        Hand.Childs = Hand.GamePositions;

        for (int c = 0; c < Hand.GamePositions.Count; c++)
        {
            Hand.ChildsFree.Add(false);
        }
        int keptCards = 0;
        for (int c = 0; c < Hand.GameObjects.Count; c++)
        {
            if (Hand.GameObjects.ElementAtOrDefault(c) != null)
            {
                if (keptCards >= GameHandlerV2.Instance.MaxHandSize)
                {
                    Hand.GameObjects[c].GetComponent<CardV2>().SetParent(Deck.DeckHolder.transform);
                    Hand.GameObjects[c].GetComponent<CardV2>().ResetTransform();
                    Deck.AddCardToDeck(Hand.GameObjects[c]);
                    Hand.CardRemove(Hand.GameObjects[c]);
                }
                else
                {
                    Hand.GameObjects[c].GetComponent<CardV2>().SetParent(Hand.GamePositions[keptCards]);
                    Hand.GameObjects[c].GetComponent<CardV2>().ResetTransform();
                    keptCards++;
                }
            }
        }
    }
    private void SwapLocationsToGameLocationsFrontline()
    {
        // Unlike the hand, frontline cards keep their index: the card at list index c goes to
        // GamePositions[c], so GamePositions must be at least as long as the frontline list.
        Frontline.ChildsFree.Clear();
        

        // loop for all the frontline stuffs
        Frontline.Childs = Frontline.GamePositions;

        for (int c = 0; c < Frontline.GamePositions.Count; c++)
        {
            Frontline.ChildsFree.Add(false);
        }

        for (int c = 0; c < Frontline.GameObjects.Count; c++)
        {
            if (Frontline.GameObjects.ElementAtOrDefault(c) != null)
            {
                Frontline.GameObjects[c].GetComponent<CardV2>().SetParent(Frontline.GamePositions[c]);
                Frontline.GameObjects[c].GetComponent<CardV2>().ResetTransform();
                // Puts the card first among its new parent's children.
                Frontline.GameObjects[c].GetComponent<CardV2>().transform.SetAsFirstSibling();
            }
        }
    }
    /// <summary>
    /// Moves the hand and then the frontline from the setup slot lists that RedoSetup selects onto
    /// the game slot lists.
    /// </summary>
    public void SwapLocationsToGameLocations()
    {
        SwapLocationsToGameLocationsHand();
        SwapLocationsToGameLocationsFrontline();

    }
}
