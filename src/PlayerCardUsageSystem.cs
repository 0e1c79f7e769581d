/*
 * Plays the selected card only after a drag has left the hand zone, recording its card data and
 * calling its effect's OnPlay.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerCardUsageSystem : MonoBehaviour
{
    [SerializeField] PlayerHandZone playerHand;

    public GameObject selectedCard;
    public CardObject selectedCardObject;

    public bool cardHasLeftPlayerHandZone;

    public void PlayCard()
    {
        if (cardHasLeftPlayerHandZone)
        {
            selectedCardObject = selectedCard.GetComponent<CardDisplay>().card;
            // The effect is reached through the card's cardEffect object, which must carry a
            // CardEffectParent component.
            selectedCard.GetComponent<CardDisplay>().card.cardEffect.GetComponent<CardEffectParent>().OnPlay();
        }
    }
}
