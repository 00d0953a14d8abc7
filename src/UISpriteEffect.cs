using UnityEngine;

/// <summary>
/// 한번만 재생하는 이미지 이펙트를 위한 애니메이터
/// 장착하면 본 기능 수행 후 되기때문에 장착할 필요없음
/// 애니메이터에서 사용하는 변수 : bPlay
/// 한번 실행 후 bPlay를 false바꾸고 게임오브젝트 끔.
/// </summary>
public class UISpriteEffect : StateMachineBehaviour
{
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("bPlay", false);
		animator.gameObject.SetActive(false);
	}
}
