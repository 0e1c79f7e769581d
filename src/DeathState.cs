/*
 * Marks the animator's Unit as dead when entering the attached state.
 */
using UnityEngine;

public class DeathState : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<Unit>().isDead = true;
    }

}
