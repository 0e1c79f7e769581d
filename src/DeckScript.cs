/*
 * Serves a card list as a draw pile that draws from the front, shuffles, and reports its size.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class DeckScript : MonoBehaviour
{
    [SerializeField] List<CardObject> deck;

    /// <summary>
    /// Copies the asset's card references into a new list, so drawing never removes cards from the
    /// asset.
    /// </summary>
    public DeckScript(DeckListObject deckToCreate)
    {
        deck = new List<CardObject>();
        foreach (CardObject card in deckToCreate.Deck)
        {
            deck.Add(card);
        }
    }

    public CardObject DrawCard()
    {
        if (deck.Count > 0)
        {
            CardObject temp = deck[0];
            deck.RemoveAt(0);
            return temp;
        }
        else
        {
            Debug.Log("There are no more cards in the deck!");
            // An empty deck yields null, so callers must check before using the card.
            return null;
        }
    }
    
    
    public void ShuffleDeckList()
    {
        // Each card gets a Random.value key, and the list is rebuilt in key order.
        deck = deck.OrderBy(x => Random.value).ToList();
    }

    public int GetDeckSize()
    {
        return deck.Count;
    }
}
