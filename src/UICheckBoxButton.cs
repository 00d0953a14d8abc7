using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for two-state toggle buttons; subclasses choose the sprite for each state.
/// </summary>
public abstract class UICheckBoxButton : MonoBehaviour {
	protected Image			m_image;
	[SerializeField]
	public Sprite			m_SwitchOn;		//	전환 On 이미지
	[SerializeField]
	public Sprite			m_SwitchOff;	//	전환 Off 이미지
	protected Button		m_button;

	public Button UIButton {		//	Button 클래스에 바로 접근이 가능하도록 하여 OnClick에 delegate 접근 가능
		get {
			return m_button;
		}
	}

	/// <summary>
	/// Both components must sit on the same GameObject, or m_image and m_button stay null.
	/// </summary>
	private void Awake() {
		m_image = GetComponent<Image>();
		m_button = GetComponent<Button>();
	}
	public abstract void ChangeSwitchSprite(bool bSwitched);		//	On/Off 여부에 따라 이미지를 변경하는 기능의 가상함수.
}
