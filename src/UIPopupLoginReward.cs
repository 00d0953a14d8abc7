/*
 * Runs a daily reward popup in one of two modes set by InitializeDaily: a login reward the player
 * opens directly, or an ad reward that is unlocked by watching a rewarded ad first. The reward
 * button drives a small state machine. One click starts a spinning image roll that Update slows
 * step by step until endOpenAnim picks a random reward, credits it to the save data and saves. The
 * next click closes the popup, which destroys itself. After a login reward closes, an ad-reward
 * popup is offered if an ad can be shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Together;
using VelmeTo;

public class UIPopupLoginReward : UIPopup
{
    [SerializeField]
    private UILayerButton m_confirmButton;
    [SerializeField]
    private Button m_closeButton;

    [SerializeField]
    protected Text m_contextText;
    [SerializeField]
    private Text m_rewardText;

    [SerializeField]
    private UIImageList m_imageList;

    /// <summary>
    /// Set by InitializeDaily before OnStart runs; it picks the button labels, the close button and
    /// the starting state.
    /// </summary>
    private UIDailyEvent.DailyEventType m_type;

    public enum LoginRewardType
    {       
        None = 0,
        EnzymeX2,
        EnzymeX3,
        GoldX2,
        Goldx3,
        CoolDownX1,
        CoolDownX2,
        Diamondx3,
        Diamondx5,
        Diamondx10,
        AD,
        MAX
    }

    /// <summary>
    /// None and ViewADFinish wait for a click to start the roll, Opening is the roll in progress,
    /// OpenFinish waits for the closing click, and ViewAD waits for the player to watch an ad.
    /// </summary>
    private enum RewardState
    {
        None = 0,
        Opening,
        OpenFinish,
        ViewAD,
        ViewADFinish
    }

    private RewardState m_state;
    private float m_totalAnimTime;
    /// <summary>
    /// Seconds between image changes during the roll; it starts at 0.01 and doubles after every
    /// fifth change.
    /// </summary>
    private float m_changeInterval;
    /// <summary>
    /// Time since the last image change; it resets to zero on each change, so any time beyond the
    /// interval is dropped.
    /// </summary>
    private float m_timeAcc;
    private int m_imgIdx;
    private int m_changeCount;

    #region FOR TEST
    private int testIdx = 5;
    #endregion

    #region UI_Init
    protected override void SetPopupTitleText(Text text)
    {
        text.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("loginRewardTitle"));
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

	protected override void OnAwake() {}

	/// <summary>
	/// When the popup is created through UIPopupManager, InitializeDaily has already run, so m_type
	/// is set here and this label replaces the one written by SetPopUpContextText.
	/// </summary>
	protected override void OnStart()
	{
        if (m_confirmButton != null)
        {
            if (m_type == UIDailyEvent.DailyEventType.DailyAD)
            {
                m_confirmButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("itm052"));
            }
            else
            {
                m_confirmButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("open"));
            }
        }
    }
    #endregion
    void Update()
    {
        // The interval runs 0.01, 0.02, 0.04, 0.08, 0.16, 0.32, 0.64 s, doubling after changes 5,
        // 10, 15, 20, 25 and 30. The 31st change is the first one made while the interval exceeds
        // 0.5, and it ends the roll, so the roll lasts at least about 3.8 s.
        if(m_state == RewardState.Opening)
        {
            m_timeAcc += Time.deltaTime;
            if(m_timeAcc > m_changeInterval)
            {
                ++m_imgIdx;
                // Wrapping to 1 rather than 0 keeps the cycle within 1 to 8, the same range
                // endOpenAnim draws from.
                if(m_imgIdx >= 9)
                {
                    m_imgIdx = 1;
                }
                m_imageList.SetImage(m_imgIdx);
                ++m_changeCount;
                m_timeAcc = 0f;

                if(m_changeInterval > 0.5f)
                {
                    endOpenAnim();
                }
                else if(m_changeCount % 5 == 0)
                {
                    m_changeInterval += m_changeInterval;
                }
            }
        }
    }

    /// <summary>
    /// Stores the type, then sets the texts and starting state through SetPopUpContextText;
    /// UIPopupManager calls this right after instantiating the prefab.
    /// </summary>
    public void InitializeDaily(UIDailyEvent.DailyEventType type)
    {
        m_type = type;
        SetPopUpContextText();
    }

    /// <summary>
    /// Clicks are ignored while the popup is closing. In None or ViewADFinish a click starts the
    /// roll. In OpenFinish it closes the popup, and for a login reward it also schedules the ad
    /// offer and removes the daily event. In ViewAD it registers the ad callbacks and shows a
    /// rewarded ad. During Opening a click does nothing, and the button is hidden then.
    /// </summary>
    public void OnRewardButtonClicked()
    {
        if (!m_bClosing)
        {
            if (m_state == RewardState.None || m_state == RewardState.ViewADFinish)
            {
                doOpenAnim();
            }
            else if (m_state == RewardState.OpenFinish)
            {
                Close();

                if (m_type == UIDailyEvent.DailyEventType.DailyReward)
                {
                    StartCoroutine(showADLoginPopup());
                    BlSingleton<OfflineController>.Instance.RemoveUIDailyEvent();
                }
            }
            else if (m_state == RewardState.ViewAD)
            {
                // The callbacks are assigned just before each ad is shown, so they point at this
                // popup instance.
                TGSDK.AdCloseCallback = AdClose;
                TGSDK.AdRewardSuccessCallback = AdRewardSuccess;
                TGSDK.ShowAd("YOUR_REWARD_AD_SCENE_ID");
            }
        }
    }

    /// <summary>
    /// Waits 0.1 s, then opens a DailyAD popup if the ad SDK reports an ad is available.
    /// </summary>
    IEnumerator showADLoginPopup()
	{
		yield return new WaitForSeconds(0.1f);

        if (m_type == UIDailyEvent.DailyEventType.DailyReward && TGSDK.CouldShowAd("YOUR_REWARD_AD_SCENE_ID"))
        {
            Debug.Log("CreateDailyADReward ");
            UIPopupManager.CreateDailyADReward();
        }
	}

    /// <summary>
    /// Also called from AdRewardSuccess, so sound and portrait orientation are restored after a
    /// rewarded view as well.
    /// </summary>
    public void AdClose(string msg)
    {
        BlSoundManager.Instance.UnPauseAll();
        Screen.orientation = ScreenOrientation.Portrait;
    }

    /// <summary>
    /// Reports the count of watched video ads to AppsFlyer and marks the player as having watched
    /// an ad if no state was recorded yet. It then moves to ViewADFinish, so the next click starts
    /// the roll.
    /// </summary>
    public void AdRewardSuccess(string msg)
    {
        Dictionary<string, string> Uri = new Dictionary<string, string>();
        Uri.Add("total", BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.totalWatchedVideoAds.ToString());

        AppsFlyer.trackRichEvent("event_get_reward", Uri);

        // if, first_watched_videoad
        if (BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.playerState == GameSaveDataNPCInfoStatistics.eNPCInfoStatistics.None)
        {
            BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetPlayerState(GameSaveDataNPCInfoStatistics.eNPCInfoStatistics.WatchedVideoAD);
        }

        AdClose(string.Empty);
        m_state = RewardState.ViewADFinish;
        m_confirmButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("open"));
    }

    /// <summary>
    /// Resets the roll counters and hides the confirm button so it cannot be pressed until
    /// endOpenAnim shows it again.
    /// </summary>
    private void doOpenAnim()
    {
        m_state = RewardState.Opening;
        m_imgIdx = 0;
        m_timeAcc = 0f;
        m_changeInterval = 0.01f;
        m_changeCount = 0;
        m_confirmButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the draw is 1 to 8. That number
    /// picks the final image and, cast to LoginRewardType, the reward, from 1 EnzymeX2 up to 8
    /// Diamondx5.
    /// </summary>
    private void endOpenAnim()
    {
        m_state = RewardState.OpenFinish;
        int randomNum = Random.Range(1, 9);
        m_imageList.SetImage(randomNum);

        double rewardNum = 0d;
        string context = string.Empty;
        string key = string.Empty;

        switch ((LoginRewardType)randomNum)
        {
            case LoginRewardType.CoolDownX1:
                context = "<color=#00A2ECFF><size=35>{0}</size></color>\n";
                key = "bat013";
                rewardNum = 1;
                BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.Add(3, 1);//id 3
                break;
            case LoginRewardType.CoolDownX2:
                context = "<color=#00A2ECFF><size=35>{0}</size></color>\n";
                key = "bat013";
                rewardNum = 2;
                BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.Add(3, 2);
                break;
            case LoginRewardType.EnzymeX2:
                context = "<color=#69FF00FF><size=35>{0}</size></color>\n";
                key = "bat010";
                // Enzyme rewards take the wave manager's minimum enzyme reward, convert it through
                // ExpMarkDataTable, and multiply it by 2 or 3.
                float effectValue = TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardEnzymeValue;
                int exponent = TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardExponent;
                rewardNum = BlSingleton<ExpMarkDataTable>.Instance.GetValue(effectValue, exponent) * 2;
                BlSingleton<GameSaveDataManager>.Instance.resource.enzyme += rewardNum;
                break;
            case LoginRewardType.EnzymeX3:
                context = "<color=#69FF00FF><size=35>{0}</size></color>\n";
                key = "bat010";
                float effectValue2 = TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardEnzymeValue;
                int exponent2 = TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardExponent;
                rewardNum = BlSingleton<ExpMarkDataTable>.Instance.GetValue(effectValue2, exponent2) * 3;
                BlSingleton<GameSaveDataManager>.Instance.resource.enzyme += rewardNum;
                break;
            case LoginRewardType.Diamondx3:
                context = "<color=#00E6FFFF><size=35>{0}</size></color>\n";
                key = "bat011";
                rewardNum = 3;
                BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, (int)(rewardNum));
                break;
            case LoginRewardType.Diamondx5:
                context = "<color=#00E6FFFF><size=35>{0}</size></color>\n";
                key = "bat011";
                rewardNum = 5;
                BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, (int)(rewardNum));
                break;
            case LoginRewardType.Diamondx10:
                context = "<color=#00E6FFFF><size=35>{0}</size></color>\n";
                key = "bat011";
                rewardNum = 10;
                BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, (int)(rewardNum));
                break;
            case LoginRewardType.GoldX2:
                context = "<color=#FFFF00FF><size=35>{0}</size></color>\n";
                key = "bat009";
                // Gold rewards equal two or three minutes of current gold production; at 50 gold
                // per second, GoldX2 gives 50 * 60 * 2 = 6000.
                rewardNum = BlSingletonNoneObject<UIMineManager>.Instance.generateTotalGoldPerSecond * 60 * 2;
                BlSingleton<GameSaveDataManager>.Instance.resource.gold += rewardNum;
                break;
            case LoginRewardType.Goldx3:
                context = "<color=#FFFF00FF><size=35>{0}</size></color>\n";
                key = "bat009";
                rewardNum = BlSingletonNoneObject<UIMineManager>.Instance.generateTotalGoldPerSecond * 60 * 3;
                BlSingleton<GameSaveDataManager>.Instance.resource.gold += rewardNum;
                break;
        }

        Debug.Log("reward num " + rewardNum);
        // The color and size template wraps the localized reward name, and the amount follows on
        // the next line in exponent notation.
        context = string.Format(context, BlSingleton<StringDataTable>.Instance.Get(key));
        context += BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(rewardNum);
        m_rewardText.text = context;
        m_confirmButton.gameObject.SetActive(true);
        m_confirmButton.ButtonText.text = BlSingleton<StringDataTable>.Instance.Get("bat007");
        // Clears the pending login reward flag and saves at once, so the granted resources and the
        // cleared flag are written together.
        BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasLoginReward = false;

        BlSingleton<GameSaveDataManager>.Instance.FileSave();
    }

    /// <summary>
    /// For a login reward the close button is hidden and the state starts at None. For an ad reward
    /// the close button is shown and the state starts at ViewAD. Any other type changes neither the
    /// close button nor the state.
    /// </summary>
    private void SetPopUpContextText ()
    {
        m_contextText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("welcomeBack"));

        if (m_type == UIDailyEvent.DailyEventType.DailyReward)
        {
            m_closeButton.gameObject.SetActive(false);
            m_state = RewardState.None;
            m_rewardText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("loginRewardContext"));
        }
        else if (m_type == UIDailyEvent.DailyEventType.DailyAD)
        {
            m_closeButton.gameObject.SetActive(true);
            m_state = RewardState.ViewAD;
            m_rewardText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("dailyADRewardContext"));
            m_confirmButton.ButtonText.text = BlSingleton<StringDataTable>.Instance.Get("itm052");
        }
    }
}
