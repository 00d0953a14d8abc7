/*
 * Moves a transform each frame to the target's x and y plus an offset, keeping its own z. Finished
 * is always true, so it follows only while other actions hold the group.
 */
using UnityEngine;


// 그룹이 실행되는 동안 transform 을 target 의 위치 + relativePosition 에 붙여 둔다. 그룹을 붙잡지 않는다.
public class EffectCapsuleActionAttachToTransform : EffectCapsuleAction
{
	#region Members
	private Transform m_transform;
	private Transform m_target;
	private Vector2 m_relativePosition;
	#endregion

	public void Initialize(Transform transform, Transform target, Vector2 relativePosition)
	{
		m_transform = transform;
		m_target = target;
		m_relativePosition = relativePosition;
		// Both are registered, so destroying either one cancels the capsule.
		RelatedObject_Add(transform);
		RelatedObject_Add(target);
	}

	public override bool Finished()
	{
		return true;
	}

	protected override void OnUpdate()
	{
		Vector3 targetPosition = m_target.position;
		m_transform.position = new Vector3(targetPosition.x + m_relativePosition.x, targetPosition.y + m_relativePosition.y, m_transform.position.z);
	}
}
