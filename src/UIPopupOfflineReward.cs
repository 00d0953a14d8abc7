/*
 * Shows the offline earnings popup with enzyme and gold amounts, and lets the player either take
 * them or, when a rewarded video can be shown, watch it to double both. InitializeOffline checks
 * ad availability once, stores the amounts and fills the texts. The confirm button (or Escape)
 * then pays, starts the ad, or pays double once AdRewardSuccess has set m_adShowSuccess. Payout
 * goes through FlyEnzyme and FlyCoin, which post a floating-text event and spawn flying pickups
 * that share the amount. Every payout path ends in Close, after which the popup destroys itself.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPopupOfflineReward : UIPopup
{
    private const string AD_UNIT_ID = "YOUR_TGSDK_AD_UNIT_ID";

    [SerializeField]
    private UILayerButton m_confirmButton;
    [SerializeField]
    private UILayerButton m_closeButton;

    [SerializeField]
    protected Text m_contextText;
    [SerializeField]
    protected Text m_contextTextDown;
    [SerializeField]
    protected Text m_EnzymeNumText;
    [SerializeField]
    protected Text m_GoldNumText;

    private double m_EnzymeNum;
    private double m_GoldNum;

    /// <summary>
    /// Captured once in InitializeOffline; it decides the button labels and whether the confirm
    /// button pays or plays the ad.
    /// </summary>
    private bool m_hasADShow;

    private bool m_adShowSuccess;
    
    private int m_maxGenerateEnzymeCount = 10;

    protected override void SetPopupTitleText(Text text)
    {
        text.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("offlineReward"));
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
        
    }

    /// <summary>
    /// Escape takes the same path as the confirm button, so on a popup offering an ad it starts the
    /// ad instead of dismissing.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnRewardButtonClicked();
        }
    }

    public void InitializeOffline(double EnzymeNum, double GoldNum)
    {
        // 判断是否有视频
        if (Together.TGSDK.CouldShowAd(AD_UNIT_ID))
        {
            m_hasADShow = true;
        }
        else
        {
            m_hasADShow = false;
        }

        m_EnzymeNum = EnzymeNum;
        m_GoldNum = GoldNum;

        SetupRewardUI();
    }

    /// <summary>
    /// The base class's m_bClosing guard means a second click during the closing animation pays
    /// nothing. After a rewarded view both amounts are doubled, so gold 80 pays 160 before
    /// FlyCoin's cap. With an ad available, the first click only starts it and leaves the popup
    /// open. Otherwise the base amounts are paid.
    /// </summary>
    public void OnRewardButtonClicked()
    {
        if (!m_bClosing)
        {
            if (m_adShowSuccess)
            {
                FlyEnzyme(m_EnzymeNum*2);
                FlyCoin(m_GoldNum*2);
                Close();
            }
            else
            {
                if (m_hasADShow)
                {
                    GoShowAD();
                }
                else
                {
                    FlyEnzyme(m_EnzymeNum);
                    FlyCoin(m_GoldNum);
                    Close();
                }
            }
        }
    }

    /// <summary>
    /// Declining the ad pays the single amounts. This button is hidden when no ad was available and
    /// again after a rewarded view.
    /// </summary>
    public void OnCloseBtnClicked()
    {
        if (!m_bClosing)
        {
            FlyEnzyme(m_EnzymeNum);
            FlyCoin(m_GoldNum);
            Close();
        }
    }
    
    private void FlyEnzyme(double total)
    {
        if(total <= 0)
            return;
        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_get_enzyme_pack(-3d).wav");

        //播飘字
        double flyenzymeualNum;
        int flyenzymeExpUnitNum;
        // The amount is split into a mantissa and an exponent unit; the pickups share the
        // mantissa, and all of them carry the same exponent unit.
        CurrencyHelper.GetTotalCurrencyToExponential(total, out flyenzymeualNum, out flyenzymeExpUnitNum);
        TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.OfflineEnzyme, new object[] { flyenzymeualNum, flyenzymeExpUnitNum });

        double everyEnzyme = flyenzymeualNum / m_maxGenerateEnzymeCount;

        Vector2 emitPosition = BlVector2Extension.ToWorldCoordinatePosition(BlVector2Helper.Create(m_rectTransform.position.x, m_rectTransform.position.y));
        // The first nine pickups each take a tenth and subtract it from the remainder, and the
        // last takes whatever is left, so the parts sum to the mantissa despite rounding. With
        // 5.0, nine pickups of 0.5 leave 0.5 for the tenth.
        for(int i = 0; i < m_maxGenerateEnzymeCount; ++i)
        {
            if(i == m_maxGenerateEnzymeCount - 1)
                everyEnzyme = flyenzymeualNum;
            else
                flyenzymeualNum -= everyEnzyme;
            DynamicCoinController enzyme =  TZSceneHelper.Scene().coinManager.Enzyme_Generate(emitPosition,(float)everyEnzyme, flyenzymeExpUnitNum);
            enzyme.MoveToUIImmediately();
        }
    }

    private void FlyCoin(double total)
    {
        // Only gold is capped, to the room left under the mine maximum: with max 1000, held 900
        // and a doubled offline 160, 100 is paid. Enzyme stays uncapped.
        double leftGold = VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.maxGoldNum - BlSingleton<GameSaveDataManager>.Instance.resource.gold;
        // The cap is applied before the zero check, so when leftGold is zero or below nothing is
        // paid and no effect plays.
        if (total > leftGold)
            total = leftGold;
        if (total <= 0)
            return;
        //播飘字
        double flyCoinValueNum;
        int flyCoinExpUnitNum;
        CurrencyHelper.GetTotalCurrencyToExponential(total, out flyCoinValueNum, out flyCoinExpUnitNum);
        TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.OfflineGold, new object[] { flyCoinValueNum, flyCoinExpUnitNum });

        double everyCoin = flyCoinValueNum / m_maxGenerateEnzymeCount;
        Vector2 emitPosition = BlVector2Extension.ToWorldCoordinatePosition(BlVector2Helper.Create(m_rectTransform.position.x, m_rectTransform.position.y));
        for (int i = 0; i < m_maxGenerateEnzymeCount; ++i)
        {
            if (i == m_maxGenerateEnzymeCount - 1)
                everyCoin = flyCoinValueNum;
            else
                flyCoinValueNum -= everyCoin;
            DynamicCoinController enzyme = TZSceneHelper.Scene().coinManager.Coin_Generate(DynamicCoinController.CoinType.Gold, emitPosition,(float)everyCoin, flyCoinExpUnitNum);
            enzyme.MoveToUIImmediately();
        }
    }

    private void SetupRewardUI()
    {
        string enzymeStr = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(m_EnzymeNum);
        string goldStr = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(m_GoldNum);
        m_contextText.text = BlSingleton<StringDataTable>.Instance.Get("offlineGetReward");
        if(!m_hasADShow)
        {
            m_contextTextDown.text = string.Empty;
            m_confirmButton.ButtonText.text = BlSingleton<StringDataTable>.Instance.Get("getReward");
            m_closeButton.gameObject.SetActive(false);
        }
        else
        {
            m_confirmButton.ButtonText.text = BlSingleton<StringDataTable>.Instance.Get("offlineDoulbe");
            m_contextTextDown.text = BlSingleton<StringDataTable>.Instance.Get("doubleOfflineReward");
        }
        m_EnzymeNumText.text = enzymeStr;
        m_GoldNumText.text = goldStr;
    }

    /// <summary>
    /// Called by the SDK when the ad closes and directly from AdRewardSuccess; it undoes the sound
    /// pause made in GoShowAD and restores portrait orientation.
    /// </summary>
    public void AdClose(string msg)
    {
        BlSoundManager.Instance.UnPauseAll();
        Screen.orientation = ScreenOrientation.Portrait;
        
    }
    /// <summary>
    /// Marks the reward as earned and moves the popup into its final state. The amounts keep their
    /// base values with an X2 mark appended, and the close button is hidden, so the confirm button
    /// is the only way out and it pays double. Player state 0 becomes 1 before the event is sent
    /// with the watched-ads total.
    /// </summary>
    public void AdRewardSuccess(string msg)
    {
        if (BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.playerState == 0)
        {
            BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetPlayerState(1);
        }

        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("total", BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.totalWatchedVideoAds.ToString());
        AppsFlyer.trackRichEvent("event_get_reward", eventValues);

        AdClose(string.Empty);
        m_adShowSuccess = true;
        string enzymeStr = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(m_EnzymeNum);
        string goldStr = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(m_GoldNum);
        enzymeStr += "\n<color=#69FF00FF><size=40>X2</size></color>\n";
        goldStr += "\n<color=#69FF00FF><size=40>X2</size></color>\n";
        m_EnzymeNumText.text = enzymeStr;
        m_GoldNumText.text = goldStr;
        m_contextTextDown.text = string.Empty;
        m_confirmButton.ButtonText.text = BlSingleton<StringDataTable>.Instance.Get("getReward");
        m_closeButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Availability is checked again because it may have changed since InitializeOffline. If no ad
    /// is ready, only a log line is written and the popup stays open, so the confirm button
    /// retries. Callbacks are assigned just before ShowAd so the SDK's reward and close
    /// notifications reach this popup.
    /// </summary>
    public void GoShowAD()
    {
        if (Together.TGSDK.CouldShowAd(AD_UNIT_ID))
        {
            if(Together.TGSDK.GetCPImagePath(AD_UNIT_ID) != null)
            {
                Together.TGSDK.ShowCPView(AD_UNIT_ID);
                Together.TGSDK.ReportCPClose(AD_UNIT_ID);
            }
            BlSoundManager.Instance.PauseAll();
            Together.TGSDK.AdCloseCallback = AdClose;
            Together.TGSDK.AdRewardSuccessCallback = AdRewardSuccess;
            Together.TGSDK.ShowAd(AD_UNIT_ID);
        }
        else
        {
            Debug.Log("[TGSDK] Ad not ready");
        }
    }
}
