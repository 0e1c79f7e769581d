/*
 * Tracks card game objects in a hand, with a settable maximum that defaults to five. Adding does
 * not check that maximum.
 */
using System.Collections.Generic;
using UnityEngine;

public class HandScript : MonoBehaviour
{
    List<GameObject> hand;
    
    public int MaxHandSize { get; set; }
    
    public HandScript()
    {
        hand = new List<GameObject>();
        MaxHandSize = 5;
    }
    
    public void AddCard(GameObject card)
    {
        hand.Add(card);
    }

    public int getMaxHandSize()
    {
        return MaxHandSize;
    }
    
    public int GetCurrentHandSize()
    {
        return hand.Count;
    }

    public void RemoveCard(GameObject card)
    {
        // Removes only the first matching reference; a card not in the hand is ignored.
        hand.Remove(card);
    }
}
