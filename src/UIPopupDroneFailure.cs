/*
 * Shows a drone error message with one button that closes the popup, which then destroys itself.
 * Escape acts as the button, and the m_bClosing check keeps repeated presses from closing it
 * twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupDroneFailure : UIPopupOneButton
{
    protected override void SetPopupTitleText(Text text)
    {
        text.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("bat008"));
    }

    protected override void SetButtonText(Text text)
    {
        text.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("bat007"));
    }

    protected override void OnButtonClicked_Context()
    {
        if (m_bClosing)
            return;

        Close();
    }

    protected override void OnFinishClosedAnimation()
    {
        Destroy(this.gameObject);
    }

    protected override void OnAwake()
    {
        base.OnAwake();

        // Makes the background visible as soon as the popup is created; this depends on Awake
        // having found a "UILayerBackground" image.
        m_background.gameObject.SetActive(true);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // OK
            OnButtonClicked_Context();
        }
    }

    /// <summary>
    /// The message is shown as given, only sized through LanguageFontSizeDataTable.
    /// </summary>
    public void InitializeDrone(string errorMsg)
    {
        SetMainContextText(errorMsg);
    }

    void SetMainContextText(string text)
    {
        m_contextText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, text);
    }
}
