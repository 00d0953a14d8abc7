/*
 * Fades an effect while it moves from a subclass-supplied start position toward an end position,
 * with both positions given as local positions.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIGlowMoveEffectOnce : UIEffectAnimation {
	private Vector3 m_moveDistance;

	protected override void OnUpdateAnimation() {
		float _percent = m_animationTimer / m_animationLatency;
		Color _color = m_effectImage.color;
		// With the 1.5 factor, alpha peaks at t = 1/3 (sin 90°) and reaches 0 at t = 2/3.
		_color.a = Mathf.Sin(_percent * Mathf.PI * 1.5f);
		m_effectImage.color = _color;
		// sin(pi/2·t) eases out from 0 to 1, so motion is fast early and slows as the image nears
		// EndPosition. StartPosition is re-read every frame, while the distance is fixed when the
		// animation starts.
		m_rectTransform.localPosition = StartPosition() + m_moveDistance * Mathf.Sin(_percent * Mathf.PI * 0.5f);
	}

	protected override void OnStartAnimation() {
		m_rectTransform.localPosition = StartPosition();
		m_moveDistance = EndPosition() - StartPosition();
	}

	protected override void OnEndAnimation() {
		gameObject.SetActive(false);
	}

	protected abstract Vector3 StartPosition();
	protected abstract Vector3 EndPosition();
}
