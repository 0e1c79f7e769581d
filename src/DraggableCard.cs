using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A card in the player's hand: dragging it out of the hand zone shows where it can go, and dropping
/// it plays it through PlayerCardUsageSystem, the player's twin of AIUseableCard.
/// </summary>
public class DraggableCard : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public CardObject cardObject;
	private PlayerCardUsageSystem playerCardSystem;
	private DebugCanvasScript dcs;
	private Transform handToReturnTo;
	private int placeInHand;

	// Set by the card's effect once it has been paid and played.
	public bool cardWasUsed = false;

	void Start()
	{
		dcs = FindObjectOfType<GameManager>().GetComponent<DebugCanvasScript>();
		// The card's parent is the player's hand zone, which carries the PlayerCardUsageSystem.
		playerCardSystem = transform.parent.GetComponent<PlayerCardUsageSystem>();
		cardObject = GetComponent<CardDisplay>().card;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		playerCardSystem.selectedCard = gameObject;
		CardSystemScript.instance.isDraggingCard = true;

		// The card leaves the hand while it is dragged and comes back to the same place if unused.
		handToReturnTo = transform.parent;
		placeInHand = transform.GetSiblingIndex();
		transform.SetParent(handToReturnTo.parent);

		if (cardObject.cardType == CardType.unit)
		{
			GameManager.instance.CheckTilesAndHighlight();
		}
		else if (cardObject.cardName.Equals("Spartan Class"))
		{
			GameManager.instance.CheckTilesAndHighlightForSpartanClass();
		}
		else if (cardObject.cardTarget == CardTarget.playerUnits)
		{
			GameManager.instance.CheckTilesAndHighlightForSpellCardTargetPlayerUnits();
		}
		else if (cardObject.cardTarget == CardTarget.enemyUnits)
		{
			GameManager.instance.CheckTilesAndHighlightForSpellCardTargetEnemyUnits();
		}
		else if (cardObject.cardTarget == CardTarget.enemyAndPlayerUnits)
		{
			GameManager.instance.CheckTilesAndHighlightForSpellCardTargetEnemyAndPlayerUnits();
		}
		else
		{
			GameManager.instance.HightlightAllTilesForGlobalSpells();
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		transform.position = eventData.position;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		CardSystemScript.instance.isDraggingCard = false;

		if (cardObject.manaCost > GameManager.instance.playerMana)
		{
			GameManager.instance.StartCoroutine(GameManager.instance.TurnNoMoreManaPanel());
		}
		else
		{
			playerCardSystem.PlayCard();
		}

		if (cardWasUsed)
		{
			CardSystemScript.instance.hand.RemoveCard(gameObject);
			CardSystemScript.instance.grave.AddCard(cardObject);
			dcs.UpdateGraveyardCount(CardSystemScript.instance.grave.GetGraveyardSize());
			Destroy(gameObject);
		}
		else
		{
			transform.SetParent(handToReturnTo);
			transform.SetSiblingIndex(placeInHand);
		}

		Tile.ResetTilesWhereToSpawn();
		Tile.ResetTilesWithUnits();
	}
}
