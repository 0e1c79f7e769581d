/*
 * Base for enemy card effects, each run through OnPlay when played.
 */
using UnityEngine;

public abstract class AICardEffectParent : MonoBehaviour
{
    public abstract void OnPlay();

}
