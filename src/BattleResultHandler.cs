/*
 * Shows the outcome of each card action in up to five display rows, tracked by the first five
 * flags in ResultsAdded. Each public AddResult method finds the first row whose flag is false and
 * passes that row's slot list, action arrow and winner slot to the matching AddCardToWorld method.
 * It then marks the row as used. The AddCardToWorld methods place copies made with Instantiate, so
 * the cards on the board stay where they are. ClearCardFromLastBattleList destroys the copies,
 * hides the arrows and resets every flag so that rows fill from the first again, and LateUpdate
 * turns the shown cards face up on every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleResultHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, where a later instance replaces an earlier one and the older component is
    /// destroyed; its GameObject is not.
    /// </summary>
    public static BattleResultHandler Instance;

    /// <summary>
    /// Placeholder card used to fill slots when a Spy, Scout or Flag result has no real card. It
    /// must carry both a ResultCard and a CardV2 component, because both are fetched from it.
    /// </summary>
    [SerializeField]
    private GameObject dummyGameobject;

    /// <summary>
    /// Winner slots, one per row. The copy of the acting or winning card is parented to the slot of
    /// the row being filled.
    /// </summary>
    public GameObject WinnerPos1;
    public GameObject WinnerPos2;
    public GameObject WinnerPos3;
    public GameObject WinnerPos4;
    public GameObject WinnerPos5;

    /// <summary>
    /// Per-row slot lists, which receive copies in index order. The placing methods index pos
    /// directly, so Attack rows need at least one entry, Scout rows two, Spy rows three and Flag
    /// rows five.
    /// </summary>
    public List<GameObject> result1PosAttack;
    public List<GameObject> result2PosAttack;
    public List<GameObject> result3PosAttack;
    public List<GameObject> result4PosAttack;
    public List<GameObject> result5PosAttack;

    public List<GameObject> result1PosSpy;
    public List<GameObject> result2PosSpy;
    public List<GameObject> result3PosSpy;
    public List<GameObject> result4PosSpy;
    public List<GameObject> result5PosSpy;

    public List<GameObject> result1PosScout;
    public List<GameObject> result2PosScout;
    public List<GameObject> result3PosScout;
    public List<GameObject> result4PosScout;
    public List<GameObject> result5PosScout;

    public List<GameObject> result1PosFlag;
    public List<GameObject> result2PosFlag;
    public List<GameObject> result3PosFlag;
    public List<GameObject> result4PosFlag;
    public List<GameObject> result5PosFlag;

    /// <summary>
    /// One arrow per row. It is switched on and given the action when its row is filled, and
    /// switched off by ClearCardFromLastBattleList.
    /// </summary>
    public GameObject ActionArrow1;
    public GameObject ActionArrow2;
    public GameObject ActionArrow3;
    public GameObject ActionArrow4;
    public GameObject ActionArrow5;

    /// <summary>
    /// Row-used flags, where index i stands for row i + 1. Only indices 0 to 4 have a case in the
    /// switch statements.
    /// </summary>
    public List<bool> ResultsAdded;

    public bool isPlayer1Turn = false;
    public bool isPlayer2Turn = false;

    void Awake()
    {
        // A second handler replaces the first, so Instance always points at the most recently
        // awakened component.
        if (Instance != null)
        {
            Destroy(Instance);
            Instance = this;
        }
        else
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Shows an attack in the first free row. For example, with flags [true, true, false, false,
    /// false] the loop stops at i = 2, fills result3PosAttack, ActionArrow3 and WinnerPos3, and
    /// sets flag 2 to true.
    /// </summary>
    public void AddResultAttack(CardV2 Attacker, CardV2 Defender, CardV2 Winner)
    {
        // If every flag is already true, the loop ends without placing anything and the result is
        // not shown.
        for (int i = 0; i < ResultsAdded.Count; i++)
        {
            if (!ResultsAdded[i])
            {
                switch (i)
                {
                    case 0:
                        AddCardToWorldAttack(Attacker, Defender, Winner, result1PosAttack, ActionsPerformed.Attack, ActionArrow1, WinnerPos1);
                        break;
                    case 1:
                        AddCardToWorldAttack(Attacker, Defender, Winner, result2PosAttack, ActionsPerformed.Attack, ActionArrow2, WinnerPos2);
                        break;
                    case 2:
                        AddCardToWorldAttack(Attacker, Defender, Winner, result3PosAttack, ActionsPerformed.Attack, ActionArrow3, WinnerPos3);
                        break;
                    case 3:
                        AddCardToWorldAttack(Attacker, Defender, Winner, result4PosAttack, ActionsPerformed.Attack, ActionArrow4, WinnerPos4);
                        break;
                    case 4:
                        AddCardToWorldAttack(Attacker, Defender, Winner, result5PosAttack, ActionsPerformed.Attack, ActionArrow5, WinnerPos5);
                        break;
                }
                // The flag is set before returning so the next result goes to the following row,
                // and the return stops the loop after exactly one row is filled.
                ResultsAdded[i] = true;
                return;
            }
        }
    }

    public void AddResultSpy(CardV2 spy, CardV2 h1, CardV2 h2, CardV2 h3)
    {
        // All three variables hold the same serialized placeholder. Only its card back colour is
        // set here: red when the spy belongs to Player and blue when it belongs to AI.
        var TempH1 = dummyGameobject;
        var TempH2 = dummyGameobject;
        var TempH3 = dummyGameobject;


        if (spy.PlayerOwner == TurnState.Player)
        {
            TempH1.GetComponent<ResultCard>().SwitchBackToRed();
            TempH2.GetComponent<ResultCard>().SwitchBackToRed();
            TempH3.GetComponent<ResultCard>().SwitchBackToRed();
        }
        else if (spy.PlayerOwner == TurnState.AI)
        {
            TempH1.GetComponent<ResultCard>().SwitchBackToBlue();
            TempH2.GetComponent<ResultCard>().SwitchBackToBlue();
            TempH3.GetComponent<ResultCard>().SwitchBackToBlue();
        }

        // Any missing hand card falls back to the placeholder's CardV2, so AddCardToWorldSpy
        // always receives three cards to copy.
        if (h3 == null)
        {
            h3 = TempH3.GetComponent<CardV2>();
        }
        if (h2 == null)
        {
            h2 = TempH2.GetComponent<CardV2>();
        }
        if (h1 == null)
        {
            h1 = TempH1.GetComponent<CardV2>();
        }

        // Row selection and flag marking work the same way as in AddResultAttack.
        for (int i = 0; i < ResultsAdded.Count; i++)
        {
            if (!ResultsAdded[i])
            {
                switch (i)
                {
                    case 0:
                        // Spy results use ActionsPerformed.Look, as Scout results do.
                        AddCardToWorldSpy(spy, h1, h2, h3, result1PosSpy, ActionsPerformed.Look, ActionArrow1, WinnerPos1);
                        break;
                    case 1:
                        AddCardToWorldSpy(spy, h1, h2, h3, result2PosSpy, ActionsPerformed.Look, ActionArrow2, WinnerPos2);
                        break;
                    case 2:
                        AddCardToWorldSpy(spy, h1, h2, h3, result3PosSpy, ActionsPerformed.Look, ActionArrow3, WinnerPos3);
                        break;
                    case 3:
                        AddCardToWorldSpy(spy, h1, h2, h3, result4PosSpy, ActionsPerformed.Look, ActionArrow4, WinnerPos4);
                        break;
                    case 4:
                        AddCardToWorldSpy(spy, h1, h2, h3, result5PosSpy, ActionsPerformed.Look, ActionArrow5, WinnerPos5);
                        break;
                }
                ResultsAdded[i] = true;
                return;
            }
        }
    }

    public void AddResultScout(CardV2 scout, CardV2 sC1, CardV2 sC2)
    {
        // Both variables refer to the one placeholder, coloured by the scout's owner in the same
        // way as in AddResultSpy.
        var TempSC1 = dummyGameobject;
        var TempSC2 = dummyGameobject;


        if (scout.PlayerOwner == TurnState.Player)
        {
            TempSC1.GetComponent<ResultCard>().SwitchBackToRed();
            TempSC2.GetComponent<ResultCard>().SwitchBackToRed();
        }
        else if (scout.PlayerOwner == TurnState.AI)
        {
            TempSC1.GetComponent<ResultCard>().SwitchBackToBlue();
            TempSC2.GetComponent<ResultCard>().SwitchBackToBlue();
        }

        // A missing scouted card becomes the placeholder, owned by the side opposite the scout.
        // For example, a Player scout gets an AI-owned placeholder.
        if (sC2 == null)
        {
            sC2 = TempSC2.GetComponent<CardV2>();
            if (scout.PlayerOwner == TurnState.Player)
            {
                sC2.SetOwner(TurnState.AI);
            }
            else if (scout.PlayerOwner == TurnState.AI)
            {
                sC2.SetOwner(TurnState.Player);
            }
        }
        if (sC1 == null)
        {
            sC1 = TempSC1.GetComponent<CardV2>();
            if (scout.PlayerOwner == TurnState.Player)
            {
                sC1.SetOwner(TurnState.AI);
            }
            else if (scout.PlayerOwner == TurnState.AI)
            {
                sC1.SetOwner(TurnState.Player);
            }
        }

        for (int i = 0; i < ResultsAdded.Count; i++)
        {
            if (!ResultsAdded[i])
            {
                switch (i)
                {
                    case 0:
                        AddCardToWorldScout(scout, sC1, sC2, result1PosScout, ActionsPerformed.Look, ActionArrow1, WinnerPos1);
                        break;
                    case 1:
                        AddCardToWorldScout(scout, sC1, sC2, result2PosScout, ActionsPerformed.Look, ActionArrow2, WinnerPos2);
                        break;
                    case 2:
                        AddCardToWorldScout(scout, sC1, sC2, result3PosScout, ActionsPerformed.Look, ActionArrow3, WinnerPos3);
                        break;
                    case 3:
                        AddCardToWorldScout(scout, sC1, sC2, result4PosScout, ActionsPerformed.Look, ActionArrow4, WinnerPos4);
                        break;
                    case 4:
                        AddCardToWorldScout(scout, sC1, sC2, result5PosScout, ActionsPerformed.Look, ActionArrow5, WinnerPos5);
                        break;
                }
                ResultsAdded[i] = true;
                return;
            }
        }
    }

    public void AddResultFlag(CardV2 flag)
    {
        // The flag result is always shown beside five placeholder copies, never beside real cards.
        // All five variables are the same placeholder object, coloured by the flag's owner.
        var TempRC1 = dummyGameobject;
        var TempRC2 = dummyGameobject;
        var TempRC3 = dummyGameobject;
        var TempRC4 = dummyGameobject;
        var TempRC5 = dummyGameobject;

        if (flag.PlayerOwner == TurnState.Player)
        {
            TempRC1.GetComponent<ResultCard>().SwitchBackToRed();
            TempRC2.GetComponent<ResultCard>().SwitchBackToRed();
            TempRC3.GetComponent<ResultCard>().SwitchBackToRed();
            TempRC4.GetComponent<ResultCard>().SwitchBackToRed();
            TempRC5.GetComponent<ResultCard>().SwitchBackToRed();
        }
        else if (flag.PlayerOwner == TurnState.AI)
        {
            TempRC1.GetComponent<ResultCard>().SwitchBackToBlue();
            TempRC2.GetComponent<ResultCard>().SwitchBackToBlue();
            TempRC3.GetComponent<ResultCard>().SwitchBackToBlue();
            TempRC4.GetComponent<ResultCard>().SwitchBackToBlue();
            TempRC5.GetComponent<ResultCard>().SwitchBackToBlue();
        }
        for (int i = 0; i < ResultsAdded.Count; i++)
        {
            if (!ResultsAdded[i])
            {

                switch (i)
                {
                    case 0:
                        // Flag rows pass ActionsPerformed.Retreated to the arrow.
                        AddCardToWorldFlag(flag, TempRC1.GetComponent<CardV2>(), TempRC2.GetComponent<CardV2>(), TempRC3.GetComponent<CardV2>(), TempRC4.GetComponent<CardV2>(), TempRC5.GetComponent<CardV2>(), result1PosFlag, ActionsPerformed.Retreated, ActionArrow1, WinnerPos1);
                        break;
                    case 1:
                        AddCardToWorldFlag(flag, TempRC1.GetComponent<CardV2>(), TempRC2.GetComponent<CardV2>(), TempRC3.GetComponent<CardV2>(), TempRC4.GetComponent<CardV2>(), TempRC5.GetComponent<CardV2>(), result2PosFlag, ActionsPerformed.Retreated, ActionArrow2, WinnerPos2);
                        break;
                    case 2:
                        AddCardToWorldFlag(flag, TempRC1.GetComponent<CardV2>(), TempRC2.GetComponent<CardV2>(), TempRC3.GetComponent<CardV2>(), TempRC4.GetComponent<CardV2>(), TempRC5.GetComponent<CardV2>(), result3PosFlag, ActionsPerformed.Retreated, ActionArrow3, WinnerPos3);
                        break;
                    case 3:
                        AddCardToWorldFlag(flag, TempRC1.GetComponent<CardV2>(), TempRC2.GetComponent<CardV2>(), TempRC3.GetComponent<CardV2>(), TempRC4.GetComponent<CardV2>(), TempRC5.GetComponent<CardV2>(), result4PosFlag, ActionsPerformed.Retreated, ActionArrow4, WinnerPos4);
                        break;
                    case 4:
                        AddCardToWorldFlag(flag, TempRC1.GetComponent<CardV2>(), TempRC2.GetComponent<CardV2>(), TempRC3.GetComponent<CardV2>(), TempRC4.GetComponent<CardV2>(), TempRC5.GetComponent<CardV2>(), result5PosFlag, ActionsPerformed.Retreated, ActionArrow5, WinnerPos5);
                        break;
                }
                ResultsAdded[i] = true;
                return;
            }
        }
    }

    #region AddResultsToWorld

    /// <summary>
    /// Places an attack in one row: the winner's copy goes to winnerPos and the loser's copy to
    /// pos[0].
    /// </summary>
    void AddCardToWorldAttack(CardV2 Attacker, CardV2 Defender, CardV2 Winner, List<GameObject> pos, ActionsPerformed action, GameObject ActionArrow, GameObject winnerPos)
    {
        // A null Winner is treated as a win for the attacker.
        if (Winner == null)
        {
            Winner = Attacker;
        }

        // If Winner matches neither card, neither branch runs and nothing is placed or shown.
        if (Winner == Attacker)
        {
            // The copy is a separate object, so clearing WasAttacked and reparenting it leave the
            // board card untouched.
            GameObject a = Instantiate(Attacker.gameObject);
            a.GetComponent<CardV2>().WasAttacked = false;
            a.GetComponent<CardV2>().SetParent(winnerPos.transform);
            a.GetComponent<CardV2>().ResetTransform();

            GameObject b = Instantiate(Defender.gameObject);
            b.GetComponent<CardV2>().WasAttacked = false;
            b.GetComponent<CardV2>().SetParent(pos[0].transform);
            b.GetComponent<CardV2>().ResetTransform();
            // The arrow is turned on and set to the action before the card copies are activated.
            ActionArrow.SetActive(true);
            ActionArrow.GetComponent<ActionShower>().SetAction(action);

            // Copies are switched on only after they have been parented and reset.
            a.SetActive(true);
            b.SetActive(true);
        }
        else if (Defender == Winner)
        {
            GameObject a = Instantiate(Defender.gameObject);
            a.GetComponent<CardV2>().WasAttacked = false;
            a.GetComponent<CardV2>().SetParent(winnerPos.transform);
            a.GetComponent<CardV2>().ResetTransform();

            GameObject b = Instantiate(Attacker.gameObject);
            b.GetComponent<CardV2>().WasAttacked = false;
            b.GetComponent<CardV2>().SetParent(pos[0].transform);
            b.GetComponent<CardV2>().ResetTransform();
            ActionArrow.SetActive(true);
            ActionArrow.GetComponent<ActionShower>().SetAction(action);

            a.SetActive(true);
            b.SetActive(true);
        }

    }

    /// <summary>
    /// Places a spy result: the spy copy goes to winnerPos and the three hand copies go to pos[0],
    /// pos[1] and pos[2] in that order.
    /// </summary>
    void AddCardToWorldSpy(CardV2 spy, CardV2 hand1, CardV2 hand2, CardV2 hand3, List<GameObject> pos, ActionsPerformed action, GameObject ActionArrow, GameObject winnerPos)
    {
        GameObject a = Instantiate(spy.gameObject);
        a.GetComponent<CardV2>().WasAttacked = false;
        a.GetComponent<CardV2>().SetParent(winnerPos.transform);
        a.GetComponent<CardV2>().ResetTransform();

        GameObject _hand1 = Instantiate(hand1.gameObject);
        _hand1.GetComponent<CardV2>().WasAttacked = false;
        _hand1.GetComponent<CardV2>().SetParent(pos[0].transform);
        _hand1.GetComponent<CardV2>().ResetTransform();

        GameObject _hand2 = Instantiate(hand2.gameObject);
        _hand2.GetComponent<CardV2>().WasAttacked = false;
        _hand2.GetComponent<CardV2>().SetParent(pos[1].transform);
        _hand2.GetComponent<CardV2>().ResetTransform();

        GameObject _hand3 = Instantiate(hand3.gameObject);
        _hand3.GetComponent<CardV2>().WasAttacked = false;
        _hand3.GetComponent<CardV2>().SetParent(pos[2].transform);
        _hand3.GetComponent<CardV2>().ResetTransform();

        ActionArrow.SetActive(true);
        ActionArrow.GetComponent<ActionShower>().SetAction(action);

        a.SetActive(true);
        _hand1.SetActive(true);
        _hand2.SetActive(true);
        _hand3.SetActive(true);
    }

    /// <summary>
    /// Places a scout result: the scout copy goes to winnerPos and the two scouted copies go to
    /// pos[0] and pos[1].
    /// </summary>
    void AddCardToWorldScout(CardV2 scout, CardV2 ScoutedCard1, CardV2 ScoutedCard2, List<GameObject> pos, ActionsPerformed action, GameObject ActionArrow, GameObject winnerPos)
    {
        GameObject a = Instantiate(scout.gameObject);
        a.GetComponent<CardV2>().WasAttacked = false;
        a.GetComponent<CardV2>().SetParent(winnerPos.transform);
        a.GetComponent<CardV2>().ResetTransform();

        GameObject _scouted1 = Instantiate(ScoutedCard1.gameObject);
        _scouted1.GetComponent<CardV2>().WasAttacked = false;
        _scouted1.GetComponent<CardV2>().SetParent(pos[0].transform);
        _scouted1.GetComponent<CardV2>().ResetTransform();

        GameObject _scouted2 = Instantiate(ScoutedCard2.gameObject);
        _scouted2.GetComponent<CardV2>().WasAttacked = false;
        _scouted2.GetComponent<CardV2>().SetParent(pos[1].transform);
        _scouted2.GetComponent<CardV2>().ResetTransform();

        ActionArrow.SetActive(true);
        ActionArrow.GetComponent<ActionShower>().SetAction(action);

        a.SetActive(true);
        _scouted1.SetActive(true);
        _scouted2.SetActive(true);
    }

    /// <summary>
    /// Places a flag result: the flag copy goes to winnerPos and the five extra copies go to pos[0]
    /// through pos[4].
    /// </summary>
    void AddCardToWorldFlag(CardV2 flag, CardV2 rC1, CardV2 rC2, CardV2 rC3, CardV2 rC4, CardV2 rC5, List<GameObject> pos, ActionsPerformed action, GameObject ActionArrow, GameObject winnerPos)
    {
        GameObject a = Instantiate(flag.gameObject);
        a.GetComponent<CardV2>().WasAttacked = false;
        a.GetComponent<CardV2>().SetParent(winnerPos.transform);
        a.GetComponent<CardV2>().ResetTransform();

        GameObject _rC1 = Instantiate(rC1.gameObject);
        _rC1.GetComponent<CardV2>().WasAttacked = false;
        _rC1.GetComponent<CardV2>().SetParent(pos[0].transform);
        _rC1.GetComponent<CardV2>().ResetTransform();

        GameObject _rC2 = Instantiate(rC2.gameObject);
        _rC2.GetComponent<CardV2>().WasAttacked = false;
        _rC2.GetComponent<CardV2>().SetParent(pos[1].transform);
        _rC2.GetComponent<CardV2>().ResetTransform();

        GameObject _rC3 = Instantiate(rC3.gameObject);
        _rC3.GetComponent<CardV2>().WasAttacked = false;
        _rC3.GetComponent<CardV2>().SetParent(pos[2].transform);
        _rC3.GetComponent<CardV2>().ResetTransform();

        GameObject _rC4 = Instantiate(rC4.gameObject);
        _rC4.GetComponent<CardV2>().WasAttacked = false;
        _rC4.GetComponent<CardV2>().SetParent(pos[3].transform);
        _rC4.GetComponent<CardV2>().ResetTransform();

        GameObject _rC5 = Instantiate(rC5.gameObject);
        _rC5.GetComponent<CardV2>().WasAttacked = false;
        _rC5.GetComponent<CardV2>().SetParent(pos[4].transform);
        _rC5.GetComponent<CardV2>().ResetTransform();

        ActionArrow.SetActive(true);
        ActionArrow.GetComponent<ActionShower>().SetAction(action);

        a.SetActive(true);
        _rC1.SetActive(true);
        _rC2.SetActive(true);
        _rC3.SetActive(true);
        _rC4.SetActive(true);
        _rC5.SetActive(true);
    }

    #endregion

    /// <summary>
    /// Resets the display between battles by hiding the arrows, destroying the placed copies and
    /// clearing all flags.
    /// </summary>
    public void ClearCardFromLastBattleList()
    {
        ActionArrow1.SetActive(false);
        ActionArrow2.SetActive(false);
        ActionArrow3.SetActive(false);
        ActionArrow4.SetActive(false);
        ActionArrow5.SetActive(false);

        // Winner slots are cleared through GetChild(0). Unity's Destroy takes effect at the end of
        // the frame, so childCount does not fall while this loop runs.
        for (int i = 0; i < WinnerPos1.transform.childCount; i++)
        {
            Destroy(WinnerPos1.transform.GetChild(0).gameObject);
        }
        for (int i = 0; i < WinnerPos2.transform.childCount; i++)
        {
            Destroy(WinnerPos2.transform.GetChild(0).gameObject);
        }
        for (int i = 0; i < WinnerPos3.transform.childCount; i++)
        {
            Destroy(WinnerPos3.transform.GetChild(0).gameObject);
        }
        for (int i = 0; i < WinnerPos4.transform.childCount; i++)
        {
            Destroy(WinnerPos4.transform.GetChild(0).gameObject);
        }
        for (int i = 0; i < WinnerPos5.transform.childCount; i++)
        {
            Destroy(WinnerPos5.transform.GetChild(0).gameObject);
        }

        // All twenty slot lists are cleared, including the Flag lists, which LateUpdate never
        // touches.
        ClearChildsList(result1PosFlag);
        ClearChildsList(result1PosScout);
        ClearChildsList(result1PosAttack);
        ClearChildsList(result1PosSpy);
        ClearChildsList(result2PosFlag);
        ClearChildsList(result2PosScout);
        ClearChildsList(result2PosAttack);
        ClearChildsList(result2PosSpy);
        ClearChildsList(result3PosFlag);
        ClearChildsList(result3PosScout);
        ClearChildsList(result3PosAttack);
        ClearChildsList(result3PosSpy);
        ClearChildsList(result4PosFlag);
        ClearChildsList(result4PosScout);
        ClearChildsList(result4PosAttack);
        ClearChildsList(result4PosSpy);
        ClearChildsList(result5PosFlag);
        ClearChildsList(result5PosScout);
        ClearChildsList(result5PosAttack);
        ClearChildsList(result5PosSpy);

        // With every flag false, the next AddResult call fills row 1 again.
        for (int i = 0; i < ResultsAdded.Count; i++)
        {
            ResultsAdded[i] = false;
        }
    }

    /// <summary>
    /// Destroys only the first child of each slot; each placing method puts one copy in each slot
    /// it uses. Slots with no child are skipped.
    /// </summary>
    void ClearChildsList(List<GameObject> slots)
    {
        for (int i = 0; i < slots.Count; i++)
        {
            if (slots[i].transform.childCount > 0)
            {
                Destroy(slots[i].transform.GetChild(0).gameObject);
            }
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update in a frame, so face-up state and zero rotation set here
    /// override any changes made during Update. The Flag slot lists are not included.
    /// </summary>
    void LateUpdate()
    {
        //Players Winner Pos is turned to show the card //
        TurnToPlayer(WinnerPos1);
        TurnToPlayer(WinnerPos2);
        TurnToPlayer(WinnerPos3);
        TurnToPlayer(WinnerPos4);
        TurnToPlayer(WinnerPos5);

        TurnToPlayer(result1PosAttack);
        TurnToPlayer(result1PosScout);
        TurnToPlayer(result1PosSpy);
        TurnToPlayer(result2PosAttack);
        TurnToPlayer(result2PosScout);
        TurnToPlayer(result2PosSpy);
        TurnToPlayer(result3PosAttack);
        TurnToPlayer(result3PosScout);
        TurnToPlayer(result3PosSpy);
        TurnToPlayer(result4PosAttack);
        TurnToPlayer(result4PosScout);
        TurnToPlayer(result4PosSpy);
        TurnToPlayer(result5PosAttack);
        TurnToPlayer(result5PosScout);
        TurnToPlayer(result5PosSpy);
    }

    /// <summary>
    /// Only the first child of each slot is turned, and that child must have a CardV2 component.
    /// </summary>
    void TurnToPlayer(List<GameObject> slots)
    {
        if (slots.Count != 0)
        {
            foreach (GameObject slot in slots)
            {
                if (slot.transform.childCount != 0)
                {
                    slot.transform.GetChild(0).GetComponent<CardV2>().SwitchFace(CardFace.FaceUp);
                    slot.transform.GetChild(0).localRotation = Quaternion.Euler(0, 0, 0);
                }
            }

        }
    }

    /// <summary>
    /// Single-slot version used for the winner slots, with the same first-child and CardV2
    /// requirement.
    /// </summary>
    void TurnToPlayer(GameObject slot)
    {
        if (slot.transform.childCount != 0)
        {
            slot.transform.GetChild(0).GetComponent<CardV2>().SwitchFace(CardFace.FaceUp);
            slot.transform.GetChild(0).localRotation = Quaternion.Euler(0, 0, 0);
        }
    }
}
