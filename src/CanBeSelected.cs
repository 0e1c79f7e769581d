/*
 * Re-enables unit selection in the GameManager whenever the animator leaves the attached state.
 */
using UnityEngine;

public class CanBeSelected : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameManager.instance.canUnitsBeSelected = true;
		Debug.Log(GameManager.instance.canUnitsBeSelected);
    }
}
