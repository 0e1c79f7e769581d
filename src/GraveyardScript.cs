/*
 * Collects discarded cards in a list that only grows, keeping duplicates, and reports how many it
 * holds.
 */
using System.Collections.Generic;
using UnityEngine;

public class GraveyardScript : MonoBehaviour
{
    List<CardObject> graveyard;

    public GraveyardScript()
    {
        graveyard = new List<CardObject>();
    }

    public void AddCard(CardObject card)
    {
        graveyard.Add(card);
    }

    public int GetGraveyardSize()
    {
        return graveyard.Count;
    }
}
