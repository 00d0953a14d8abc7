/*
 * When the animator enters this state, it deactivates the animator's own GameObject.
 */
using UnityEngine;


public class UIMineEffectAnimatorReadyState : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SetActive(false);
    }
}
