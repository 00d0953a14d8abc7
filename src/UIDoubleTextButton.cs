/*
 * A layer button with a second Text label, taken from the serialized field or else found in the
 * hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDoubleTextButton : UILayerButton {
	[SerializeField]
	protected Text			m_secondText;
	public RectTransform	secondTextTM;

	public Text SecondText {
		get {
			return m_secondText;
		}
	}

	/// <summary>
	/// Index 1 is used because the base Awake already takes the first Text in the hierarchy as the
	/// button text.
	/// </summary>
	protected override void OnAwake() {
		if (m_secondText == null) {
			Text[] _texts = GetComponentsInChildren<Text>();
			m_secondText = _texts[1];
		}
	}
}
