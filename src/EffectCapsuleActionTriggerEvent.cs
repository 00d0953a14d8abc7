/*
 * Fires one event to a receiver handler on the first update, passing the capsule, an identifier
 * and data. It counts as finished only after firing, whatever the play time.
 */
using UnityEngine;


// 그룹이 시작될 때 받는 쪽(user)에 이벤트를 한 번 보낸다.
public class EffectCapsuleActionTriggerEvent : EffectCapsuleAction
{
	#region Members
	private EffectCapsuleUser m_user;
	private EffectCapsuleEventData m_eventData;
	private bool m_triggered = false;
	#endregion

	public void Initialize(MonoBehaviour user, EffectCapsuleEventData.EventHandler receiverEventHandler, int eventIdentifier, params object[] dataArray)
	{
		m_user.user = user;
		m_user.receiverEventHandler = receiverEventHandler;
		m_eventData = new EffectCapsuleEventData(eventIdentifier, dataArray);
		RelatedObject_Add(user);
	}

	/// <summary>
	/// Replaces the time check, since play time is never set here.
	/// </summary>
	public override bool Finished()
	{
		return m_triggered;
	}

	protected override void OnUpdate()
	{
		// Guards against repeat calls while the group keeps updating.
		if (m_triggered) return;
		m_triggered = true;
		// A null handler still leaves the action marked as triggered, so it finishes without
		// calling anything.
		if (m_user.receiverEventHandler != null) m_user.receiverEventHandler(m_effectCapsule, m_eventData.eventIdentifier, m_eventData.dataArray);
	}
}
