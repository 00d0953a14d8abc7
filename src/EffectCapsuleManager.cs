using System.Collections.Generic;

using UnityEngine;


// 이펙트 캡슐을 만들고 매 프레임 실행한다. (ScenePlayManager 가 붙인다)
// 게임 시간(BlMonoBehaviourObjectManager.deltaTime)으로 돌고, 업데이트가 멈춘 동안(팝업, stopUpdate)은 같이 멈춘다.
public class EffectCapsuleManager : MonoBehaviour
{
	#region Members
	public static EffectCapsuleManager CurrentActiveEffectCapsuleManager;

	[HideInInspector] public bool stopUpdate;

	private List<EffectCapsule> m_effectCapsuleList = new List<EffectCapsule>();
	#endregion

	#region Generate
	public EffectCapsule Generate()
	{
		return Generate(null);
	}

	public EffectCapsule Generate(EffectCapsule.SystemEventHandler systemEventHandler)
	{
		EffectCapsule effectCapsule = new EffectCapsule(systemEventHandler);
		m_effectCapsuleList.Add(effectCapsule);
		return effectCapsule;
	}
	#endregion

	// 실행 중인 캡슐을 알리지 않고 모두 버린다.
	public void Reset()
	{
		for (int index = 0; index < m_effectCapsuleList.Count; index++)
		{
			m_effectCapsuleList[index].Discard();
		}
		m_effectCapsuleList.Clear();
	}

	// 풀로 돌아가는 오브젝트: 그 오브젝트를 다루는 캡슐은 취소된다.
	public void WillBeDestroyed(Component target)
	{
		GameObject targetObject = target.gameObject;
		for (int index = 0; index < m_effectCapsuleList.Count; index++)
		{
			EffectCapsule effectCapsule = m_effectCapsuleList[index];
			if (effectCapsule.Running() && effectCapsule.RelatedTo(targetObject)) effectCapsule.Cancel(targetObject);
		}
	}

	private void Update()
	{
		if (stopUpdate) return;
		if (BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid() == false) return;

		float deltaTime = BlMonoBehaviourObjectManager.deltaTime;
		// 이벤트 처리 중에 만들어진 캡슐은 다음 프레임부터 돈다.
		int count = m_effectCapsuleList.Count;
		for (int index = 0; index < count && index < m_effectCapsuleList.Count; index++)
		{
			m_effectCapsuleList[index].Update(deltaTime);
		}
		m_effectCapsuleList.RemoveAll(effectCapsule => effectCapsule.Running() == false);
	}
}
