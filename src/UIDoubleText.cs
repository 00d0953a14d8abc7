/*
 * Caches the first two Text components found under this object. Either getter refetches both while
 * its cache is still empty, so access before Awake also works.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDoubleText : MonoBehaviour {
	private Text m_text;
	private Text m_secondText;

	public Text UIText {
		get {
			if (m_text == null) {
				GetComponentText();
			}
			return m_text;
		}
	}

	public Text UISecondText {
		get {
			if (m_secondText == null) {
				GetComponentText();
			}
			return m_secondText;
		}
	}
	
	private void Awake() {
			GetComponentText();
	}
	
	/// <summary>
	/// GetComponentsInChildren includes this object itself and returns in hierarchy order. Fewer
	/// than two Texts makes the index 1 access throw.
	/// </summary>
	private void GetComponentText() {
		Text[] _texts = GetComponentsInChildren<Text>();
		m_text = _texts[0];
		m_secondText = _texts[1];
	}
}
