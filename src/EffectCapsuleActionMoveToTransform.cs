using UnityEngine;


// transform 을 target 의 위치 + relativePosition 까지 speed 로 옮긴다.
// 걸리는 시간(CommandPlayTime)은 Initialize 때의 거리로 정해지고, 움직이는 target 을 따라가 그 시간에 도착한다.
public class EffectCapsuleActionMoveToTransform : EffectCapsuleAction
{
	#region Members
	private Transform m_transform;
	private Transform m_target;
	private Vector2 m_relativePosition;
	private Vector3 m_beginPosition;
	#endregion

	public void Initialize(float speed, Transform transform, Transform target, Vector2 relativePosition)
	{
		m_transform = transform;
		m_target = target;
		m_relativePosition = relativePosition;
		float distance = (Destination() - (Vector2)transform.position).magnitude;
		m_playTime = (speed > 0f) ? distance / speed : 0f;
		RelatedObject_Add(transform);
		RelatedObject_Add(target);
	}

	protected override void OnBegin()
	{
		m_beginPosition = m_transform.position;
	}

	protected override void OnUpdate()
	{
		Vector2 beginPosition = m_beginPosition;
		Vector2 position = beginPosition + (Destination() - beginPosition) * Progress();
		m_transform.position = new Vector3(position.x, position.y, m_beginPosition.z);
	}

	private Vector2 Destination()
	{
		return (Vector2)m_target.position + m_relativePosition;
	}
}
