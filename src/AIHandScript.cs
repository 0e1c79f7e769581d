/*
 * Tracks the AI's hand as game objects, with a maximum of five set at construction, and mirrors
 * every add and remove into the hand list held by the AICardSystemScript singleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIHandScript : MonoBehaviour
{
	public List<GameObject> aiHand;

	public int aiMaxHandSize { get; set; }

	public AIHandScript()
	{
		aiHand = new List<GameObject>();
		aiMaxHandSize = 5;
	}

	public void GetAIHandCards()
	{
		AICardSystemScript.instance.aiHandList.Clear();
		AICardSystemScript.instance.aiHandList = aiHand;
	}

	public void AIAddCard(GameObject card)
	{ 
		aiHand.Add(card);
		AICardSystemScript.instance.aiHandList.Add(card);
	}

	public int GetAIMaxHandSize() { return aiMaxHandSize;  }

	public int GetAICurrentHandSize() { return aiHand.Count; }

	public void AIRemoveCard(GameObject card)
	{
		aiHand.Remove(card);
		AICardSystemScript.instance.aiHandList.Remove(card);
	}

}
