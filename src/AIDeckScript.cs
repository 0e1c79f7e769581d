/*
 * Keeps the AI's cards as a list copied from a deck list; draws take index 0, and shuffling
 * reorders by random keys.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class AIDeckScript : MonoBehaviour
{
	[SerializeField]
	private List<CardObject> aiDeck;

	public AIDeckScript(DeckListObject deckToCreate)
	{
		aiDeck = new List<CardObject>();

		foreach (CardObject card in deckToCreate.Deck)
		{
			aiDeck.Add(card);
		}
	}

	public CardObject AIDrawCard()
	{
		if (aiDeck.Count > 0)
		{
			// Front of the list is the top; an empty deck logs and yields null instead.
			CardObject returnCardObject = aiDeck[0];
			aiDeck.RemoveAt(0);
			return returnCardObject;
		}
		
		Debug.Log("There are no more cards in the AI deck!");

		return null;

	}

    public List<CardObject> GetAIDeckList() { return aiDeck; }

	public void ShuffleAIDeckList() { aiDeck = aiDeck.OrderBy(x => Random.value).ToList(); }

	public int GetAIDeckSize() { return aiDeck.Count; }
}
