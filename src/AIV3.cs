/*
 * Runs the computer-controlled opponent on top of PlayerV2. During setup it places random hand
 * cards on the frontline. In battle, a coroutine makes up to five attacks, each pairing one of its
 * own cards with a Player1 card and passing both to BattleHandlerV2. The pair is picked at random
 * on Dumb and by the HumanAI rules on Normal. Most exits from that loop go through
 * OnBattleComplete, which refills the frontline from the hand when it can. OnRestockDone then
 * waits a second before invoking OnPlayerTurnComplete. The field co holds the running attack
 * coroutine so that the early exits and OnBattleComplete can stop it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AIV3 : PlayerV2
{
    /// <summary>
    /// Handle of the AIAttackHandling coroutine started in OnBattleStart; OnBattleComplete stops it
    /// through this field, so it must be set before any path reaches OnBattleComplete during a
    /// battle.
    /// </summary>
    private Coroutine co;

    /// <summary>
    /// Any inspector value is overwritten in OnSetup, either from DifficultyHandler or with Normal.
    /// Only Dumb and Normal have branches in the attack and restock picks; any other value leaves
    /// the attack pair null, which ends the battle phase.
    /// </summary>
    [SerializeField]
    private AIDifficulty _difficulty;
    public AIDifficulty Difficulty { get => _difficulty; set => _difficulty = value; }

    /// <summary>
    /// Seconds after the turn timer starts before Update shows ShowReturnButton.
    /// </summary>
    float returnButtonShowDelay = 10;


    /// <summary>
    /// Holds -1 while no turn is timed. Update sets it to Time.timeSinceLevelLoad on the first
    /// active frame and puts it back to -1 on any inactive frame.
    /// </summary>
    private float turnStartTime = -1;


    /// <summary>
    /// After the base setup, moves MaxCardsOnFrontline random hand cards to the frontline. Each
    /// chosen card is removed from Hand.GameObjects, so it cannot be drawn again in a later pass of
    /// the loop.
    /// </summary>
    protected override void SetupStart()
    {
        base.SetupStart();

        //Basically set the setup positions to be valid..
        for (int i = 0; i < GameHandlerV2.Instance.MaxCardsOnFrontline; i++)
        {
            GameObject Card = GetRandomCard(Hand.GameObjects);
            Frontline.OnClickToFrontline(Card, 0);
            Hand.GameObjects.Remove(Card);
        }
    }

    /// <summary>
    /// ButtonDownObject is not used. Difficulty is read here, so it follows the DifficultyHandler
    /// singleton when one exists. Only an active AI hands the turn back to the player and marks
    /// Player2's setup as done.
    /// </summary>
    protected override void OnSetup(GameObject ButtonDownObject)
    {
        if (DifficultyHandler.Instance != null)
        {
            _difficulty = DifficultyHandler.Instance.Difficulty;
        } else
        {
            _difficulty = AIDifficulty.Normal;
        }


        if (IsActive)
        {
            GameHandlerV2.Instance.TurnHandler.SetPlayerToPlayer();
            GameHandlerV2.Instance.SetupPlayer2Complete = true;
        }
    }

    /// <summary>
    /// Rebuilds setup from scratch. It moves the overlay's waiting handler from the turn handler to
    /// the setup handler and empties the hand and frontline slots. It then draws eight cards and
    /// puts random ones on the frontline. It ends with OnBattleComplete, which, when the AI is
    /// active, runs the same restock and turn-end path as a battle.
    /// </summary>
    public override void RedoSetup()
    {


        OverlayHandlerNew.Instance.OnWaitingStart += GameHandlerV2.Instance.SwitchSetupOnScreenBlack;
        OverlayHandlerNew.Instance.OnWaitingStart -= GameHandlerV2.Instance.SwitchTurnOnScreenBlackened;

        ActionTekstHandler.Instance.DisableAllItems();
        InSetup = true;
        GameHandlerV2.Instance.doingFakeSetup = true;

        // Slots switch to the setup positions; a null entry and a true free flag are added in
        // pairs below, so GameObjects and ChildsFree keep the same length.
        Hand.Childs = Hand.SetupPositions;
        Hand.ChildsFree.Clear();
        Hand.GameObjects.Clear();
        for (int i = 0; i < 8; i++)
        {
            Hand.GameObjects.Add(null);
            Hand.ChildsFree.Add(true);
        }

        Frontline.Childs = Frontline.SetupPositions;
        Frontline.ChildsFree.Clear();
        Frontline.GameObjects.Clear();
        for (int i = 0; i < GameHandlerV2.Instance.MaxCardsOnFrontline; i++)
        {
            Frontline.GameObjects.Add(null);
            Frontline.ChildsFree.Add(true);
        }


        //Then get a full hand
        for (int i = 0; i < 8; i++)
        {
            // Drawing needs the eight free hand slots created just above.
            OnCardDraw();
        }

        //Basically set the setup positions to be valid..
        for (int i = 0; i < GameHandlerV2.Instance.MaxCardsOnFrontline; i++)
        {
            GameObject Card = GetRandomCard(Hand.GameObjects);
            Frontline.OnClickToFrontline(Card, 0);
            Hand.GameObjects.Remove(Card);
        }
        OnBattleComplete();
    }

    /// <summary>
    /// The coroutine handle is stored in co so that the battle can be stopped from
    /// OnBattleComplete.
    /// </summary>
    protected override void OnBattleStart()
    {
        GameHandlerV2.Instance.SetCurrentActionTextTo("Wait for turn!");
        co = StartCoroutine(AIAttackHandling());
    }

    /// <summary>
    /// Each of the five cycles makes at most one attack. A cycle in which BattleOccuring is still
    /// true skips everything and still counts toward the five. Every exit except the FLAG special
    /// calls OnBattleComplete and stops co.
    /// </summary>
    IEnumerator AIAttackHandling()
    {
        //So there is enough time for an pop up screen if needed
        yield return new WaitForSeconds(0.2f);

        for (int AttackCycle = 0; AttackCycle < 5; AttackCycle++)
        {

            if (!BattleHandlerV2.self.BattleOccuring)
            {
                if (AttackCycle == 0)
                {
                    //We check if we can attack once before the first hit to influence the caluclations to only go into the hit is done stage..
                    CheckAttackAvaiable();
                }
                else if (AttackCycle > 0)
                {
                    // From the second cycle on, the turn ends as soon as no frontline card can
                    // attack, instead of running the remaining cycles.
                    if (!Frontline.ACardOnFrontlineCanAttack())
                    {
                        //When we are done before the 5 hits are done, we kill the whole timing so i can restart! im lazy :U
                        CheckAttackAvaiable();
                        OnBattleComplete();
                        StopCoroutine(co);
                        yield break;
                    }
                    else
                    {
                        print("AI: This should not be the first cycle (" + AttackCycle + ") and there should be a card on the frontline that can attack (" + Frontline.ACardOnFrontlineCanAttack() + ")");
                    }
                }

                // Attackers come from Player2's collection with the attack filter, so they are
                // frontline cards that have not attacked and either can attack or are the FLAG.
                // Defenders are all Player1 frontline cards that have not attacked.
                List<GameObject> Attackers = GetAllCardsOnFrontline(GameHandlerV2.Instance.Player2.Collection.Cards, true);
                List<GameObject> Defenders = GetAllCardsOnFrontline(GameHandlerV2.Instance.Player1.Collection.Cards, false);


                yield return new WaitForEndOfFrame();


                // Attackers is null when Player2 has no such card, because GetAllCardsOnFrontline
                // returns null rather than an empty list in attack mode.
                if (Attackers == null || Defenders == null || Defenders.Count == 0)
                {
                    print("There were either not attackers, or defenderds");
                    OnBattleComplete();
                    StopCoroutine(co);
                    yield break;
                } else if(Attackers.Count == 0)
                {
                    Debug.LogError("This should NEVER hapen, the cause for this is an error in GetAllCardsOnFrontline. not returning 0 when the count in it is 0");
                }

                
               
                yield return new WaitForEndOfFrame();

                GameObject AttackerCard = null;
                GameObject DefenderCard = null;


                if(Attackers.Count > 0 && Defenders.Count > 0)
                {
                    // The Dumb attacker is drawn only from cards with CanAttack, so a FLAG in
                    // Attackers that cannot attack is never picked here.
                    if (_difficulty == AIDifficulty.Dumb)
                    {
                        AttackerCard = GetRandomAttackerCard(Attackers);
                        DefenderCard = GetRandomCard(Defenders);
                    }
                    if (_difficulty == AIDifficulty.Normal)
                    {
                        HumanAI(Attackers, Defenders, ref AttackerCard, ref DefenderCard);
                    }
                }

                if (AttackerCard != null)
                {
                    // A FLAG attacker of the Normal AI means the flag special was chosen in HumanAI.
                    // The coroutine ends without OnBattleComplete, so ending the turn rests on
                    // HAIFlagSpecial and what it triggers.
                    if (_difficulty == AIDifficulty.Normal && AttackerCard.GetComponent<CardV2>().UnitRank == UnitRankInnumbers.FLAG)
                    {
                        yield break;
                    }
                }

                yield return new WaitForEndOfFrame();

                if(AttackerCard == null && DefenderCard == null)
                {
                    print("Breaking AI attack since both attacker and defender were not found");
                    StopCoroutine(co);
                    OnBattleComplete();
                    yield break;
                }

                // Also covers the case where HumanAI found no usable pair and cleared both
                // references.
                if(AttackerCard == null || DefenderCard == null)
                {
                    print("Breaking AI attack since either attacker or defender were not found");
                    StopCoroutine(co);
                    OnBattleComplete();
                    yield break;
                }

                if (AttackerCard != null && DefenderCard != null)
                {
                    // Attacker first, then defender; BattleHandlerV2 receives the two cards in
                    // this order.
                    BattleHandlerV2.self.OnCardToBattleCheck(AttackerCard);
                    BattleHandlerV2.self.OnCardToBattleCheck(DefenderCard);
                }

                yield return new WaitForEndOfFrame();

                // Waits twice the battle result time so the battle can resolve before the next
                // cycle checks BattleOccuring; with WaitTimeForBattleResult at 1.5 this is 3
                // seconds.
                yield return new WaitForSeconds(BattleHandlerV2.self.WaitTimeForBattleResult * 2);

                yield return new WaitForEndOfFrame();

                AttackerCard = null;
                DefenderCard = null;
            }

            print("AI: Completed attack cycle " + (AttackCycle + 1));
            // Only reached after the fifth cycle (index 4) finishes without an earlier exit.
            if (AttackCycle >= 4)
            {
                print("End of AI Attack handling, since we attacked 5 times");
                OnBattleComplete();
            }
        }
    }


    /// <summary>
    /// Does nothing unless the AI is active. With a full frontline or an empty hand it goes
    /// straight to OnRestockDone. With hand cards and free frontline places it calls OnRestock.
    /// Example: MaxCardsOnFrontline 5, 3 on the frontline, 2 in hand goes to OnRestock.
    /// </summary>
    protected override void OnBattleComplete()
    {
        if (IsActive)
        {
            print("completed the battle");
            if (co != null)
            {
                StopCoroutine(co);
            }

            if (Frontline.CardsOnFrontline == GameHandlerV2.Instance.MaxCardsOnFrontline)
            {
                OnRestockDone();
            }
            else if (Hand.CardsInHand == 0)
            {
                OnRestockDone();
            }
            else if (Hand.CardsInHand > 0)
            {
                if (Frontline.CardsOnFrontline < GameHandlerV2.Instance.MaxCardsOnFrontline)
                {
                    OnRestock();
                }
                else
                {
                    OnRestockDone();
                }
            }
        }
    }

    /// <summary>
    /// Fills free frontline places from the hand, then always calls OnRestockDone, even when the
    /// hand holds no cards.
    /// </summary>
    protected override void OnRestock()
    {
        print("Starting restocking the frontline");
        //We need to grab all cards in the hand to pull from
        List<GameObject> HandCards = new List<GameObject>();
        for (int i = 0; i < GameHandlerV2.Instance.Player2.Collection.Cards.Count; i++)
        {
            // Hand cards are found by card state in the collection, not by the hand slots, so the
            // Dumb pick follows the actual InHand state.
            if (GameHandlerV2.Instance.Player2.Collection.Cards[i].GetComponent<CardV2>().cardState == CardState.InHand)
            {
                HandCards.Add(GameHandlerV2.Instance.Player2.Collection.Cards[i]);
            }
        }

        //We get all place holders we have to replenish
        int ClampedCardRestockAmount = Mathf.Clamp((GameHandlerV2.Instance.MaxCardsOnFrontline - Frontline.CardsOnFrontline), 0, GameHandlerV2.Instance.MaxHandSize);

        print("Cards to replenish: " + ClampedCardRestockAmount);

        GameObject tmpCard = null;

        if (HandCards.Count > 0)
        {
            for (int i = 0; i < ClampedCardRestockAmount; i++)
            {

                if(_difficulty == AIDifficulty.Dumb)
                {
                    // HandCards.Remove below takes each placed card out of this list, so the Dumb
                    // pick never repeats a card.
                    tmpCard = GetRandomCard(HandCards);
                } else if(_difficulty == AIDifficulty.Normal)
                {

                    // The Normal pick scans the hand slots rather than HandCards. The first
                    // non-null slot becomes the start even if it is a FLAG or SPY. A later card
                    // replaces it only when it is neither of those and has a higher UnitRank.
                    List<GameObject> HandRanked = new List<GameObject>();
                    if (Hand.GameObjects.Count > 0)
                    {

                        for (int j = 0; j < Hand.GameObjects.Count; j++)
                        {
                            HandRanked.Add(Hand.GameObjects[j]);
                        }

                        GameObject Tmp_GameObject = null;
                        foreach (GameObject GO in HandRanked)
                        {
                            if (GO != null)
                            {
                                if (Tmp_GameObject == null)
                                {
                                    Tmp_GameObject = GO;
                                }
                                else
                                {
                                    CardV2 CardObject = GO.GetComponent<CardV2>();
                                    CardV2 TmpCardObject = Tmp_GameObject.GetComponent<CardV2>();
                                    if (CardObject.UnitRank != UnitRankInnumbers.FLAG && CardObject.UnitRank != UnitRankInnumbers.SPY)
                                    {
                                        if (CardObject.UnitRank > TmpCardObject.UnitRank)
                                        {
                                            Tmp_GameObject = GO;
                                        }
                                    }

                                    if (HandRanked.Count == 1)
                                    {
                                        Tmp_GameObject = HandRanked[0];
                                    }
                                }
                            }
                        }
                        tmpCard = Tmp_GameObject;
                    }
                }


                // Places the chosen card with the game's transition time, then takes it out of the
                // hand.
                Frontline.OnClickToFrontline(tmpCard, GameHandlerV2.Instance.TranstionTime);
                Hand.CardRemove(tmpCard);
                HandCards.Remove(tmpCard);

            }
        }

        OnRestockDone();
    }

    protected override void OnRestockDone()
    {
        print("finished restocking the frontline");
        // The turn does not end here; RestockWait ends it after its delay.
        StartCoroutine(RestockWait());
    }


    /// <summary>
    /// One second after restocking, clears the restock flag and invokes OnPlayerTurnComplete, which
    /// ends the AI's turn.
    /// </summary>
    IEnumerator RestockWait()
    {
        yield return new WaitForSeconds(1f);
        GameHandlerV2.Instance.ResotckFrontlineState = false;
        OnPlayerTurnComplete.Invoke();
    }

    /// <summary>
    /// Shows the flag on the attack position, returns it and closes the AI flag screen, then runs
    /// the special flag behaviour. The steps are 1.5 + 0.75 + 0.5 = 2.75 seconds apart in total,
    /// and AIFlagSpecial is cleared at the end.
    /// </summary>
    IEnumerator HAIFlagSpecial(GameObject Flag)
    {
        StartCoroutine(BattleHandlerV2.self.ShowAICardOnAttackPosition(Flag, GameHandlerV2.Instance.TranstionTime));
        yield return new WaitForSeconds(1.5f);
        BattleHandlerV2.self.ReturnAICardOnFlagSpecial();
        yield return new WaitForSeconds(0.75f);
        OverlayHandlerNew.Instance.CloseScreenAIFlag();
        yield return new WaitForSeconds(0.5f);
        print("<color=red>Flag Special!</color>");
        CardSpecialBehaviour.Instance.SetCard(Flag);
        CardSpecialBehaviour.Instance.SpecialFlagBehaviour();
        OverlayHandlerNew.Instance.AIFlagSpecial = false;
        yield break;
    }

    /// <summary>
    /// Keeps cards on the frontline that have not attacked yet. In attack mode a card must also
    /// have CanAttack or be the FLAG; a FLAG with CanAttack passes both checks and is added twice.
    /// In defend mode no further check is made.
    /// </summary>
    List<GameObject> GetAllCardsOnFrontline(List<GameObject> original, bool Attack)
    {
        List<GameObject> CanAttackCards = new List<GameObject>();

        int Total = 0;
        for (int i = 0; i < GameHandlerV2.Instance.Player2.Collection.Cards.Count; i++)
        {
            if (original[i].GetComponent<CardV2>().cardState == CardState.OnFrontLine && !original[i].GetComponent<CardV2>().HasAttacked)
            {

                if (Attack == true)
                {
                    if (original[i].GetComponent<CardV2>().CanAttack == true)
                    {
                        Total++;
                        CanAttackCards.Add(original[i]);
                    }

                    if (original[i].GetComponent<CardV2>().UnitRank == UnitRankInnumbers.FLAG)
                    {
                        Total++;
                        CanAttackCards.Add(original[i]);
                    }
                }
                else
                {
                    CanAttackCards.Add(original[i]);
                }
            }
        }

        // Only attack mode turns an empty result into null; defend mode returns the empty list,
        // which the caller checks by Count.
        if (CanAttackCards.Count == 0 & Attack == true)
        {
            return null;
        }
        else
        {
            return CanAttackCards;
        }

    }

    /// <summary>
    /// Returns a random element of the list, or null when the list is empty; elements are returned
    /// as stored, so a null slot can come back.
    /// </summary>
    GameObject GetRandomCard(List<GameObject> original)
    {

        int i = RNGenerator.Next(0, original.Count);

        if (original.Count > 0)
        {
            return original[i];
        }
        else
        {
            return null;
        }
    }




    /// <summary>
    /// Picks at random only among cards with CanAttack and returns null when none qualify.
    /// </summary>
    GameObject GetRandomAttackerCard(List<GameObject> original)
    {
        List<GameObject> Allowed = new List<GameObject>();

        foreach (GameObject GO in original)
        {
            if (GO.GetComponent<CardV2>().CanAttack)
            {
                Allowed.Add(GO);
            }
        }


        int i = RNGenerator.Next(0, Allowed.Count);

        if (Allowed.Count > 0)
        {
            return Allowed[i];
        }
        else
        {
            return null;
        }
    }



    /// <summary>
    /// Picks the attack pair in stages, and the first stage that decides returns at once. First, a
    /// frontline FLAG may trigger the flag special. Next come rules for defenders already revealed
    /// by an earlier attack. Last, a random pick is made between weaker own cards and unrevealed
    /// defenders. When every stage fails, both references are set to null.
    /// </summary>
    void HumanAI(List<GameObject> Attacker, List<GameObject> Defender, ref GameObject AttackerCard, ref GameObject DefenderCard)
    {

        //Check if we ever attacked 
        bool wasAAttackedCard = false;
        // A defender counts as known when its WasAttacked flag is set; those go into IsFound.
        List<GameObject> IsFound = new List<GameObject>();
        foreach (GameObject Defending in Defender)
        {
            if (Defending != null)
            {
                if (Defending.GetComponent<CardV2>().WasAttacked == true)
                {
                    print("HumanAI: We know an enemy");
                    wasAAttackedCard = true;
                    IsFound.Add(Defending);
                }
            }
        }


        //Check if we have the flag on our frontline

        GameObject Flag = null;

        foreach (GameObject Attacking in Attacker)
        {
            if (Attacking.GetComponent<CardV2>().UnitRank == UnitRankInnumbers.FLAG)
            {
                print("We have the Flag on our frontline!");
                Flag = Attacking;
                break;
            }
        }

        if (Flag != null)
        {
            // When RNGenerator.Next(1, 3) returns 2, the flag coroutine starts and only
            // AttackerCard is set; AIAttackHandling sees the FLAG attacker and ends without
            // starting a battle.
            if (RNGenerator.Next(1, 3) == 2)
            {
                StartCoroutine(HAIFlagSpecial(Flag));
                AttackerCard = Flag;
                return;
            }
        }
        print("<color=green>No Attacker was a flag! </color>");

        // Each known defender is tried against each attacker in list order. SPY beats a known
        // MARSHAL, MINER beats a known BOMB, and otherwise any non-SPY attacker with a higher
        // UnitRank wins.
        if (wasAAttackedCard)
        {
            foreach (GameObject Known in IsFound)
            {
                foreach (GameObject Attacker_ in Attacker)
                {
                    if (Known.GetComponent<CardV2>().UnitRank == UnitRankInnumbers.MARSHAL)
                    {
                        if (Attacker_.GetComponent<CardV2>().UnitRank == UnitRankInnumbers.SPY)
                        {
                            print("HumanAI: We knew the MARSHAL and we have a SPY");
                            AttackerCard = Attacker_;
                            DefenderCard = Known;
                            return;
                        }
                    }

                    if (Known.GetComponent<CardV2>().UnitRank == UnitRankInnumbers.BOMB)
                    {
                        if (Attacker_.GetComponent<CardV2>().UnitRank == UnitRankInnumbers.MINER)
                        {
                            print("HumanAI: We knew the BOMB and we have a MINER");
                            AttackerCard = Attacker_;
                            DefenderCard = Known;
                            return;
                        }
                    }

                    if (Known.GetComponent<CardV2>().UnitRank < Attacker_.GetComponent<CardV2>().UnitRank && Attacker_.GetComponent<CardV2>().UnitRank != UnitRankInnumbers.SPY)
                    {
                        print("HumanAI: We knew an enemy with lower strength then one of our attackers");
                        AttackerCard = Attacker_;
                        DefenderCard = Known;
                        return;
                    }
                }
            }
        }
        print("HumanAI: We knew non of their cards");

        // Average rank of attackers, leaving out SPY, BOMB and FLAG. Ranks 4, 6, 7 and one SPY
        // give 17 / 3 = 5.67, floored to 5.
        float Average = 0;
        int countExcludeValue = 0;
        foreach (GameObject Attacker_ in Attacker)
        {
            if (Attacker_.GetComponent<CardV2>().UnitRank != UnitRankInnumbers.SPY && Attacker_.GetComponent<CardV2>().UnitRank != UnitRankInnumbers.BOMB && Attacker_.GetComponent<CardV2>().UnitRank != UnitRankInnumbers.FLAG)
            {
                Average += (int)Attacker_.GetComponent<CardV2>().UnitRank;
            }
            else
            {
                countExcludeValue++;
            }
        }



        Average = Average / (Attacker.Count - countExcludeValue);

        int ResultAverage = Mathf.FloorToInt(Average);

        //We are going to exclude the main cards that cannot attack.

        List<GameObject> Defenders = new List<GameObject>();
        // Only defenders not yet revealed are kept for the random pick.
        foreach (GameObject DefedingDude in Defender)
        {
            if (!DefedingDude.GetComponent<CardV2>().WasAttacked)
            {
                Defenders.Add(DefedingDude);
                print("HumanAI: Adding defence piece: " + DefedingDude);
            }
        }

        List<GameObject> Attackers = new List<GameObject>();
        print("HumanAI: Attacker.count, " + Attacker.Count);
        print("Avg Power: " + ResultAverage);
        foreach (GameObject AttackingDude in Attacker)
        {
            // An attacker qualifies with a rank at or below the average and when it is neither SPY
            // nor FLAG; a BOMB is not excluded here. With average 5, ranks 4 and 5 qualify and 6
            // does not.
            if (((int)AttackingDude.GetComponent<CardV2>().UnitRank <= ResultAverage) && AttackingDude.GetComponent<CardV2>().UnitRank != UnitRankInnumbers.SPY && AttackingDude.GetComponent<CardV2>().UnitRank != UnitRankInnumbers.FLAG)
            {
                print("HumanAI: Adding attackable piece: " + AttackingDude);
                Attackers.Add(AttackingDude);
            }
            else if (AttackingDude.GetComponent<CardV2>().UnitRank == UnitRankInnumbers.SPY)
            {
                // A SPY becomes an attacker only when the deck is empty and the first three hand
                // slots are empty; ElementAtOrDefault returns null for slots past the end of the
                // list.
                if (Deck.GameObjects.Count == 0)
                {
                    if (Hand.GameObjects.ElementAtOrDefault(0) == null && Hand.GameObjects.ElementAtOrDefault(1) == null && Hand.GameObjects.ElementAtOrDefault(2) == null)
                    {
                        print("HumanAI: We are at our last cards, spy's can now attack, everything is a viable attack");
                        Attackers.Add(AttackingDude);
                    }
                }
            }
        }

        GameObject PreferredAtackers = null;
        if (Attackers.Count > 0)
        {
            PreferredAtackers = GetRandomCard(Attackers);
        }


        // Attacker and defender are drawn independently at random from the two filtered lists.
        if (Attackers.Count > 0 && Defenders.Count > 0)
        {
            AttackerCard = GetRandomCard(Attackers);
            DefenderCard = GetRandomCard(Defenders);
            print("HumanAI: Our attacker, " + AttackerCard);
            print("HumanAI: their defender, " + DefenderCard);
            return;
        } else
        {
            print("Atk Piece: " + Attackers.Count + "Def Piece WDK: " + Defenders.Count);
            print("HumanAI: For some reason we have no attacker or defender... figure it out!");
            AttackerCard = null;
            DefenderCard = null;
            return;
        }
    }


    /// <summary>
    /// Marks the AI active and turns its hand and frontline cards face down.
    /// </summary>
    public override void SetActive()
    {
        IsActive = true;
        Hand.SetAllCardsToFaceDown();
        Frontline.SetAllCardsToFaceDown();
    }


    /// <summary>
    /// Runs every frame and updates the collection cards first. While the AI is active it hides the
    /// human turn controls, shows only the current action text and keeps its cards face down. The
    /// return button appears once returnButtonShowDelay seconds have passed since the turn started;
    /// a turn starting at 30 s shows it after 40 s.
    /// </summary>
    protected override void Update()
    {

        UpdateCollectionCards(Collection);

        if (IsActive)
        {
            if (turnStartTime < 0)
            {
                turnStartTime = Time.timeSinceLevelLoad;
            }
            ShowLastMoveButton.SetActive(false);
            ShowReturnButton.SetActive(false);
            CurrentAction.gameObject.SetActive(true);
            TurnCompleteButton.gameObject.SetActive(false);
            Hand.SetAllCardsToFaceDown();
            Frontline.SetAllCardsToFaceDown();
        }
        else if (!IsActive)
        {
            turnStartTime = -1;
            ShowLastMoveButton.SetActive(false);
            ShowReturnButton.SetActive(false);
            CurrentAction.gameObject.SetActive(false);
            TurnCompleteButton.gameObject.SetActive(false);
        }
        if (IsActive == true && turnStartTime + returnButtonShowDelay < Time.timeSinceLevelLoad)
        {
            ShowReturnButton.SetActive(true);
        }
    }

    /// <summary>
    /// Does nothing for the AI player.
    /// </summary>
    public override void BattleHandlingInPlayer(GameObject ClickedCardObject)
    {


    }
}
