/*
 * Exposes tunable animation timing values through a static instance assigned in Awake, so other
 * scripts can read delays for attack events, post-attack moves and death handling.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnimationManager : MonoBehaviour
{
    public static AnimationManager instance;

    [Header ("Add Animation Event Times")]
    public float addTimeAttackEventAI;
    public float addTimeAttackEventPlayer;

    [Header("AI Move After Attacking Time")]
    public float timeToWaitUntilMovingAfterAttack;

	[Header("Trigger Death Then Deal Damage To Building Time")]
	public float waitTimeForAIAfterDying;
	public float waitTimeForPlayerAfterDying;

	void Awake()
    {
        instance = this;
    }
}
