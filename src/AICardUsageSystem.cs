/*
 * Holds the enemy's chosen hand card and runs its effect. aiSelectedCard must be set before
 * PlayCard is called.
 */
using UnityEngine;

public class AICardUsageSystem : MonoBehaviour
{
    [SerializeField]
    public GameObject aiSelectedCard;

    public CardObject aiSelectedCardObject;

    public void PlayCard()
    {
        aiSelectedCardObject = aiSelectedCard.GetComponent<CardDisplay>().card;
        // Calls OnPlay on the AICardEffectParent component of the card's cardEffect object.
        aiSelectedCard.GetComponent<CardDisplay>().card.cardEffect.GetComponent<AICardEffectParent>().OnPlay();
    }
}
