/*
 * A one-button message popup that is reused rather than destroyed: closing only deactivates it.
 * Reset clears the texts and rebinds the main button to OnButtonClicked, which closes by default.
 * Initialize fills the title, body and label, adds an optional extra click handler and shows the
 * close button on request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIPopupOneButton : UIPopup
{
	[SerializeField]
	protected UILayerButton m_button;
	[SerializeField]
	protected UILayerButton m_buttonClose;
	[SerializeField]
	protected Text m_contextText;

	protected override AnimationType OpenAnimationType()
	{
		return AnimationType.Scale;
	}

	protected override AnimationType CloseAnimationType()
	{
		return AnimationType.Scale;
	}

	protected override void OnFinishClosedAnimation()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Subclasses override this to change what the main button does; the default just closes.
	/// </summary>
	protected virtual void OnButtonClicked_Context() { Close(); }
	protected virtual void SetButtonText(Text text) { }


    /// <summary>
    /// Overwrites the serialized fields by child order. The first two UILayerButton children become
    /// the main and close buttons, and the second Text child becomes the body, so reordering the
    /// prefab's children changes which element is used.
    /// </summary>
    protected override void OnAwake()
    {
        m_button = GetComponentsInChildren<UILayerButton>()[0];
		m_buttonClose = GetComponentsInChildren<UILayerButton>()[1];
		m_contextText = GetComponentsInChildren<Text>()[1];
    }

    protected override void OnStart()
	{
		if (m_button != null)
		{
			SetButtonText(m_button.ButtonText);
			m_button.UIButton.onClick.AddListener(OnButtonClicked);
		}
	}

	public void Initialize(string titleText, string context,string buttonText, UnityAction onButtonClick = null,bool needCloseBtn = false)
	{
		SetButtonText(buttonText);
		SetTitleText(titleText);
		SetContextText(context);
		m_buttonClose.gameObject.SetActive(needCloseBtn);
        if (onButtonClick != null)
        {
			m_button.UIButton.onClick.AddListener(onButtonClick);
        }
		m_buttonClose.UIButton.onClick.AddListener(Close);
	}

	public override void Reset()
	{
		base.Reset();
		SetTitleText(string.Empty);
		SetContextText(string.Empty);
		m_button.ButtonText.text = string.Empty;
		m_button.UIButton.onClick.RemoveAllListeners();
		m_button.UIButton.onClick.AddListener(OnButtonClicked);
	}

	public void OnButtonClicked()
	{
		OnButtonClicked_Context();
	}

	public void SetContextText(string contextText)
	{
		m_contextText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, contextText);
	}

	public void SetButtonText(string buttonText)
	{
		m_button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, buttonText);
	}
}
