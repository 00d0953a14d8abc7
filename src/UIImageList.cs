/*
 * Switches this object's Image among a serialized array of sprites and remembers the chosen index.
 * It can optionally resize to the sprite's native size times a scale, or set alpha. Both setters
 * go through one shared helper that rejects out-of-range indices.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageList : MonoBehaviour {
	private RectTransform m_rectTranform;
	[SerializeField]
	public Sprite[]	Images;
	private Image	m_image;
	private int		m_currentImageIndex = 0;

	/// <summary>
	/// Fetched lazily, so the property works even before Awake or when Awake never ran.
	/// </summary>
	public RectTransform rectTransform {
		get {
			if(m_rectTranform == null) {
				m_rectTranform = GetComponent<RectTransform>();
			}
			return m_rectTranform;
		}
	}

	public Image	image {
		get {
			return m_image;
		}
	}

	public int		currentImageIndex {
		get {
			return m_currentImageIndex;
		}
	}

	private void Awake() {
		m_image = GetComponent<Image>();
		OnAwake();
	}

	protected virtual void OnAwake() {

	}

	/// <summary>
	/// When bResize is set, native size is applied first and then scaled. For example, a 100×40
	/// sprite with resizeScale 0.5 becomes 50×20. A rejected index leaves both sprite and size
	/// untouched.
	/// </summary>
	public void SetImage(int index, bool bResize = false, float resizeScale = 1.0f) {
		if(_SetImage(index) == false) {
			return;
		}
		if(bResize) {
			m_image.SetNativeSize();
			Vector2 _newSize = m_image.rectTransform.sizeDelta;
			_newSize.x *= resizeScale;
			_newSize.y *= resizeScale;
			m_image.rectTransform.sizeDelta = _newSize;
		}
	}

	/// <summary>
	/// Changes only the alpha channel and keeps the image's current RGB.
	/// </summary>
	public void SetImageWithAlpha(int index, float alphaValue = 1.0f) {
		if (_SetImage(index) == false) {
			return;
		}
		Color color = m_image.color;
		color.a = alphaValue;
		m_image.color = color;
	}

	/// <summary>
	/// Fetches the Image lazily in case this is called before Awake. Only indices at or past
	/// Images.Length are rejected, and a rejection returns false and leaves currentImageIndex
	/// unchanged.
	/// </summary>
	private bool _SetImage(int index) {
		if (m_image == null) {
			m_image = GetComponent<Image>();
		}
		if (index >= Images.Length) {
			return false;
		}
		m_image.sprite = Images[index];
		m_currentImageIndex = index;
		return true;
	}
}
