/*
 * A two-step rating prompt. OnStart sets step to 0 and hides the rating image, and InitializeDaily
 * fills the first question. The first confirm calls nextStep, which swaps the images and texts for
 * the rating request. The second confirm closes the popup and opens the app's store page. Cancel
 * or Escape closes it at either step, and closing destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupUpvote : UIPopup
{
    [SerializeField]
    private Image m_iconImage;
    [SerializeField]
    private Image m_upvoteImage;

    [SerializeField]
    private Text m_confirmButtonText;
    [SerializeField]
    private Text m_cancelButtonText;

    [SerializeField]
    protected Text m_contextText;

    /// <summary>
    /// 0 while the first question shows and 1 after nextStep; OnConfirmButtonClicked only checks 0
    /// versus greater than 0.
    /// </summary>
    private int step;

    protected override void SetPopupTitleText(Text text)
    {
        text.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("rateUs"));
    }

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
        Destroy(gameObject);
    }

    protected override void OnAwake()
    {
        
    }

    protected override void OnStart()
    {
        step = 0;
        m_upvoteImage.enabled = false;
    }

    /// <summary>
    /// Escape acts as the cancel button at either step.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnCancelButtonClicked();
        }
    }

    public void InitializeDaily()
    {
        SetPopUpContextText();
    }

    public void OnConfirmButtonClicked()
    {
        if (step == 0)
        {
            nextStep();
        }
        else if (step > 0)
        {
            Close();
            // The page address is built from Application.identifier, so it follows the running
            // build's package name.
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        }

    }

    public void OnCancelButtonClicked()
    {
        Close();
    }

    private void SetPopUpContextText()
    {
        m_contextText.text =
            LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("enjoyingZapZombies"));
        m_cancelButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("notReally"));
        m_confirmButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("loveIt"));
    }

    /// <summary>
    /// Only reached while step is 0, so step never goes past 1.
    /// </summary>
    private void nextStep()
    {
        step++;
        m_iconImage.enabled = false;
        m_upvoteImage.enabled = true;
        m_contextText.text =
            LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("rateUs5StarsOnGooglePlay"));
        m_cancelButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("nextTime"));
        m_confirmButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("sure"));

    }

}
