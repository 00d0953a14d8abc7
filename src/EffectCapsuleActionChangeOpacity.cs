/*
 * Fades every sprite under a transform by linearly interpolating alpha over the play time, leaving
 * colour channels untouched.
 */
using UnityEngine;


// playTime 동안 transform 아래 스프라이트들의 불투명도를 beginOpacity 에서 endOpacity 로 바꾼다.
public class EffectCapsuleActionChangeOpacity : EffectCapsuleAction
{
	#region Members
	private Transform m_transform;
	private float m_beginOpacity;
	private float m_endOpacity;
	#endregion

	public void Initialize(float playTime, Transform transform, float beginOpacity, float endOpacity)
	{
		m_playTime = playTime;
		m_transform = transform;
		m_beginOpacity = beginOpacity;
		m_endOpacity = endOpacity;
		RelatedObject_Add(transform);
	}

	protected override void OnUpdate()
	{
		float opacity = m_beginOpacity + (m_endOpacity - m_beginOpacity) * Progress();
		// Renderers are fetched every frame, so sprites added mid-fade are included; inactive
		// children are skipped by this overload.
		SpriteRenderer[] spriteRendererArray = m_transform.GetComponentsInChildren<SpriteRenderer>();
		for (int index = 0; index < spriteRendererArray.Length; index++)
		{
			// Only alpha changes; with zero play time Progress is 1, so the end opacity applies at
			// once.
			Color color = spriteRendererArray[index].color;
			color.a = opacity;
			spriteRendererArray[index].color = color;
		}
	}
}
