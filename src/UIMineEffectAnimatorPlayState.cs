/*
 * When the animator leaves this state, it sets the bPlay bool parameter to false.
 */
using UnityEngine;

public class UIMineEffectAnimatorPlayState : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("bPlay", false);
    }
}
