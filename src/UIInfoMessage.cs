/*
 * Shows a message that, once started, stays fully opaque for a waiting period and then fades every
 * Image and Text under it to transparent. The object deactivates itself when the fade ends.
 * Setting StartAnimation to true is what resets the timers and opacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInfoMessage : MonoBehaviour {
	protected Image[]		m_subImages;
	protected Text[]		m_subText;
	protected Image			m_image;
	protected bool			m_bAnimation = false;
	/// <summary>
	/// Seconds to hold full opacity before fading starts.
	/// </summary>
	private float			m_waitingTimeValue = 1f;
	private float			m_waitingTimer = 1f;
	/// <summary>
	/// Length of the fade in seconds, which the fade timer counts down from.
	/// </summary>
	private float			m_alphaAnimationTimeValue = 2f;
	private float			m_alphaAnimationTimer = 2f;

	public bool StartAnimation {
		get {
			return m_bAnimation;
		}
		// Resets first and then assigns value, so the flag Initalize clears is immediately set to
		// true again. Setting false only pauses the animation without resetting it.
		set {
			if(value) {
				Initalize();
			}
			m_bAnimation = value;
		}
	}

	private void Awake() {
		m_image = GetComponent<Image>();
		// GetComponentsInChildren includes this object, so m_image also appears in m_subImages and
		// is faded with the others.
		m_subImages = GetComponentsInChildren<Image>();
		m_subText = GetComponentsInChildren<Text>();
		OnAwake();
	}

	protected virtual void OnAwake() {
		
	}

	private void Update() {
		if (!m_bAnimation) {
			return;
		}
		m_waitingTimer += Time.deltaTime;
		if(m_waitingTimer > m_waitingTimeValue) {
			AlphaAnimation();
		}
	}

	private void Initalize() {
		// The waiting timer starts at zero and counts up, so the fade begins on the first
		// frame past the limit.
		m_waitingTimer = 0f;
		m_alphaAnimationTimer = m_alphaAnimationTimeValue;
		m_bAnimation = false;
		SetAlphaAllComponent(1.0f);
	}

	/// <summary>
	/// alpha = sin(remaining/total · 90°) falls from 1 to 0. For example, with 2 s total and 1 s
	/// remaining, percent is 0.5 and alpha is sin 45° ≈ 0.71.
	/// </summary>
	private void AlphaAnimation() {
		m_alphaAnimationTimer -= Time.deltaTime;
		if (m_alphaAnimationTimer > 0.0f) {
			float _percent = m_alphaAnimationTimer / m_alphaAnimationTimeValue;
			float _alpha = Mathf.Sin(_percent * 90f * Mathf.Deg2Rad);
			SetAlphaAllComponent(_alpha);
		}
		else {
			gameObject.SetActive(false);
		}
	}

	private void SetAlphaAllComponent(float alphaValue) {
		Color _color;
		_color = m_image.color;
		_color.a = alphaValue;
		for (int i = 0; i < m_subImages.Length; ++i) {
			_color = m_subImages[i].color;
			_color.a = alphaValue;
			m_subImages[i].color = _color;
		}
		for (int i = 0; i < m_subText.Length; ++i) {
			_color = m_subText[i].color;
			_color.a = alphaValue;
			m_subText[i].color = _color;
		}
	}
}
