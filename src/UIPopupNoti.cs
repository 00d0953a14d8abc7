/*
 * Shows a notification popup with a title and a context text, reused by UIPopupManager. Closing
 * deactivates it instead of destroying it, and Reset clears both texts before it is shown again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPopupNoti : UIPopup 
{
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
        // Without a serialized reference, this takes the second Text found among the active
        // children, including this object itself.
        if(m_contextText == null)
        {
            m_contextText = GetComponentsInChildren<Text>()[1];
        }
    }

    public void Initialize (string titleText, string context)
	{
        SetTitleText(titleText);
        SetContextText(context);
	}

    public override void Reset()
    {
        base.Reset();
        SetTitleText(string.Empty);
        SetContextText(string.Empty);
    }

    public void SetContextText(string contextText)
    {
        m_contextText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, contextText);
    }
}
