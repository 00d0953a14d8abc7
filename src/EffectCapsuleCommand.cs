/*
 * Pairs a group number with one action; AttachActionData creates the action, attaches it to the
 * owning capsule and stores it, replacing any earlier one, so Action returns null until it is
 * called.
 */
using UnityEngine;


// EffectCapsule 의 커맨드 하나: 실행 그룹 번호와 거기에 붙인 액션
public class EffectCapsuleCommand
{
	#region Members
	private EffectCapsule m_effectCapsule;
	private int m_groupIdentifier;
	private EffectCapsuleAction m_action;
	#endregion

	public EffectCapsuleCommand(EffectCapsule effectCapsule, int groupIdentifier)
	{
		m_effectCapsule = effectCapsule;
		m_groupIdentifier = groupIdentifier;
	}

	public T AttachActionData<T>() where T : EffectCapsuleAction, new()
	{
		T action = new T();
		action.Attach(m_effectCapsule);
		m_action = action;
		return action;
	}

	public int GroupIdentifier()
	{
		return m_groupIdentifier;
	}

	public EffectCapsuleAction Action()
	{
		return m_action;
	}
}
