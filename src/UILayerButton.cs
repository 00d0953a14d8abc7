/*
 * Wraps a Button, its label Text and an optional UIImageList. Serialized references are kept, and
 * missing ones are looked up on Awake. The interactable state and the image are switched together,
 * with image 0 for on and 1 for off.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILayerButton : MonoBehaviour {
	[SerializeField]
	protected Button		m_button;
	[SerializeField]
	protected Text			m_buttonText;
	public RectTransform	buttonTextTM;
	[SerializeField]
	protected UIImageList	m_buttonImage;

	public Button UIButton {
		get {
			return m_button;
		}
	}

	public Text ButtonText {
		get {
			return m_buttonText;
		}
	}

	public UIImageList ImageList {
		get {
			return m_buttonImage;
		}
	}

	/// <summary>
	/// Only empty references are filled in. The label is the first Text in the hierarchy, and the
	/// image list must be on this same object.
	/// </summary>
	private void Awake() {
		if (m_button == null) {
			m_button = GetComponent<Button>();
		}
		if (m_buttonText == null) {
			m_buttonText = GetComponentInChildren<Text>();
		}
		if (m_buttonImage == null) {
			m_buttonImage = GetComponent<UIImageList>();
		}
		OnAwake();
	}

	protected virtual void OnAwake() {

	}

	//	버튼에 관련된 즉각적 상태처리
	public void SetButtonInteractable(bool bInteractable, bool bImageAutoChange = true) {
		// Set bImageAutoChange to false to leave the image as it is while toggling clickability.
		m_button.interactable = bInteractable;
		if (bImageAutoChange) {
			SetButtonImage(bInteractable);
		}
	}

	/// <summary>
	/// Maps true to index 0 and false to index 1. A list with too few sprites is ignored because
	/// UIImageList rejects the index.
	/// </summary>
	public void SetButtonImage(bool state) {
		if (m_buttonImage == null) {
			return;
		}

		if (state == true) {
			m_buttonImage.SetImage(0);
		}
		else {
			m_buttonImage.SetImage(1);
		}
	}
}
