/*
 * Shows the reward earned from a drone and hands it to the scene when confirmed. InitializeDrone
 * stores the reward type and amount and builds the text. The confirm button or Escape calls
 * OnRewardButtonClicked, which passes the stored values to the scene's reward handler and closes
 * with the scale transition, after which the popup destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupDroneReward : UIPopup
{
    [SerializeField]
    UILayerButton m_confirmButton;
	[SerializeField]
	protected Text m_contextText;
    [SerializeField]
    UIImageList m_rewardIcon;
    [SerializeField]
    Text m_rewardText;

    /// <summary>
    /// Filled by InitializeDrone and read by OnRewardButtonClicked, so InitializeDrone has to run
    /// before the button is pressed.
    /// </summary>
    DroneAdRewardType m_rewardType;
    double m_rewardTotalAmount;

    protected override void SetPopupTitleText(Text text)
    {
        text.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("bat008"));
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
        Destroy(this.gameObject);
    }

    protected override void OnAwake()
    {
    }

    protected override void OnStart()
    {
        if (m_confirmButton != null)
        {
            m_confirmButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("bat007"));
        }
    }

	/// <summary>
	/// Escape grants the reward as well, the same as pressing the button.
	/// </summary>
	void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // RewardButton
            OnRewardButtonClicked();
        }
    }

    public void InitializeDrone(DroneAdRewardType rewardType, double rewardTotalAmount)
    {
        SetPopUpContextText();
        SetRewardContext(rewardType, rewardTotalAmount);

    }

    public void OnRewardButtonClicked()
    {
        // Without this, a press during the close transition would send the reward again.
        if (m_bClosing)
            return;

        // =============== 실제 지급 ===================================
        TZSceneHelper.Scene().AdEventHandler_DronePopup_SendReward(m_rewardType, m_rewardTotalAmount);

        Close();
    }

    void SetPopUpContextText()
    {
        m_contextText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("bat012"));
    }

    /// <summary>
    /// Builds two lines of rich text: the coloured type name at size 35, then the amount formatted
    /// by ValueToStringWithExponent. The icon index is the enum's integer value.
    /// </summary>
    void SetRewardContext(DroneAdRewardType rewardType, double rewardTotalAmount)
    {
        m_rewardType = rewardType;
        m_rewardTotalAmount = rewardTotalAmount;

        // 드론 타입 보여줌
        m_rewardIcon.SetImage((int)rewardType, false);

		// 드론 미리보기 글씨 
		string formatString = string.Empty;
		string typeText = string.Empty;
        // Enzyme, Gold and Crystal have their own colour and name key; the six utility rewards
        // share one.
        switch (rewardType)
        {
            case DroneAdRewardType.Enzyme:
                formatString = "<color=#69FF00FF><size=35>{0}</size></color>\n";
                typeText = "bat010";
                break;
            case DroneAdRewardType.Gold:
                formatString = "<color=#FFFF00FF><size=35>{0}</size></color>\n";
                typeText = "bat009";
                break;
            case DroneAdRewardType.Crystal:
                formatString = "<color=#00E6FFFF><size=35>{0}</size></color>\n";
                typeText = "bat011";
                break;
            case DroneAdRewardType.AutoTap:
            case DroneAdRewardType.Reload:
            case DroneAdRewardType.Eraser:
            case DroneAdRewardType.CooldownReset:
            case DroneAdRewardType.OfflineEnzyme:
            case DroneAdRewardType.GoldProduct:
		        formatString = "<color=#00A2ECFF><size=35>{0}</size></color>\n";
                typeText = "bat013";
                break;
            default:
                break;
        }
		formatString = string.Format(formatString, BlSingleton<StringDataTable>.Instance.Get(typeText));

		formatString += BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(rewardTotalAmount);

		m_rewardText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Big_B, formatString);
	}
}
