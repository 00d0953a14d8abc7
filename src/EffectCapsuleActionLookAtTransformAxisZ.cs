using System;

using UnityEngine;


// playTime 동안 transform 을 Z 축으로 돌려 target 의 위치 + relativePosition 을 보게 한다.
// angleOffset 은 그림이 향하는 방향 보정값 (위를 보는 그림이면 -90)
// followTarget 이면 매 프레임 target 의 현재 위치로 다시 겨누고, 아니면 시작할 때의 방향으로 돈다.
public class EffectCapsuleActionLookAtTransformAxisZ : EffectCapsuleAction
{
	#region Members
	private Transform m_transform;
	private Transform m_target;
	private Vector2 m_relativePosition;
	private float m_angleOffset;
	private bool m_followTarget;
	private float m_beginAngle;
	private float m_endAngle;
	private bool m_turned;
	#endregion

	public void Initialize(float playTime, Transform transform, Transform target, float angleOffset, bool followTarget)
	{
		Initialize(playTime, transform, target, Vector2.zero, angleOffset, followTarget);
	}

	public void Initialize(float playTime, Transform transform, Transform target, Vector2 relativePosition, float angleOffset, bool followTarget)
	{
		m_playTime = playTime;
		m_transform = transform;
		m_target = target;
		m_relativePosition = relativePosition;
		m_angleOffset = angleOffset;
		m_followTarget = followTarget;
		RelatedObject_Add(transform);
		RelatedObject_Add(target);
	}

	protected override void OnBegin()
	{
		m_beginAngle = m_transform.rotation.eulerAngles.z;
		m_endAngle = TargetAngle();
	}

	protected override void OnUpdate()
	{
		// 시간이 다 되면 (그룹이 아직 돌아도) 방향을 그대로 둔다. 목표에 닿은 총알은 겨눌 방향이 없다.
		if (m_turned) return;
		if (m_followTarget) m_endAngle = TargetAngle();
		float angle = m_beginAngle + Mathf.DeltaAngle(m_beginAngle, m_endAngle) * Progress();
		m_transform.rotation = Quaternion.Euler(0f, 0f, angle);
		m_turned = Progress() >= 1f;
	}

	private float TargetAngle()
	{
		Vector2 direction = (Vector2)m_target.position + m_relativePosition - (Vector2)m_transform.position;
		return (float)Math.Atan2(direction.y, direction.x) / Mathf.Deg2Rad + m_angleOffset;
	}
}
