/*
 * Base for timed one-shot UI effects. StartAnimation arms a timer that Update advances each frame.
 * Subclasses draw frames in OnUpdateAnimation and reset visuals in OnEndAnimation, and the object
 * deactivates itself when time runs out or on StopAnimation.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIEffectAnimation : MonoBehaviour {
	protected RectTransform			m_rectTransform;
	protected float					m_animationTimer = 0f;
	protected float					m_animationLatency = 1f;
	protected Image					m_effectImage;
	protected bool					m_bAnimation = false;

	/// <summary>
	/// Requires Awake to have run first, because the subclass hooks use m_effectImage and
	/// m_rectTransform. Update only ticks while the object is active.
	/// </summary>
	public void StartAnimation(float animationTime) {
		m_animationLatency = animationTime;
		m_animationTimer = 0.0f;
		m_bAnimation = true;
		OnStartAnimation();
	}

	public void StopAnimation() {
		m_bAnimation = false;
		m_animationTimer = 0.0f;
		OnEndAnimation();
		gameObject.SetActive(false);
	}

	private void Awake() {
		m_rectTransform = GetComponent<RectTransform>();
		m_effectImage = GetComponent<Image>();
		OnAwake();
	}

	protected virtual void OnAwake() {

	}

	private void Update() {
		if (!m_bAnimation) {
			return;
		}
		m_animationTimer += Time.deltaTime;
		// The frame that crosses the latency never calls OnUpdateAnimation. Subclasses must
		// therefore set their final look in OnEndAnimation. For example, with 0.5 s at 60 fps,
		// about 29 frames draw and the 30th ends the effect.
		if(m_animationTimer < m_animationLatency) {
			OnUpdateAnimation();
		}
		else {
			m_bAnimation = false;
			m_animationTimer = 0.0f;
			OnEndAnimation();
			gameObject.SetActive(false);
		}
	}

	protected abstract void OnUpdateAnimation();

	protected virtual void OnStartAnimation()
	{ }

	protected virtual void OnEndAnimation()
	{ }
}
