/*
 * Pauses the animators and particle systems under one object and later restores exactly the ones
 * it stopped. Calls should alternate between pause and resume, since each call ignores a repeat.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 게임 오브젝트 하나 (자식 포함) 의 애니메이터와 파티클을 일시 정지하고 되살린다.
/// 정지할 때 움직이던 것만 기억해서 되살린다.
/// </summary>
public class BlGameObjectPauseProcessor
{
	#region Members
	private readonly GameObject m_target;
	private readonly List<Animator> m_pausedAnimatorList = new List<Animator>();
	private readonly List<ParticleSystem> m_pausedParticleSystemList = new List<ParticleSystem>();
	private bool m_paused = false;
	#endregion

	public BlGameObjectPauseProcessor(GameObject target)
	{
		m_target = target;
	}

	#region Functions
	public void OnUpdatePause()
	{
		// A repeated pause returns here, so the lists are filled only once per pause.
		if (m_paused || m_target == null) return;
		m_paused = true;

		Animator[] animatorArray = m_target.GetComponentsInChildren<Animator>();
		for (int i = 0; i < animatorArray.Length; ++i)
		{
			// Animators that are already disabled are skipped, so resume leaves them disabled.
			if (animatorArray[i].enabled == false) continue;
			animatorArray[i].enabled = false;
			m_pausedAnimatorList.Add(animatorArray[i]);
		}

		ParticleSystem[] particleSystemArray = m_target.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particleSystemArray.Length; ++i)
		{
			if (particleSystemArray[i].isPlaying == false) continue;
			// Passing false pauses only this system, because its children come up as their own
			// entries in the array.
			particleSystemArray[i].Pause(false);
			m_pausedParticleSystemList.Add(particleSystemArray[i]);
		}
	}

	public void OnUpdateResume()
	{
		if (!m_paused) return;
		m_paused = false;

		for (int i = 0; i < m_pausedAnimatorList.Count; ++i)
		{
			// Entries destroyed while paused compare equal to null and are skipped.
			if (m_pausedAnimatorList[i] != null) m_pausedAnimatorList[i].enabled = true;
		}
		m_pausedAnimatorList.Clear();

		for (int i = 0; i < m_pausedParticleSystemList.Count; ++i)
		{
			if (m_pausedParticleSystemList[i] != null) m_pausedParticleSystemList[i].Play(false);
		}
		m_pausedParticleSystemList.Clear();
	}
	#endregion
}
