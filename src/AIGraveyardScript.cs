/*
 * Collects discarded AI cards in a list that only grows; its count is the graveyard size.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIGraveyardScript : MonoBehaviour
{
	private List<CardObject> aiGraveyard;

	public AIGraveyardScript()
	{
		aiGraveyard = new List<CardObject>();
	}

	public void AIAddCard(CardObject card){ aiGraveyard.Add(card); }

	public int GetAIGraveyardSize() { return aiGraveyard.Count; }

}
