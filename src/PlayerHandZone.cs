/*
 * Sets PlayerCardUsageSystem's flag as the pointer crosses the hand zone: entering clears it,
 * dragging out sets it, so PlayCard acts only outside the hand.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerHandZone : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] PlayerCardUsageSystem playerCardSystem;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces the serialized reference with the component on this same object.
        playerCardSystem = GetComponent<PlayerCardUsageSystem>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        playerCardSystem.cardHasLeftPlayerHandZone = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving without a drag leaves the flag unchanged.
        if (eventData.pointerDrag != null)
        {
            playerCardSystem.cardHasLeftPlayerHandZone = true;
        }
    }
}
