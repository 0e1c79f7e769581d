/*
 * Base for card effects; each subclass implements OnPlay for its card.
 */
using UnityEngine;

public abstract class CardEffectParent : MonoBehaviour
{
	public abstract void OnPlay();
}
