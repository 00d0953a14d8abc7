/*
 * A two-button confirmation popup that is reused rather than destroyed: closing only deactivates
 * it. OnAwake binds both buttons to OnButtonClicked, which closes. Initialize adds the caller's
 * handlers after that, so either button closes the popup and then runs its own action. Reset
 * clears the texts and every handler and restores only the closing one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIPopupTwoButton : UIPopup
{
    [SerializeField]
    protected UILayerButton m_leftButton;
    [SerializeField]
    protected UILayerButton m_rightButton;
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

    protected override void OnAwake()
    {
        // Elements are taken by child order: the first UILayerButton is the left button, the
        // second is the right button, and the second Text child is the body.
        UILayerButton[] uiButtons = GetComponentsInChildren<UILayerButton>();
        m_leftButton = uiButtons[0];
        m_rightButton = uiButtons[1];
        m_contextText = GetComponentsInChildren<Text>()[1];

        m_leftButton.UIButton.onClick.AddListener(OnButtonClicked);
        m_rightButton.UIButton.onClick.AddListener(OnButtonClicked);
    }

    public void Initialize(string titleText, string context, string leftButtonText,string rightButtonText, UnityAction leftOnClick, UnityAction rightOnClick)
    {
        SetButton(ref m_leftButton, leftButtonText, leftOnClick);
        SetButton(ref m_rightButton, rightButtonText, rightOnClick);
        SetTitleText(titleText);
        SetContextText(context);
    }

    /// <summary>
    /// Without removing the handlers, a reused popup would run the previous caller's actions along
    /// with the new ones.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        SetTitleText(string.Empty);
        SetContextText(string.Empty);
        m_leftButton.ButtonText.text = string.Empty;
        m_leftButton.UIButton.onClick.RemoveAllListeners();
        m_leftButton.UIButton.onClick.AddListener(OnButtonClicked);
        m_rightButton.ButtonText.text = string.Empty;
        m_rightButton.UIButton.onClick.RemoveAllListeners();
        m_rightButton.UIButton.onClick.AddListener(OnButtonClicked);
    }

    public void SetContextText(string contextText)
    {
        m_contextText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, contextText);
    }
    /// <summary>
    /// A null button is skipped entirely, and a null action leaves only the closing handler on the
    /// button.
    /// </summary>
    private void SetButton(ref UILayerButton button, string buttonText, UnityAction onclick)
    {
        if (button != null)
        {
            button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, buttonText);
            if (onclick != null)
            {
                button.UIButton.onClick.AddListener(onclick);
            }
        }
    }

    public void OnButtonClicked()
    {
        Close();
    }
}
