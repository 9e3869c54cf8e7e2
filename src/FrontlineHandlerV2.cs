/*
 * Tracks the cards placed in a row of frontline slots kept as parallel lists by index: Childs
 * holds the slot transforms, ChildsFree whether each is empty, IsSeenSign a marker per slot and
 * GameObjects the card assigned to each slot. Cards arrive through the game handler's setup event,
 * which moves a card from the hand or back from battle into a remembered slot or the first free
 * one. They leave through the battle handler's remove event, which empties their slot and records
 * its index on the card. Every frame the free flags, markers and card count are rebuilt from the
 * cards parented under the slot transforms.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FrontlineHandlerV2 : MonoBehaviour
{

    //Game object on frontline.
    public List<GameObject> GameObjects;
    //Positions.
    public List<Transform> Childs;
    //If the location is free ot not.
    public List<bool> ChildsFree;
    //Cards on frontline.
    public int CardsOnFrontline;
    //To see which card has been revealed
    [SerializeField]
    private List<GameObject> IsSeenSign;
    //GamePositions added in inspector.
    public List<Transform> GamePositions;
    public List<Transform> SetupPositions;

    void Start ()
    {
        //At start adds function to be triggered by event.
        GameHandlerV2.Instance.OnCardToFrontlineSetup += OnClickToFrontline;
        // Both GameHandlerV2.Instance and BattleHandlerV2.self must already be set when Start
        // runs, or these subscriptions throw.
        BattleHandlerV2.self.OnCardRemove += CardRemove;
    }
    /// <summary>
    /// Empties the card's entry in GameObjects and stores that index on the card as _LastListIndex,
    /// so OnClickToFrontline can return it to the same slot. A card not in the list keeps its old
    /// _LastListIndex and only triggers the rebuild.
    /// </summary>
    public void CardRemove(GameObject card)
    {
        if (GameObjects.Contains(card))
        {
            int Index = -1;
            for (int i = 0; i < GameObjects.Count; i++)
            {
                if (GameObjects[i] == card)
                {
                    Index = i;
                    break;
                }
            }
            card.GetComponent<CardV2>()._LastListIndex = Index;
            if (Index != -1)
            {
                GameObjects[Index] = null;
            }
        }
        UpdateFrontlineInfo();
    }
    public int GetFreePositionLocation()
    {
        // Returns the index of the first slot flagged free, or -1 when all are taken; ChildsFree
        // must be at least as long as Childs.
        for(int loop = 0;loop < Childs.Count; loop++)
        {
            if(ChildsFree[loop] == true)
            {
                return loop;
            }
        }
        return -1;
    }
    //Gets a free location, preferring the given index when it is free.
    public Transform GetFreePosition(bool DisableLocation, int index)
    {
        // Returns null when no slot is free. Example: with ChildsFree [false, true, true], index 2
        // returns Childs[2] and index 0 falls back to Childs[1]; with DisableLocation true, the
        // returned slot is flagged taken.
        if (index == -1)
        {
            for (int i = 0; i < Childs.Count; i++)
            {
                if (ChildsFree[i] == true)
                {
                    if (DisableLocation == true)
                    {
                        ChildsFree[i] = false;
                    }
                    return Childs[i];
                }
            }
        }
        else
        {
            if(ChildsFree[index] == true)
            {
                if(DisableLocation == true)
                {
                    ChildsFree[index] = false;
                }
                return Childs[index];
            }
            for (int i = 0; i < Childs.Count; i++)
            {
                if (ChildsFree[i] == true)
                {
                    if (DisableLocation == true)
                    {
                        ChildsFree[i] = false;
                    }
                    return Childs[i];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// A card in hand or in battle is placed face down in a frontline slot; a null card or one in
    /// any other state only triggers the rebuild.
    /// </summary>
    public void OnClickToFrontline(GameObject card, float StepLength)
    {
        //Checks if the card is in the players hand and a position on the frontline is free.
        if (card != null)
        {
            if (card.GetComponent<CardV2>().cardState == CardState.InHand)
            {
                // The Transform is tested through Unity's object-to-bool conversion, so this only
                // checks that some slot is free without reserving it.
                if (GetFreePosition(false, -1))
                {
                    // The select sound is skipped only on the AI's turn in a PvE game.
                    if(!(GameHandlerV2.Instance.CurrentTurn == TurnState.AI && GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE))
                    {
                        AudioHandler.instance.PlayUnitSelectSound(card.GetComponent<CardV2>());
                    }
                    card.GetComponent<CardV2>().SetState(CardState.OnFrontLine);
                    card.GetComponent<CardV2>().SwitchFace(CardFace.FaceDown);
                    card.GetComponent<CardV2>().ResetTransform();
                    int index = card.GetComponent<CardV2>()._LastListIndex;
                    // A card removed earlier carries its old slot index and returns there when
                    // GameObjects holds nothing at that index; otherwise it takes the first free
                    // slot.
                    if (index != -1)
                    {
                        if (GameObjects.ElementAtOrDefault(index) == null)
                        {
                            GameObjects[index] = card;
                            // The card's SwapObjects component gets its target slot and step
                            // length before the transition is started.
                            card.GetComponent<SwapObjects>().ToSwapWith = GetFreePosition(true, index).gameObject;
                            card.GetComponent<SwapObjects>().StepLength = StepLength;
                            card.GetComponent<SwapObjects>().ObjectTotransition();
                        }
                        else
                        {
                            // GetFreePositionLocation and GetFreePosition(true, -1) both pick the
                            // first free index, so the list entry and the target transform name
                            // the same slot; this call must come first, because the second one
                            // flags that slot taken.
                            GameObjects[GetFreePositionLocation()] = card;
                            card.GetComponent<SwapObjects>().ToSwapWith = GetFreePosition(true, -1).gameObject;
                            card.GetComponent<SwapObjects>().StepLength = StepLength;
                            card.GetComponent<SwapObjects>().ObjectTotransition();
                        }
                    }
                    else
                    {
                        int loc = GetFreePositionLocation();
                        GameObjects[loc] = card;
                        // Only a card coming from hand with no remembered index gets
                        // PositionInFrontline set.
                        card.GetComponent<CardV2>().PositionInFrontline = loc;
                        card.GetComponent<SwapObjects>().ToSwapWith = GetFreePosition(true, -1).gameObject;
                        card.GetComponent<SwapObjects>().StepLength = StepLength;
                        card.GetComponent<SwapObjects>().ObjectTotransition();
                    }
                }
            }
            else if(card.GetComponent<CardV2>().cardState == CardState.InBattle)//card is in battle so we must move it back to the frontline.
            {
                // Same placement rules as for a card in hand, but without the select sound or a
                // PositionInFrontline update.
                if(GetFreePosition(false,-1))
                {
                    card.GetComponent<CardV2>().SetState(CardState.OnFrontLine);
                    card.GetComponent<CardV2>().SwitchFace(CardFace.FaceDown);
                    card.GetComponent<CardV2>().ResetTransform();
                    int index = card.GetComponent<CardV2>()._LastListIndex;
                    if (index != -1)
                    {
                        if (GameObjects[index] == null)
                        {
                            GameObjects[index] = card;
                            card.GetComponent<SwapObjects>().ToSwapWith = GetFreePosition(true, index).gameObject;
                            card.GetComponent<SwapObjects>().StepLength = StepLength;
                            card.GetComponent<SwapObjects>().ObjectTotransition();
                        }
                        else
                        {
                            GameObjects[GetFreePositionLocation()] = card;
                            card.GetComponent<SwapObjects>().ToSwapWith = GetFreePosition(true, -1).gameObject;
                            card.GetComponent<SwapObjects>().StepLength = StepLength;
                            card.GetComponent<SwapObjects>().ObjectTotransition();
                        }
                    }
                    else
                    {
                        GameObjects[GetFreePositionLocation()] = card;
                        card.GetComponent<SwapObjects>().ToSwapWith = GetFreePosition(true, -1).gameObject;
                        card.GetComponent<SwapObjects>().StepLength = StepLength;
                        card.GetComponent<SwapObjects>().ObjectTotransition();
                    }
                }
            }
        }
        UpdateFrontlineInfo();
    }
    /// <summary>
    /// Works from the hierarchy, not from GameObjects, so a slot flagged taken by GetFreePosition
    /// reads as free again at the next rebuild until a card sits under its transform.
    /// </summary>
    public void UpdateFrontlineInfo()
    {
        int cards = 0;
        for(int loop = 0;loop < Childs.Count;loop++)
        {
            bool anyCards = false;
            // Only the first child with a CardV2 sets the marker, and the scan stops there;
            // non-card children before it switch the marker off. Example: children [label,
            // attacked card] give off, then on, and the slot counts as taken, adding one to cards.
            for (int loop2 = 0; loop2 < Childs[loop].childCount; loop2++)
            {
                if(Childs[loop].GetChild(loop2).GetComponent<CardV2>() != null)
                {
                    anyCards = true;
                    if (Childs[loop].GetChild(loop2).GetComponent<CardV2>().WasAttacked == true)
                    { 
                        IsSeenSign[loop].SetActive(true);
                        break;
                    }
                    else
                    {
                        IsSeenSign[loop].SetActive(false);
                        break;
                    }
                }
                else
                {
                    IsSeenSign[loop].SetActive(false);
                }
            }
            if (anyCards == true)
            {
                ChildsFree[loop] = false;
                cards += 1;
            }
            else
            {
                ChildsFree[loop] = true;
                IsSeenSign[loop].SetActive(false);
            }
        }
        CardsOnFrontline = cards;
    }
    private void Update()
    {
        // Runs every frame, so the free flags and card count follow the hierarchy frame by frame.
        UpdateFrontlineInfo();
    }
    /// <summary>
    /// Turns face up every CardV2 found under any slot transform, reading the hierarchy rather than
    /// GameObjects.
    /// </summary>
    public void SetAllCardsToFaceUp()
    {
        for (int loop = 0; loop < Childs.Count; loop++)
        {
            if (Childs[loop].childCount > 0)
            {
                for (int loop2 = 0; loop2 < Childs[loop].childCount; loop2++)
                {
                    if(Childs[loop].GetChild(loop2).GetComponent<CardV2>() != null)
                    {
                        Childs[loop].GetChild(loop2).gameObject.GetComponent<CardV2>().SwitchFace(CardFace.FaceUp);
                    }
                }
            }
        }
    }
    public void SetAllCardsToFaceDown()
    {
        for (int loop = 0; loop < Childs.Count; loop++)
        {
            if (Childs[loop].childCount > 0)
            {
                for (int loop2 = 0; loop2 < Childs[loop].childCount; loop2++)
                {
                    if (Childs[loop].GetChild(loop2).GetComponent<CardV2>() != null)
                    {
                        Childs[loop].GetChild(loop2).gameObject.GetComponent<CardV2>().SwitchFace(CardFace.FaceDown);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns true at the first listed card that has not attacked yet and can act. On the AI's PvE
    /// turn it needs CanAttack; otherwise CanAttack or a special ability is enough. Empty slots are
    /// skipped, and an empty list gives false.
    /// </summary>
    public bool ACardOnFrontlineCanAttack()
    {
        for(int i = 0; i < GameObjects.Count;i++)
        {
            if(GameObjects.ElementAtOrDefault(i) != null)
            {
                if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE && GameHandlerV2.Instance.CurrentTurn == TurnState.AI)
                {
                    if (GameObjects[i].GetComponent<CardV2>().CanAttack == true && GameObjects[i].GetComponent<CardV2>().HasAttacked == false)
                    {
                        return true;
                    }
                }
                else
                {
                    if (GameObjects[i].GetComponent<CardV2>().CanAttack == true || GameObjects[i].GetComponent<CardV2>().HasSpecialAbility == true)
                    {
                        if(GameObjects[i].GetComponent<CardV2>().HasAttacked == false)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Can return true only on the AI's turn in a PvE game, where any listed card with CanAttack
    /// counts, even one that has already attacked.
    /// </summary>
    public bool ACardOnFrontlineCanAttackEndTurn()
    {
        for (int i = 0; i < GameObjects.Count; i++)
        {
            if (GameObjects.ElementAtOrDefault(i) != null)
            {
                if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE && GameHandlerV2.Instance.CurrentTurn == TurnState.AI)
                {
                    if (GameObjects[i].GetComponent<CardV2>().CanAttack == true)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Resets HasAttacked only on the cards held in GameObjects, skipping empty slots.
    /// </summary>
    public void SetAllCardsHasAttackToFalse()
    {
        for (int i = 0; i < GameObjects.Count; i++)
        {
            if (GameObjects.ElementAtOrDefault(i) != null)
            {
                GameObjects[i].GetComponent<CardV2>().HasAttacked = false;
            }
        }
    }
    /// <summary>
    /// Marks every listed card as having attacked, the reverse of the method above.
    /// </summary>
    public void SetAllcardsHasAttackToTrue()
    {
        for (int i = 0; i < GameObjects.Count; i++)
        {
            if (GameObjects.ElementAtOrDefault(i) != null)
            {
                GameObjects[i].GetComponent<CardV2>().HasAttacked = true;
            }
        }
    }
    /// <summary>
    /// Turns every card in GameObjects face down, whatever its WasAttacked value.
    /// </summary>
    public void CardWereNotAtacked()
    {
        for (int i = 0;i < GameObjects.Count;i++)
        {
            if(GameObjects.ElementAtOrDefault(i) != null)
            {
                GameObjects[i].GetComponent<CardV2>().SwitchFace(CardFace.FaceDown);
            }
        }
    }
}
