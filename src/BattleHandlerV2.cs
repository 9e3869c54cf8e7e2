/*
 * Runs a single fight between one player card and one AI card, each placed on its own attack
 * position. A card enters through OnCardToBattleCheck, which checks whether it may attack or
 * defend and whether its side's slot is empty, then moves it there and stores it in PlayerCard or
 * AICard. Each frame, Update refreshes the slot-free flags from the slots' child counts. Once both
 * references are set, Update starts the PreparedForBattle coroutine and clears them. That
 * coroutine reveals both cards, resolves the fight with GiveBattleResult (the side whose turn it
 * is attacks), records the result and ends turns. Losing cards go to the graveyard through
 * OnCardRemove, which Start wires to RemoveCard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BattleHandlerV2 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance to wake; later instances leave it as it is.
    /// </summary>
    public static BattleHandlerV2 self;

    public delegate void BattleComplete();
    public delegate void FlagTaken(GameObject flag);
    public delegate void RemoveCardFromGame(GameObject card);
    public delegate void CardBackToFrontline(GameObject card);

    public string debugString = "";
    public string finalBattleLog = "";

    [SerializeField] private GameObject Graveyard;
    [SerializeField] private GameObject AttackPositionPlayer1;
    [SerializeField] private GameObject AttackPositionPlayer2;
    /// <summary>
    /// True when AttackPositionPlayer1 has no children; Update rewrites it every frame, so between
    /// frames it can lag behind the slot.
    /// </summary>
    [SerializeField] private bool AttackPlayer1Free;
    [SerializeField] private bool AttackPlayer2Free;

    public bool ReadyForBattle;
    /// <summary>
    /// True from the moment PreparedForBattle starts until it finishes handling the result.
    /// </summary>
    public bool BattleOccuring = false;
    /// <summary>
    /// Seconds between revealing both cards and resolving the fight.
    /// </summary>
    public float WaitTimeForBattleResult = 0;
    /// <summary>
    /// When this and AICard are both non-null, the next Update starts a battle with them and sets
    /// both back to null.
    /// </summary>
    public GameObject PlayerCard;
    public GameObject AICard;
    /// <summary>
    /// Counts won attacks. While it is zero, the previous battle list is cleared before a new
    /// result is recorded.
    /// </summary>
    public int AmountOfAttacks = 0;


    public BattleComplete OnBattleComplete;
    /// <summary>
    /// Called directly with the winning flag card whenever a battle winner is a flag, so it needs a
    /// subscriber by then.
    /// </summary>
    public FlagTaken OnFlagTaken;
    /// <summary>
    /// Start subscribes RemoveCard, so each call sends the card to the graveyard. GiveBattleResult
    /// calls it for every losing card.
    /// </summary>
    public RemoveCardFromGame OnCardRemove;
    public CardBackToFrontline OnCardBackToFrontlinePlayer;
    public CardBackToFrontline OnCardBackToFrontlineAI;
    #region SetUp
    #region Monobehavior Functions
    void Awake()
    {
        if (self == null)
        {
            self = this;
        }

    }
    void Start()
    {
        OnCardRemove += RemoveCard;
    }
    #endregion
    public void OnCardToBattleCheck(GameObject card)
    {
        CheckField(card);
    }

    /// <summary>
    /// AICard is checked first, so if the same object were held in both fields, only AICard would
    /// be cleared.
    /// </summary>
    public void RemoveCardFromBattle(GameObject card)
    {
        if (AICard == card)
        {
            AICard = null;
        }
        else if (PlayerCard == card)
        {
            PlayerCard = null;
        }

    }
    /// <summary>
    /// Answers from the free flags last set in Update. A card whose owner is neither Player nor AI
    /// gets false.
    /// </summary>
    public bool BattleFieldOfCardIsOccupied(GameObject card)
    {
        CardV2 tempCard = card.GetComponent<CardV2>();

        if (tempCard.PlayerOwner == TurnState.Player)
        {
            if (AttackPlayer1Free)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (tempCard.PlayerOwner == TurnState.AI)
        {
            if (AttackPlayer2Free)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// The reveal comes time/100 seconds after the move starts; for example, time 50 gives 0.5 s.
    /// Because this sets AICard, a battle starts on the next Update if PlayerCard is already set.
    /// </summary>
    public IEnumerator ShowAICardOnAttackPosition(GameObject card, float time)
    {
        card.GetComponent<SwapObjects>().ToSwapWith = AttackPositionPlayer2;
        card.GetComponent<SwapObjects>().StepLength = time;
        card.GetComponent<SwapObjects>().ObjectTotransition();
        card.GetComponent<CardV2>().SetState(CardState.InBattle);
        AICard = card;

        GameHandlerV2.Instance.Player2.Frontline.CardRemove(card);

        Debug.Log("HumanAI: FlagSpecial, show to user");

        yield return new WaitForSeconds(time / 100);

        AICard.GetComponent<CardV2>().SwitchFace(CardFace.FaceUp);
    }

    /// <summary>
    /// Clearing AICard here keeps Update from pairing the returned card with a player card.
    /// </summary>
    public void ReturnAICardOnFlagSpecial()
    {

        Debug.Log("HumanAI: FlagSpecial, Return To Frontline");

        GameHandlerV2.Instance.Player2.Frontline.OnClickToFrontline(AICard, GameHandlerV2.Instance.TranstionTime);
        AICard = null;
    }
    #endregion

    #region Battle Functions
    /// <summary>
    /// A card that has already attacked is ignored. A card that can attack goes to its owner's slot
    /// if that slot is free. A card that cannot attack is moved only when its owner is not the side
    /// whose turn it is, which lets it enter only as a defender.
    /// </summary>
    private void CheckField(GameObject card)
    {
        CardV2 tempCard = card.GetComponent<CardV2>();

        if (tempCard.HasAttacked == false)
        {
            if (tempCard.CanAttack)
            {
                if (AttackPlayer1Free && tempCard.PlayerOwner == TurnState.Player)
                {
                    OnCardToBattlePlayer(card, GameHandlerV2.Instance.TranstionTime);
                    AudioHandler.instance.PlayUnitSelectSound(tempCard);
                }

                // Any owner other than Player is treated as the AI side.
                if (AttackPlayer2Free && tempCard.PlayerOwner != TurnState.Player)
                {
                    OnCardToBattleAI(card, GameHandlerV2.Instance.TranstionTime);
                    AudioHandler.instance.PlayUnitSelectSound(tempCard);
                }
            }
            else
            {
                if (tempCard.PlayerOwner != GameHandlerV2.Instance.CurrentTurn)
                {
                    if (AttackPlayer1Free && tempCard.PlayerOwner == TurnState.Player)
                    {
                        OnCardToBattlePlayer(card, GameHandlerV2.Instance.TranstionTime);
                        AudioHandler.instance.PlayUnitSelectSound(tempCard);
                    }

                    if (AttackPlayer2Free && tempCard.PlayerOwner != TurnState.Player)
                    {
                        OnCardToBattleAI(card, GameHandlerV2.Instance.TranstionTime);
                        AudioHandler.instance.PlayUnitSelectSound(tempCard);
                    }
                }
            }
        }
    }
    private void OnCardToBattlePlayer(GameObject card, float StepLength)
    {
        // Checks the slot's child count directly as well as the card state, because the free flag
        // is refreshed only once per frame and may be stale.
        if (card.GetComponent<CardV2>().cardState == CardState.OnFrontLine && AttackPositionPlayer1.transform.childCount == 0)
        {
            card.GetComponent<SwapObjects>().ToSwapWith = AttackPositionPlayer1;
            card.GetComponent<SwapObjects>().StepLength = StepLength;
            card.GetComponent<SwapObjects>().ObjectTotransition();
            card.GetComponent<CardV2>().SetState(CardState.InBattle);

            GameHandlerV2.Instance.Player1.Frontline.CardRemove(card);
            PlayerCard = card;
        }
    }
    private void OnCardToBattleAI(GameObject card, float StepLength)
    {
        if (card.GetComponent<CardV2>().cardState == CardState.OnFrontLine && AttackPositionPlayer2.transform.childCount == 0)
        {
            card.GetComponent<SwapObjects>().ToSwapWith = AttackPositionPlayer2;
            card.GetComponent<SwapObjects>().StepLength = StepLength;
            card.GetComponent<SwapObjects>().ObjectTotransition();
            card.GetComponent<CardV2>().SetState(CardState.InBattle);
            GameHandlerV2.Instance.Player2.Frontline.CardRemove(card);
            AICard = card;


        }
    }
    /// <summary>
    /// The parameters shadow the fields of the same names. Update nulls the fields right after
    /// starting this, so the coroutine works on the cards it was handed.
    /// </summary>
    private IEnumerator PreparedForBattle(float time, GameObject PlayerCard, GameObject AICard)

    {
        BattleOccuring = true;
        AudioHandler.instance.AudioUnitBattleSounds[1].Play();

        PlayerCard.GetComponent<CardV2>().SwitchFace(CardFace.FaceUp);
        AICard.GetComponent<CardV2>().SwitchFace(CardFace.FaceUp);
        PlayerCard.GetComponent<CardV2>().TurnCard();
        AICard.GetComponent<CardV2>().TurnCard();

        // Input stays blocked through the reveal wait and result handling; it is released near the
        // end.
        InputHandler.Instance.SetBlockInput(true);

        yield return new WaitForSeconds(time);

        AudioHandler.instance.AudioUnitBattleSounds[0].Play();
        CardV2 winner;

        // For example, on the AI's turn AICard is passed as Attacker and PlayerCard as Defender.
        if (GameHandlerV2.Instance.CurrentTurn == TurnState.Player)
        {
            winner = GiveBattleResult(PlayerCard.GetComponent<CardV2>(), AICard.GetComponent<CardV2>());
        }
        else
        {
            winner = GiveBattleResult(AICard.GetComponent<CardV2>(), PlayerCard.GetComponent<CardV2>());
        }



        if (winner != null)
        {
            // A flag winner ends the coroutine here, before the result is recorded, turns are
            // switched or input is released.
            if (winner.UnitRank == UnitRankInnumbers.FLAG)
            {
                OnFlagTaken(winner.gameObject);
                yield break;
            }
        }

        if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE)
        {
            // In PvE games BattleState is held false for 0.75 s while cards return, then set true
            // again.
            GameHandlerV2.Instance.BattleState = false;

            yield return new WaitForSeconds(0.75f); // Wait until the cards are send back for the AI
            GameHandlerV2.Instance.BattleState = true;
        }

        yield return new WaitForEndOfFrame();

        // Lets Clear the lastbattle list if this is the first battle
        if (AmountOfAttacks == 0) { BattleResultHandler.Instance.ClearCardFromLastBattleList(); }


        if (winner != null)
        {
            // A winner owned by the side whose turn it is means the attack succeeded.
            if (winner.PlayerOwner == GameHandlerV2.Instance.CurrentTurn)
            {

                AmountOfAttacks++;
                // The player's card is passed first whichever side attacked.
                BattleResultHandler.Instance.AddResultAttack(PlayerCard.GetComponent<CardV2>(), AICard.GetComponent<CardV2>(), winner);

                // With multiple attacks, turns end only when the win count equals
                // MaxCardsOnFrontline. For example, with a maximum of 5, the fifth win ends the
                // turn; after fewer wins the attacker keeps the turn.
                if (SettingsHandler.Instance.DoMultipleAttacks == true)
                {

                    if (AmountOfAttacks == GameHandlerV2.Instance.MaxCardsOnFrontline)
                    {
                        Debug.Log("Multi attack game, we won all, now we switch turns");
                        GameHandlerV2.Instance.Player1.OnBattleDonePlayer();
                        GameHandlerV2.Instance.Player2.OnBattleDonePlayer();
                    }

                }
                else
                {
                    Debug.Log("Single attack game, we won, now we switch turns");
                    GameHandlerV2.Instance.Player1.OnBattleDonePlayer();
                    GameHandlerV2.Instance.Player2.OnBattleDonePlayer();
                }
            }
            else // LOST THE BATTLE SO SWITCH TURNS!!!
            {
                Debug.Log("Lost the battle");

                // On a loss, the result is recorded and both players' battle-done handlers run,
                // without changing AmountOfAttacks.
                BattleResultHandler.Instance.AddResultAttack(PlayerCard.GetComponent<CardV2>(), AICard.GetComponent<CardV2>(), winner);
                GameHandlerV2.Instance.Player1.OnBattleDonePlayer();
                GameHandlerV2.Instance.Player2.OnBattleDonePlayer();
            }
        }
        else
        {
            // A null winner comes from equal ranks, where both cards were removed.
            Debug.Log("Both players lost");

            BattleResultHandler.Instance.AddResultAttack(PlayerCard.GetComponent<CardV2>(), AICard.GetComponent<CardV2>(), null);
            GameHandlerV2.Instance.Player1.OnBattleDonePlayer();
            GameHandlerV2.Instance.Player2.OnBattleDonePlayer();
        }


        // Releases the block set at the start, using the four-argument form.
        InputHandler.Instance.SetBlockInput(false, false, false, true);
        BattleOccuring = false;


    }
    void Update()
    {
        // An attack slot counts as free only while it has no child objects.
        if (AttackPositionPlayer1.transform.childCount > 0)
        {
            AttackPlayer1Free = false;
        }
        else
        {
            AttackPlayer1Free = true;
        }

        if (AttackPositionPlayer2.transform.childCount > 0)
        {
            AttackPlayer2Free = false;
        }
        else
        {
            AttackPlayer2Free = true;
        }

        // A battle starts in the first frame where both slot references are set.
        if (PlayerCard != null && AICard != null)
        {
            StartCoroutine(PreparedForBattle(WaitTimeForBattleResult, PlayerCard, AICard));
            // Clearing right away keeps the next frame from starting a second coroutine for the
            // same pair.
            ClearGameobjects();
        }
    }

    private void ClearGameobjects()
    {
        PlayerCard = null;
        AICard = null;
    }

    /// <summary>
    /// Checks run in this order: flag, higher rank, equal rank, spy against marshal, miner against
    /// bomb, and otherwise the defender wins. Ranks are compared as enum values. Because the
    /// higher-rank test comes first, the spy and miner cases only apply when the attacker ranks
    /// below the defender. In most outcomes the winner goes back to the frontline and the loser is
    /// removed; the flag case moves neither card, and equal ranks remove both.
    /// </summary>
    public CardV2 GiveBattleResult(CardV2 Attacker, CardV2 Defender)
    {
        Debug.Log("Attacker: " + Attacker.name + ", Defender: " + Defender.name);
        #region DebugTest

        // Builds a log label from both cards' frontline positions, prefixed RF or BF by owner.
        // finalBattleLog keeps growing across battles.
        if (Attacker.UnitRank != UnitRankInnumbers.FLAG)
        {
            if (Attacker.PlayerOwner == TurnState.Player)
            {
                debugString = "RF" + Attacker.PositionInFrontline + " >> BF" + Defender.PositionInFrontline;
            }
            else
            {
                debugString = "BF" + Attacker.PositionInFrontline + " >> RF" + Defender.PositionInFrontline;
            }
            finalBattleLog = finalBattleLog + debugString + " , ";
            Debug.Log(finalBattleLog);
        }


        #endregion
        // Whichever card is the flag is returned, attacker checked first. Neither card is moved
        // here, and the caller then reports the flag as taken.
        if (Attacker.UnitRank == UnitRankInnumbers.FLAG || Defender.UnitRank == UnitRankInnumbers.FLAG)
        {
            AudioHandler.instance.AudioResultUnitsSpecial[2].Play();
            if (Attacker.UnitRank == UnitRankInnumbers.FLAG)
            {
                return Attacker;
            }
            else
            {
                return Defender;
            }
        }
        if (Attacker.UnitRank > Defender.UnitRank)
        {
            BackToFrontline(Attacker.gameObject);
            OnCardRemove(Defender.gameObject);

            AudioHandler.instance.AudioUnitBattleSounds[2].Play();
            return Attacker;
        }
        else if (Attacker.UnitRank == Defender.UnitRank)
        {
            AudioHandler.instance.AudioUnitBattleSounds[2].Play();
            OnCardRemove(Attacker.gameObject);
            OnCardRemove(Defender.gameObject);
            return null;

        }
        else if (Attacker.UnitRank == UnitRankInnumbers.SPY && Defender.UnitRank == UnitRankInnumbers.MARSHAL)
        {
            AudioHandler.instance.AudioResultUnitsSpecial[0].Play();

            // statistics add
            if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE && GameHandlerV2.Instance.CurrentTurn == TurnState.Player)
            {
                StatisticsManager.instance.AddMarshalKillBySpy();
            }


            BackToFrontline(Attacker.gameObject);
            OnCardRemove(Defender.gameObject);
            return Attacker;
        }
        else if (Attacker.UnitRank == UnitRankInnumbers.MINER && Defender.UnitRank == UnitRankInnumbers.BOMB)
        {
            AudioHandler.instance.AudioResultUnitsSpecial[1].Play();


            // statistics add
            if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE && GameHandlerV2.Instance.CurrentTurn == TurnState.Player)
            {
                StatisticsManager.instance.AddBombDefused();
            }

            BackToFrontline(Attacker.gameObject);
            OnCardRemove(Defender.gameObject);
            return Attacker;
        }
        else
        {
            // The remaining cases are won by the defender; only the sound differs when the
            // defender is a bomb.
            if (Defender.UnitRank == UnitRankInnumbers.BOMB)
            {

                AudioHandler.instance.AudioResultUnitsSpecial[3].Play();
            }
            else { AudioHandler.instance.AudioUnitBattleSounds[2].Play(); }

            BackToFrontline(Defender.gameObject);
            OnCardRemove(Attacker.gameObject);
            return Defender;
        }

    }

    /// <summary>
    /// Marks the card as in the graveyard, moves it under Graveyard, resets its transform and
    /// deactivates it.
    /// </summary>
    private void RemoveCard(GameObject card)
    {
        card.GetComponent<CardV2>().SetState(CardState.InGraveyard);
        card.GetComponent<CardV2>().SetParent(Graveyard.transform);
        card.GetComponent<CardV2>().ResetTransform();
        card.SetActive(false);
    }

    /// <summary>
    /// Marks the surviving card as both attacked and attacked-upon, then passes it to both players'
    /// ReturnToFrontline, whoever owns it.
    /// </summary>
    private void BackToFrontline(GameObject card)
    {
        card.GetComponent<CardV2>().HasAttacked = true;
        card.GetComponent<CardV2>().WasAttacked = true;

        GameHandlerV2.Instance.Player1.ReturnToFrontline(card);
        GameHandlerV2.Instance.Player2.ReturnToFrontline(card);
    }

    #endregion
}
