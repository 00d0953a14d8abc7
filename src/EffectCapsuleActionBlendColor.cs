using UnityEngine;


// playTime 동안 renderer 의 블렌딩 색을 beginColor 에서 endColor 로 바꾼다. 끝난 뒤 되돌리지 않는다.
// transform 은 관련 오브젝트 (대상 캐릭터)
public class EffectCapsuleActionBlendColor : EffectCapsuleAction
{
	#region Members
	private Renderer m_renderer;
	private Color m_beginColor;
	private Color m_endColor;
	#endregion

	public void Initialize(float playTime, Transform transform, Renderer renderer, Color beginColor, Color endColor)
	{
		m_playTime = playTime;
		m_renderer = renderer;
		m_beginColor = beginColor;
		m_endColor = endColor;
		RelatedObject_Add(transform);
		RelatedObject_Add(renderer);
	}

	protected override void OnUpdate()
	{
		BlShaderTextureColorBlender.SetBlendingColor(m_renderer, m_beginColor + (m_endColor - m_beginColor) * Progress());
	}
}
