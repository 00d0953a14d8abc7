/*
 * Runs timed effect actions in numbered groups, advanced by calls to Update with the elapsed frame
 * time. Each Update first looks through every action's related objects and cancels if one compares
 * equal to null; otherwise it updates the lowest unfinished group and, once all its actions report
 * finished, starts the next group in the same call. Once the state leaves Running, Update does
 * nothing more; Cancel notifies the system event handler, Discard does not.
 */
using System.Collections.Generic;
using System;

using UnityEngine;


//
public interface EffectCapsuleActionWatchParticleSystemPlayStateEventHandler
{
	void EffectCapsuleActionWatchParticleSystemPlayStateEventHandler_StateChanged(EffectCapsule sender, GameObject rootGameObjectOfParticleSystem, ParticleSystem target);
}


public struct EffectCapsuleUser
{
	public MonoBehaviour user;
	public EffectCapsuleEventData.EventHandler receiverEventHandler;
}

// 시간이 걸리는 이펙트 액션들의 커맨드 리스트
// 커맨드는 그룹 번호 순서대로 실행된다. 같은 그룹의 커맨드는 함께 실행되고, 그룹의 모든 커맨드가 끝나면 다음 그룹이 시작된다.
// 커맨드가 다루는 오브젝트 중 하나라도 파괴되면 남은 커맨드는 취소되고 SystemEventHandler 로 알린다.
public class EffectCapsule
{
	public enum SystemEvent
	{
		OnCommandCanceledBecauseOneOfRelatedObjectDestroyed,
	}

	/// <summary>
	/// Cancel passes the destroyed object as the single entry of valueArray.
	/// </summary>
	public delegate void SystemEventHandler(EffectCapsule sender, SystemEvent eventType, params object[] valueArray);

	private enum State
	{
		Running,
		Finished,
		Canceled,
	}

	#region Members
	private SystemEventHandler m_systemEventHandler;
	private object[] m_userData = new object[0];
	private List<EffectCapsuleCommand> m_commandList = new List<EffectCapsuleCommand>();
	private State m_state = State.Running;
	/// <summary>
	/// Without this flag the default 0 in m_lastFinishedGroupIdentifier would make NextGroup skip
	/// groups numbered 0 or below before any group has finished.
	/// </summary>
	private bool m_groupFinished = false;
	private int m_lastFinishedGroupIdentifier;
	#endregion

	public EffectCapsule(SystemEventHandler systemEventHandler)
	{
		m_systemEventHandler = systemEventHandler;
	}

	#region Command
	/// <summary>
	/// Group order, not call order, decides when the command runs; one added with a number at or
	/// below the last finished group never runs.
	/// </summary>
	public EffectCapsuleCommand CommandAdd(int commandGroupIdentifier)
	{
		EffectCapsuleCommand command = new EffectCapsuleCommand(this, commandGroupIdentifier);
		m_commandList.Add(command);
		return command;
	}

	public T CommandGenerator_Add<T>(int commandGroupIdentifier) where T : EffectCapsuleAction, new()
	{
		return CommandAdd(commandGroupIdentifier).AttachActionData<T>();
	}

	// 커맨드들이 다루는 오브젝트 중 살아 있고 태그가 같은 것 (중복 없이)
	public List<GameObject> CommandRelatedObjectListWithTag(string tag)
	{
		List<GameObject> resultList = new List<GameObject>();
		for (int commandIndex = 0; commandIndex < m_commandList.Count; commandIndex++)
		{
			EffectCapsuleAction action = m_commandList[commandIndex].Action();
			if (action == null) continue;
			List<GameObject> relatedObjectList = action.RelatedObjectList();
			for (int objectIndex = 0; objectIndex < relatedObjectList.Count; objectIndex++)
			{
				GameObject relatedObject = relatedObjectList[objectIndex];
				if (relatedObject == null || relatedObject.tag != tag || resultList.Contains(relatedObject)) continue;
				resultList.Add(relatedObject);
			}
		}
		return resultList;
	}
	#endregion

	#region User Data
	public object[] UserData()
	{
		return m_userData;
	}

	/// <summary>
	/// Calling UserData() with no arguments resolves to the getter, so clearing the data needs an
	/// explicit empty array.
	/// </summary>
	public void UserData(params object[] userData)
	{
		m_userData = userData;
	}
	#endregion

	#region Run (EffectCapsuleManager)
	public bool Running()
	{
		return m_state == State.Running;
	}

	public bool RelatedTo(GameObject target)
	{
		for (int commandIndex = 0; commandIndex < m_commandList.Count; commandIndex++)
		{
			EffectCapsuleAction action = m_commandList[commandIndex].Action();
			if (action != null && action.RelatedObjectList().Contains(target)) return true;
		}
		return false;
	}

	// 관련 오브젝트가 파괴되었거나 파괴될 예정이라 남은 커맨드를 취소한다.
	public void Cancel(GameObject destroyedObject)
	{
		// This guard makes the handler fire at most once and never after the capsule has finished
		// or been discarded.
		if (m_state != State.Running) return;
		m_state = State.Canceled;
		if (m_systemEventHandler != null)
		{
			m_systemEventHandler(this, SystemEvent.OnCommandCanceledBecauseOneOfRelatedObjectDestroyed, destroyedObject);
		}
	}

	// 알리지 않고 멈춘다. (EffectCapsuleManager.Reset)
	public void Discard()
	{
		m_state = State.Canceled;
	}

	public void Update(float deltaTime)
	{
		if (m_state != State.Running) return;

		GameObject destroyedObject;
		if (RelatedObjectDestroyed(out destroyedObject))
		{
			Cancel(destroyedObject);
			return;
		}

		int groupIdentifier;
		while (NextGroup(out groupIdentifier))
		{
			bool groupFinished = true;
			for (int commandIndex = 0; commandIndex < m_commandList.Count; commandIndex++)
			{
				EffectCapsuleCommand command = m_commandList[commandIndex];
				EffectCapsuleAction action = command.Action();
				// A group whose commands all lack an action counts as finished at once.
				if (command.GroupIdentifier() != groupIdentifier || action == null) continue;

				// Actions that already report finished still get Update while the rest of their
				// group runs.
				action.Update(deltaTime);
				// 이벤트 처리 중에 취소될 수 있다.
				if (m_state != State.Running) return;
				if (action.Finished() == false) groupFinished = false;
			}
			// Returns only after every action of the group has been updated, so the next group
			// waits for the slowest action.
			if (groupFinished == false) return;

			// 다음 그룹은 같은 프레임에 경과 시간 0 으로 시작한다.
			m_groupFinished = true;
			m_lastFinishedGroupIdentifier = groupIdentifier;
			deltaTime = 0f;
		}
		// Reached when no group above the last finished one remains, and on the first Update for
		// an empty command list.
		m_state = State.Finished;
	}

	/// <summary>
	/// Picks the smallest group number above the last finished one; with groups 2, 0, 2, 5 it
	/// yields 0, then 2 after 0 finishes, then 5, then none.
	/// </summary>
	private bool NextGroup(out int groupIdentifier)
	{
		bool found = false;
		groupIdentifier = 0;
		for (int commandIndex = 0; commandIndex < m_commandList.Count; commandIndex++)
		{
			int commandGroupIdentifier = m_commandList[commandIndex].GroupIdentifier();
			if (m_groupFinished && commandGroupIdentifier <= m_lastFinishedGroupIdentifier) continue;
			if (found && commandGroupIdentifier >= groupIdentifier) continue;
			groupIdentifier = commandGroupIdentifier;
			found = true;
		}
		return found;
	}

	private bool RelatedObjectDestroyed(out GameObject destroyedObject)
	{
		for (int commandIndex = 0; commandIndex < m_commandList.Count; commandIndex++)
		{
			EffectCapsuleAction action = m_commandList[commandIndex].Action();
			if (action == null) continue;
			List<GameObject> relatedObjectList = action.RelatedObjectList();
			for (int objectIndex = 0; objectIndex < relatedObjectList.Count; objectIndex++)
			{
				// 파괴된 오브젝트는 null 과 같다.
				if (relatedObjectList[objectIndex] == null)
				{
					destroyedObject = relatedObjectList[objectIndex];
					return true;
				}
			}
		}
		destroyedObject = null;
		return false;
	}
	#endregion
}
