/*
 * Serializable holder for one player's cards, starting hand, positions, states and faces as
 * separate lists; the empty constructor leaves every list null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerCardTracking
{

    public List<GameObject> Cards;
    public List<GameObject> StartingHand;

    public List<Vector3> CardPosition;
    public List<CardState> CardState;

    public List<CardFace> CardFace;

    public PlayerCardTracking()
    {
    }
}
