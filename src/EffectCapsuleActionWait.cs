using UnityEngine;


// 주어진 시간 동안 그룹을 붙잡는다. 함께 준 오브젝트는 관련 오브젝트가 된다.
public class EffectCapsuleActionWait : EffectCapsuleAction
{
	public void Initialize(float playTime)
	{
		m_playTime = playTime;
	}

	public void Initialize(float playTime, GameObject relatedObject)
	{
		m_playTime = playTime;
		RelatedObject_Add(relatedObject);
	}

	protected override void OnUpdate()
	{
	}
}
