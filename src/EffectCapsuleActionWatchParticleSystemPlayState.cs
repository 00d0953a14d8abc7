/*
 * Polls its target particle system on each update; once it is null or no longer playing, it sets
 * m_stateChanged, which Finished returns, and calls the handler with the capsule, root object and
 * target.
 */
using UnityEngine;


// 파티클이 재생을 멈추면 eventHandler 에 알리고 끝난다. (다 쓴 파티클 오브젝트를 풀로 돌려보내는 데 쓴다)
public class EffectCapsuleActionWatchParticleSystemPlayState : EffectCapsuleAction
{
	#region Members
	private GameObject m_rootGameObjectOfParticleSystem;
	private EffectCapsuleActionWatchParticleSystemPlayStateEventHandler m_eventHandler;
	private ParticleSystem m_target;
	private bool m_stateChanged = false;
	#endregion

	public void Initialize(GameObject rootGameObjectOfParticleSystem, EffectCapsuleActionWatchParticleSystemPlayStateEventHandler eventHandler, ParticleSystem target)
	{
		m_rootGameObjectOfParticleSystem = rootGameObjectOfParticleSystem;
		m_eventHandler = eventHandler;
		m_target = target;
		RelatedObject_Add(rootGameObjectOfParticleSystem);
	}

	public override bool Finished()
	{
		return m_stateChanged;
	}

	protected override void OnUpdate()
	{
		if (m_stateChanged) return;
		// A destroyed or missing particle system counts as stopped, so the handler still gets its
		// call.
		if (m_target != null && m_target.isPlaying) return;
		m_stateChanged = true;
		m_eventHandler.EffectCapsuleActionWatchParticleSystemPlayStateEventHandler_StateChanged(m_effectCapsule, m_rootGameObjectOfParticleSystem, m_target);
	}
}
