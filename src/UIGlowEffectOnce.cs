/*
 * Fades the effect image in and out once over the animation time.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGlowEffectOnce : UIEffectAnimation {
	protected override void OnUpdateAnimation() {
		float _percent = m_animationTimer / m_animationLatency;
		Color _color = m_effectImage.color;
		// sin(pi·t) gives alpha 0 at the start, 1 at the halfway point, and 0 again at the end.
		// OnEndAnimation forces exactly 0 because the last frame is skipped.
		_color.a = Mathf.Sin(_percent * Mathf.PI);
		m_effectImage.color = _color;
	}

	protected override void OnEndAnimation() {
		Color _color = m_effectImage.color;
		_color.a = 0.0f;
		m_effectImage.color = _color;
	}
}
