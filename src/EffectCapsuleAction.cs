using System.Collections.Generic;

using UnityEngine;


// EffectCapsule 커맨드에 붙는 액션의 베이스
// 자기 그룹이 실행되는 동안 매 프레임 Update 되고, Finished 가 되면 그룹을 더 붙잡지 않는다.
// Initialize 에서 다루는 오브젝트를 관련 오브젝트로 등록한다. (파괴되면 캡슐이 취소된다)
public abstract class EffectCapsuleAction
{
	#region Members
	protected EffectCapsule m_effectCapsule;
	protected float m_playTime = 0f;
	protected float m_runTime = 0f;
	private bool m_begun = false;
	private List<GameObject> m_relatedObjectList = new List<GameObject>();
	#endregion

	public float CommandPlayTime()
	{
		return m_playTime;
	}

	public void Attach(EffectCapsule effectCapsule)
	{
		m_effectCapsule = effectCapsule;
	}

	public List<GameObject> RelatedObjectList()
	{
		return m_relatedObjectList;
	}

	public void Update(float deltaTime)
	{
		if (m_begun == false)
		{
			m_begun = true;
			OnBegin();
		}
		m_runTime += deltaTime;
		OnUpdate();
	}

	// 프레임 시간을 더해 가며 생기는 오차는 무시한다.
	public virtual bool Finished()
	{
		return m_runTime >= m_playTime - 0.0001f;
	}

	protected virtual void OnBegin()
	{
	}

	protected abstract void OnUpdate();

	// 0 ~ 1
	protected float Progress()
	{
		if (m_playTime <= 0f) return 1f;
		return Mathf.Clamp01(m_runTime / m_playTime);
	}

	protected void RelatedObject_Add(Component component)
	{
		if (component != null) RelatedObject_Add(component.gameObject);
	}

	protected void RelatedObject_Add(GameObject relatedObject)
	{
		if (relatedObject != null && m_relatedObjectList.Contains(relatedObject) == false) m_relatedObjectList.Add(relatedObject);
	}
}
