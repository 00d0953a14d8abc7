/*
 * Offers a drone reward in exchange for watching a video ad. InitializeDrone stores the reward
 * type and amount and fills the text. Confirm runs ShowVideo, which mutes and pauses the game,
 * registers AdClose and AdRewardSuccess as callbacks, and shows the ad. On success the reward
 * popup is created from the stored values, then AdClose restores sound, pause and orientation and
 * closes this popup. Escape or the close button declines the offer through the scene's handler.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIPopupDrone : UIPopup
{
    [SerializeField]
    UILayerButton m_closeButton;
    [SerializeField]
    UILayerButton m_confirmButton;
	[SerializeField]
	Text m_contextText;
    [SerializeField]
    UIImageList m_rewardIcon;
    [SerializeField]
    Text m_rewardText;

    DroneAdRewardType m_rewardType;
    /// <summary>
    /// Amount passed on to the reward popup after a successful ad.
    /// </summary>
    double m_rewardTotal;

    protected override AnimationType OpenAnimationType()
    {
        return AnimationType.Scale;
    }

    protected override AnimationType CloseAnimationType()
    {
        return AnimationType.Scale;
    }

    protected override void SetPopupTitleText(Text text)
    {
        text.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("bat008"));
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
            m_confirmButton.ButtonText.text = BlSingleton<StringDataTable>.Instance.Get("ADReward"); 
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // closeButton
            OnCloseButtonClicked();
        }
    }

    public void InitializeDrone(DroneAdRewardType rewardType, double rewardTotalAmount)
    {
        SetPopUpContextText();
        // 드론으로 보상 받을 양 세팅
        SetRewardContext(rewardType, rewardTotalAmount);
    }

    public void OnCloseButtonClicked()
    {
        if (m_bClosing)
            return;

        // Tells the scene the ad offer was declined before closing.
        TZSceneHelper.Scene().AdEventHandler_DronePopup_RequestAd_NO();
        this.Close();
    }

    public void OnConfirmButtonClicked()
    {
        StartCoroutine(ShowVideo());
    }

    void SetPopUpContextText()
    {
        // 설명글
        m_contextText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("bat004"));
    }

    /// <summary>
    /// Shows the reward as two lines of rich text: the type name in a colour at size 35, then the
    /// amount from ValueToStringWithExponent. The icon index is the enum's integer value, so the
    /// image list order has to match DroneAdRewardType.
    /// </summary>
    void SetRewardContext(DroneAdRewardType rewardType, double rewardTotalAmount)
    {
        m_rewardType = rewardType;
        m_rewardTotal = rewardTotalAmount;

        // 드론 타입 보여줌
        m_rewardIcon.SetImage((int)rewardType, false);

		// 드론 미리보기 글씨 
		string formatString = string.Empty;
		string typeText = string.Empty;
        // Enzyme, Gold and Crystal each get their own colour and name key; the six utility rewards
        // share one colour and key.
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

    /// <summary>
    /// MasterVolume 0 silences everything during the ad; RestoreSound sets it back to 1, not to an
    /// earlier value.
    /// </summary>
    void MuteSound()
    {
        BlSoundManager.Instance.MasterVolume = 0;
    }

    void RestoreSound()
    {
        BlSoundManager.Instance.MasterVolume = 1;
    }

    IEnumerator ShowVideo()
    {
        MuteSound();
        BlSystemInfo.PauseOn();
		// If no ad is ready, sound and pause are restored at once and the popup stays open.
		if (Together.TGSDK.CouldShowAd("Ad_Unit_Id") == false)
        {
            Debug.Log("[TGSDK] Ad not ready");
            BlSystemInfo.PauseOff();
            RestoreSound();
            yield break;
        }

		string companyPath = Together.TGSDK.GetCPImagePath("Ad_Unit_Id");
        // A non-null image path means the CP view is shown and its close reported before the ad
        // itself.
        if (companyPath != null)
        {
			Together.TGSDK.ShowCPView("Ad_Unit_Id");
			Together.TGSDK.ReportCPClose("Ad_Unit_Id");
        }

        BlSoundManager.Instance.PauseAll();

		// The callbacks are assigned right before ShowAd, so this instance receives the result.
		Together.TGSDK.AdCloseCallback = AdClose;
		Together.TGSDK.AdRewardSuccessCallback = AdRewardSuccess;
		Together.TGSDK.ShowAd("Ad_Unit_Id");

        yield return null;
    }	

    void AdClose(string msg)
    {
        BlSoundManager.Instance.UnPauseAll();
        BlSystemInfo.PauseOff();
        RestoreSound();
        // Orientation is set back to portrait after the ad.
        Screen.orientation = ScreenOrientation.Portrait;
        this.Close();
	}

    void AdRewardSuccess(string msg)
    {
        BlSystemInfo.PauseOff();
        RestoreSound();

        // The reward popup receives the values stored by InitializeDrone; this popup grants
        // nothing itself.
        UIPopupManager.CreateGetRewardPopup(m_rewardType, m_rewardTotal);

        BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetWatchedVideoAds((1));
        // The player state becomes WatchedVideoAD only while it is still None, so a later state is
        // kept.
        if (BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.playerState == GameSaveDataNPCInfoStatistics.eNPCInfoStatistics.None)
        {
            BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetPlayerState(GameSaveDataNPCInfoStatistics.eNPCInfoStatistics.WatchedVideoAD);
        }
        // Sends the running total of watched ads with the "event_get_reward" event.
        var eventValue = new System.Collections.Generic.Dictionary<string, string>();
        eventValue.Add("total", BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.totalWatchedVideoAds.ToString());
        AppsFlyer.trackRichEvent("event_get_reward", eventValue);

        // Ends with the same cleanup as a closed ad, which also closes this popup.
        this.AdClose(string.Empty);
	}
}
