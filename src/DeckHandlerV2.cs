/*
 * Builds, shuffles and moves one player's deck of card objects. InstantiateDeck creates the cards
 * under DeckHolder and records each one in GameObjects and in the player's Collection lists.
 * ShuffleDeck reorders GameObjects in place, and the two Swap methods move every card between
 * DeckHolder and GamePosition. LateUpdate keeps DeckIsEmpty in step with GameObjects.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeckHandlerV2 : MonoBehaviour
{
    public PlayerV2 player;

    /// <summary>
    /// Number of full shuffle passes; a value of zero or less still gives one pass.
    /// </summary>
    public int AmountOfReShuffle;

    public GameObject DeckHolder;
    public List<GameObject> Prefabs;
    public List<GameObject> GameObjects;

    public bool DeckIsEmpty = false;

    public GameObject GamePosition;

    /// <summary>
    /// Each pass swaps every index r with an index drawn from RNGenerator.Next(0, Count). For
    /// example, 40 cards with AmountOfReShuffle 3 gives 120 swaps.
    /// </summary>
    public void ShuffleDeck()
    {
        if(AmountOfReShuffle > 0)
        {
            Debug.Log("Amount of Reshuffle: " + AmountOfReShuffle);
            for (int i = 0; i < AmountOfReShuffle; i++)
            {
                for (int r = 0; r < GameObjects.Count; r++)
                {
                    int RNG = RNGenerator.Next(0, GameObjects.Count);
                    GameObject tmp = GameObjects[r];
                    GameObjects[r] = GameObjects[RNG];
                    GameObjects[RNG] = tmp;
                }
            }
        }
        else
        {
            for (int r = 0; r < GameObjects.Count; r++)
            {
                int RNG = RNGenerator.Next(0, GameObjects.Count);
                GameObject tmp = GameObjects[r];
                GameObjects[r] = GameObjects[RNG];
                GameObjects[RNG] = tmp;
            }
        }
        
        
    }

    public void InstantiateDeck()
    {
        for (int i = 0; i < Prefabs.Count; i++)
        {
            GameObject gameO = Instantiate(Prefabs[i]);
            gameO.GetComponent<CardV2>().SetParent(DeckHolder.transform);
            gameO.GetComponent<CardV2>().ResetTransform();
            gameO.transform.localScale = new Vector3(1, 1, 1);
            GameObjects.Add(gameO);
            // The four Collection lists are appended together, so one index describes one card as
            // long as the lists start with equal lengths. The stored position is taken after the
            // card is parented and reset.
            player.Collection.Cards.Add(gameO);
            player.Collection.CardFace.Add(gameO.GetComponent<CardV2>().CurrentFace);
            player.Collection.CardPosition.Add(gameO.transform.position);
            player.Collection.CardState.Add(gameO.GetComponent<CardV2>().cardState);
        }
    }

    /// <summary>
    /// Calling SetAsFirstSibling in list order reverses the hierarchy order, so cards A, B, C end
    /// up as children C, B, A.
    /// </summary>
    public void SwapLocationsToGameLocations()
    {
        for (int i = 0; i < GameObjects.Count; i++)
        {
            GameObjects[i].GetComponent<CardV2>().SetParent(GamePosition.transform);
            GameObjects[i].GetComponent<CardV2>().ResetTransform();
            GameObjects[i].transform.SetAsFirstSibling();
        }
    }

    public void SwapLocationsToSetup()
    {
        for (int i = 0; i < GameObjects.Count; i++)
        {
            GameObjects[i].GetComponent<CardV2>().SetParent(DeckHolder.transform);
            GameObjects[i].GetComponent<CardV2>().ResetTransform();
            // Returning a card to setup also turns it face down.
            GameObjects[i].GetComponent<CardV2>().SwitchFace(CardFace.FaceDown);
            GameObjects[i].transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// Only GameObjects and the card's state change here; the player's Collection lists are not
    /// updated.
    /// </summary>
    public void AddCardToDeck(GameObject card)
    {
        card.GetComponent<CardV2>().SetState(CardState.InDeck);
        GameObjects.Add(card);
    }

    /// <summary>
    /// DeckIsEmpty is refreshed once per frame, so it can lag behind a change made earlier in the
    /// same frame.
    /// </summary>
    void LateUpdate()
    {
        if(GameObjects.Count == 0)
        {
            DeckIsEmpty = true;
        }
        else
        {
            DeckIsEmpty = false;
        }
    }
}
