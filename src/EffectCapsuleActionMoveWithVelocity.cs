/*
 * Moves a transform along a line that starts at an offset from a target and drifts at a fixed
 * velocity, recomputed from the target's current position each frame.
 */
using UnityEngine;


// playTime 동안 transform 을 target 의 위치 + relativePosition 에서 velocity 로 흘러가게 한다. (target 을 따라간다)
public class EffectCapsuleActionMoveWithVelocity : EffectCapsuleAction
{
	#region Members
	private Transform m_transform;
	private Vector2 m_velocity;
	private Transform m_target;
	private Vector2 m_relativePosition;
	#endregion

	public void Initialize(float playTime, Transform transform, Vector2 velocity, Transform target, Vector2 relativePosition)
	{
		m_playTime = playTime;
		m_transform = transform;
		m_velocity = velocity;
		m_target = target;
		m_relativePosition = relativePosition;
		RelatedObject_Add(transform);
		RelatedObject_Add(target);
	}

	protected override void OnUpdate()
	{
		// Offset grows as velocity times elapsed time, capped at play time by Progress; e.g.
		// velocity (2,0), play time 1.5, at 0.75 s gives (1.5,0).
		Vector2 position = (Vector2)m_target.position + m_relativePosition + m_velocity * (m_playTime * Progress());
		// z comes from the moved transform, not the target.
		m_transform.position = new Vector3(position.x, position.y, m_transform.position.z);
	}
}
