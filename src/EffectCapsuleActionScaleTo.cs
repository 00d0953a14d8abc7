/*
 * Linearly scales a transform's x and y from a start size to an end size over the play time,
 * keeping its current z scale.
 */
using UnityEngine;


// playTime 동안 transform 의 크기를 beginScale 에서 endScale 로 바꾼다.
public class EffectCapsuleActionScaleTo : EffectCapsuleAction
{
	#region Members
	private Transform m_transform;
	private Vector2 m_beginScale;
	private Vector2 m_endScale;
	#endregion

	public void Initialize(float playTime, Transform transform, Vector2 beginScale, Vector2 endScale)
	{
		m_playTime = playTime;
		m_transform = transform;
		m_beginScale = beginScale;
		m_endScale = endScale;
		RelatedObject_Add(transform);
	}

	protected override void OnUpdate()
	{
		// e.g. begin (1,1), end (2,3) at progress 0.5 gives (1.5,2).
		Vector2 scale = m_beginScale + (m_endScale - m_beginScale) * Progress();
		m_transform.localScale = new Vector3(scale.x, scale.y, m_transform.localScale.z);
	}
}
