/*
 * Tracks a player's hand as a fixed row of slot transforms, each of which may hold one card as a
 * child. Each frame, UpdateHandInfo reads those children to rebuild the free flags, the card count
 * and the "seen" markers. OnCardToHand reserves a slot and sends the card there through
 * SwapObjects, preferring the slot index remembered by an earlier CardRemove. The GameObjects list
 * holds cards by index, and CardRemove leaves a null gap in it so the card can return to that
 * index later.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class HandHandlerV2 : MonoBehaviour
{

    /// <summary>
    /// Holds cards by index; removed cards leave null entries, so the count doesn't shrink.
    /// </summary>
    public List<GameObject> GameObjects = new List<GameObject>();

    /// <summary>
    /// Slot transforms; a slot holds a card when one of its children has a CardV2.
    /// </summary>
    public List<Transform> Childs;
    /// <summary>
    /// Free flag per slot, matched to Childs by index; UpdateHandInfo rebuilds it from the slots'
    /// children, so a reservation made by GetFreePosition lasts only until then.
    /// </summary>
    public List<bool> ChildsFree;
    public int CardsInHand = 0;
    public delegate void HandFull();
    public HandFull OnHandFull;
    public bool HandIsFull = false;
    /// <summary>
    /// One marker per slot, matched by index; markers change only when this list is as long as
    /// Childs.
    /// </summary>
    [SerializeField] List<GameObject> IsSeenSign = new List<GameObject>();
    public List<Transform> GamePositions = new List<Transform>();
    public List<Transform> SetupPositions = new List<Transform>();
    /// <summary>
    /// Stores the card's index in CardV2._LastListIndex, or -1 if it isn't in GameObjects, so
    /// OnCardToHand can put it back at the same index.
    /// </summary>
    public void CardRemove(GameObject card)
    {
 
        if (card != null && GameObjects.Contains(card))
        {
            int index = -1;
            for (int i = 0; i < GameObjects.Count; i++)
            {
                if (GameObjects[i] == card)
                {
                    index = i;
                    break;
                }
            }

            if (card.GetComponent<CardV2>() != null)
            {
                card.GetComponent<CardV2>()._LastListIndex = index;
            }

            if (index != -1)
            {
                // The entry is set to null rather than removed so the other cards keep their
                // indices.
                GameObjects[index] = null;
            }
        }
        UpdateHandInfo();
    }

    public void OnCardToHand(GameObject card, float StepLength)
    {

        // A non-null Transform counts as true, so this only checks that a slot is free and
        // reserves nothing.
        if (GetFreePosition(false, -1))
        {
            card.GetComponent<CardV2>().SetState(CardState.InHand);
            card.GetComponent<CardV2>().SwitchFace(CardFace.FaceDown);
            card.GetComponent<CardV2>().ResetTransform();

            int index = card.GetComponent<CardV2>()._LastListIndex;
            if (index != -1)
            {
                // ElementAtOrDefault gives null both for an empty entry and for an index past the
                // end of the list.
                if (GameObjects.ElementAtOrDefault(index) == null)
                {
                    GameObjects[index] = card;
                    // Reserves the remembered slot if it is still free, otherwise the first free
                    // slot.
                    card.GetComponent<SwapObjects>().ToSwapWith = GetFreePosition(true, index).gameObject;
                    card.GetComponent<SwapObjects>().StepLength = StepLength;
                    card.GetComponent<SwapObjects>().ObjectTotransition();
                }
                else
                {
                    // GetFreePositionLocation must run before GetFreePosition(true, -1) reserves
                    // that slot, so both pick the same first free index.
                    GameObjects[GetFreePositionLocation()] = card;
                    card.GetComponent<SwapObjects>().ToSwapWith = GetFreePosition(true,-1).gameObject;
                    card.GetComponent<SwapObjects>().StepLength = StepLength;
                    card.GetComponent<SwapObjects>().ObjectTotransition();
                }
            }
            else
            {
                GameObjects[GetFreePositionLocation()] = card;
                card.GetComponent<SwapObjects>().ToSwapWith = GetFreePosition(true,-1).gameObject;
                card.GetComponent<SwapObjects>().StepLength = StepLength;
                card.GetComponent<SwapObjects>().ObjectTotransition();
            }
        }
        UpdateHandInfo();
    }

    public int GetFreePositionLocation()
    {

        for (int i = 0; i < Childs.Count; i++)
        {
            if (ChildsFree[i])
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// With index -1, or when the slot at index is taken, returns the first free slot; it returns
    /// null when every slot is taken. DisableLocation marks the returned slot as taken.
    /// </summary>
    public Transform GetFreePosition(bool DisableLocation, int index)
    {

        if(index == -1)
        {
            for (int i = 0; i < Childs.Count; i++)
            {
                if (ChildsFree[i])
                {
                    if (DisableLocation)
                    {
                        ChildsFree[i] = false;
                    }
                    return Childs[i];
                }
            }
        }
        else
        {
            if (ChildsFree[index])
            {
                if (DisableLocation)
                {
                    ChildsFree[index] = false;
                }
                return Childs[index];
            }
            else
            {
                for (int i = 0; i < Childs.Count; i++)
                {
                    if (ChildsFree[i])
                    {
                        if (DisableLocation)
                        {
                            ChildsFree[i] = false;
                        }
                        return Childs[i];
                    }
                }
            }
        }
        
        return null;
    }
    /// <summary>
    /// Example: with five slots where slots 0 and 2 hold cards, ChildsFree becomes [false, true,
    /// false, true, true] and CardsInHand becomes 2.
    /// </summary>
    public void UpdateHandInfo()
    {
        int count = 0;
        for (int i = 0; i < Childs.Count; i++)
        {
            bool HoldsCard = false;
            for (int j = 0; j < Childs[i].childCount; j++)
            {
                if (Childs[i].GetChild(j).GetComponent<CardV2>() != null)
                {
                    HoldsCard = true;
                    // Markers are only touched once both players have finished setup and no fake
                    // setup is running.
                    if(GameHandlerV2.Instance.SetupPlayer1Complete && GameHandlerV2.Instance.SetupPlayer2Complete && !GameHandlerV2.Instance.doingFakeSetup && Childs.Count == IsSeenSign.Count)
                    {
                        if (Childs[i].GetChild(j).GetComponent<CardV2>().WasAttacked)
                        {
                            IsSeenSign[i].SetActive(true);
                        }
                        else
                        {
                            IsSeenSign[i].SetActive(false);
                        }
                    }
                    // Only the first card child of a slot is read.
                    break;
                }
                else
                {
                    // A non-card child found before the card hides the marker, but a later card
                    // child can show it again.
                    if (GameHandlerV2.Instance.SetupPlayer1Complete && GameHandlerV2.Instance.SetupPlayer2Complete && !GameHandlerV2.Instance.doingFakeSetup && Childs.Count == IsSeenSign.Count)
                    {
                        IsSeenSign[i].SetActive(false);
                    }
                }
            }
            if (HoldsCard)
            {
                ChildsFree[i] = false;
                count++;
            }
            else
            {
                ChildsFree[i] = true;
            }
        }
        CardsInHand = count;

    }
    private void Update()
    {
        UpdateHandInfo();
    }

    /// <summary>
    /// Turns every CardV2 child of every slot, not just the first one in each slot.
    /// </summary>
    public void SetAllCardsToFaceUp()
    {
        for (int i = 0; i < Childs.Count; i++)
        {
            for (int j = 0; j < Childs[i].childCount; j++)
            {
                if (Childs[i].GetChild(j).GetComponent<CardV2>() != null)
                {
                    Childs[i].GetChild(j).gameObject.GetComponent<CardV2>().SwitchFace(CardFace.FaceUp);
                }
            }
        }
    }
    public void SetAllCardsToFaceDown()
    {
        for (int i = 0; i < Childs.Count; i++)
        {
            if(Childs[i].childCount > 0)
            {
                for (int j = 0; j < Childs[i].childCount; j++)
                {
                    if (Childs[i].GetChild(j).GetComponent<CardV2>() != null)
                    {
                        Childs[i].GetChild(j).gameObject.GetComponent<CardV2>().SwitchFace(CardFace.FaceDown);
                    }
                }
            }
        }
    }
}
