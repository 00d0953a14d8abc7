/*
 * Offers an enzyme buff in the item shop that the player pays for by watching a rewarded ad
 * instead of spending currency. RefreshData loads the buff's duration and multiplier from the
 * system table, and the text methods read those values while asking HeroSkillEffectBoard whether
 * the buff is already running, so they can show either the offer or the time left. UseItem starts
 * the ad through Together.TGSDK. The shared m_bButtonInteraction flag stays false from the start
 * of the ad until a close or reward callback runs, which keeps CheckItemUseable and
 * CheckButtonState reporting the button as disabled. A successful reward sends an analytics event,
 * restores the game state and then activates the buff through ItemManager.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;

public class UIItemEnzymeBuffData : UIItemData
{
	private double m_amountCurrency;
	private int m_exponentCurrency;
    private int m_requireGems = 100;
    private int m_requireData = 25000;
    /// <summary>
    /// Scene id shared by the CouldShowAd checks and the ShowAd call, so both refer to the same ad
    /// placement.
    /// </summary>
    const string TGSceneID = "YOUR_TGSDK_SCENE_ID";

    private ItemShopType m_itemType = ItemShopType.EnzymeBuffWithAd;
	private int m_order;
	/// <summary>
	/// Both are filled only by RefreshData; until it runs they stay 0 and ItemExplain shows zeros.
	/// </summary>
	private int m_bDuration;
	private double m_buffMultiply;
	/// <summary>
	/// False while an ad is open: StartWatchAdvertisement clears it and EndWatchAdvertisement sets
	/// it again, which blocks repeated taps.
	/// </summary>
	private bool m_bButtonInteraction = true;

	public UIItemEnzymeBuffData()
	{
		// Price-table ids are one higher than the ItemShopType value, and the table order is made
		// zero-based; a table order of 3 gives m_order 2.
		m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)m_itemType + 1).order - 1;
	}

	public double AmountCurrency { get { return m_amountCurrency; } set { m_amountCurrency = value; } }
	public int ExponentCurrentcy { get { return m_exponentCurrency; } set { m_exponentCurrency = value; } }
    public int RequireGems
    {
        get
        {
            // Shop ids other than the two handled here give a price of 0.
            if (GarleVex.Instance.shopID == (int)IndiePlatformType.TaptapAOS)
            {
                return m_requireGems;
            }
            else if (GarleVex.Instance.shopID == (int)IndiePlatformType.NetmarbleAOS)
            {
                // 100 × 250 = 25000 on NetmarbleAOS, the same figure as m_requireData.
                return m_requireGems * 250;
            }
            return 0;
        }
    }
    public int RequireData { get { return m_requireData; } }
    public ItemShopType itemType { get { return m_itemType; } }
    /// <summary>
    /// This item has no tickets and is always enabled; the IsEnable setter discards the value it is
    /// given.
    /// </summary>
    public int TicketCount { get { return 0; } }
    public bool IsEnable { get { return true; } set { return; } }
    public int order { get { return m_order; } set { m_order = value; } }

    public void OnApplicationPause(bool pauseState)
    {
    }

    public string ItemName(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm046"));
		return strBuilder.ToString();
	}

	public string ItemExplain(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		// Before the buff runs, the text shows both duration and percent; while it runs, only the
		// percent. The multiplier is shown ×100, so 0.5 reads as 50.
		if (!BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_EnzymeBuff))
			strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm047"), m_bDuration, m_buffMultiply * 100);
		else
			strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm048"), m_buffMultiply * 100);

		return strBuilder.ToString();
	}

	public void RefreshData()
	{
		m_bDuration = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.EnzymeBuffDuration).value;
		m_buffMultiply = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.EnzymeBuffMultiplier).value;
	}

	public bool CheckItemUseable()
	{
      
        //보상형 광고 공통위치
        bool available = true;

        // The item is unavailable while the buff is already active, while the SDK reports no ad
        // ready, or while an earlier ad is still open.
        if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_EnzymeBuff) || !Together.TGSDK.CouldShowAd(TGSceneID) || !m_bButtonInteraction)
        {
            available = false;
        }

        return available;
    }

    public bool CheckItemEnable()
	{
		return true;
	}

	public void UseItem()
    {
        // When no ad is ready, nothing happens and no state changes.
        if (Together.TGSDK.CouldShowAd(TGSceneID))
        {
            StartWatchAdvertisement();
        }
    }

    private void AdRewardSuccess(string msg)
    {
        // Player state is set to 1 only while it is still None; any other state is left alone.
        if (BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.playerState == GameSaveDataNPCInfoStatistics.eNPCInfoStatistics.None)
        {
            BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetPlayerState(1);
        }

        System.Collections.Generic.Dictionary<string, string> dicEvtValues = new System.Collections.Generic.Dictionary<string, string>();
        // The event carries the running total of watched video ads taken from statistics.
        dicEvtValues.Add("total", BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.totalWatchedVideoAds.ToString());
        AppsFlyer.trackRichEvent("event_get_reward", dicEvtValues);

        // UI, sound and pause are restored before the buff starts, so the reward path does its own
        // cleanup.
        EndWatchAdvertisement(string.Empty);

        BlSingleton<ItemManager>.Instance.Activate(HeroSkill.Type.Item_EnzymeBuff);
    }

    private void StartWatchAdvertisement()
    {
        m_bButtonInteraction = false;

        UIInGameLoadingController.Show();
        // Callbacks are set before ShowAd so that closing the ad and earning the reward both end
        // in EndWatchAdvertisement; they replace any handlers set earlier on the shared SDK
        // object.
        Together.TGSDK.AdCloseCallback = EndWatchAdvertisement;
        Together.TGSDK.AdRewardSuccessCallback = AdRewardSuccess;
        Together.TGSDK.ShowAd(TGSceneID);
        // Sound is muted and the game paused for the ad; EndWatchAdvertisement undoes both,
        // setting volume to 1 rather than to any earlier level.
        BlSoundManager.Instance.MasterVolume = 0;
        BlSystemInfo.PauseOn();
    }

    private void EndWatchAdvertisement(string msg)
    {
        m_bButtonInteraction = true;

        UIInGameLoadingController.Hide();
        BlSoundManager.Instance.MasterVolume = 1f;
        BlSystemInfo.PauseOff();
        Screen.orientation = ScreenOrientation.Portrait;
    }

    public void SetItemIconImage(Image iconImage, UIImageList iconList)
	{
		// The icon list is indexed by the ItemShopType value.
		iconImage.sprite = iconList.Images[(int)m_itemType];
	}

	public void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button)
	{
		button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, ItemButtonTitleText());
		button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
	}

	private string ItemButtonTitleText()
	{
		string ret;

		if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_EnzymeBuff))
			ret = BlSingleton<StringDataTable>.Instance.Get("itm049");
		else
			ret = BlSingleton<StringDataTable>.Instance.Get("itm052");

		return ret;
	}

	public string ItemButtonContextText(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;

		// Active-buff text uses the remaining time divided by 60 with no decimals; 170 gives 2.83
		// and shows as "3".
		if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_EnzymeBuff))
		{
			float remainingTime = BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.RemainingTime(HeroSkill.Type.Item_EnzymeBuff);
			remainingTime /= 60f;
			strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm050"), remainingTime.ToString("0"));
		}
		else
			strBuilder.Append(string.Empty);

		return strBuilder.ToString();
	}

	public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition)
	{
		// The Vector2 parameters are struct copies, so these edits reach only the positions
		// assigned below and never the caller's values.
		buttonTextPosition.y = -12;
		button.ButtonText.alignment = TextAnchor.MiddleCenter;
		button.buttonTextTM.localPosition = buttonTextPosition;

		if (!BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_EnzymeBuff))
		{
			// The title moves only when no buff is active; otherwise the caller's title position
			// is used as given.
			buttonTitlePosition.x = -2;
			buttonTitlePosition.y = 5;
		}

		button.secondTextTM.localPosition = buttonTitlePosition;

		// The currency icon is always hidden, because no currency is spent.
		currencyIconImage.SetImageWithAlpha(0, 0);
	}

	public void CheckButtonState(UIDoubleTextButton button)
	{
		// Ad items use sprite 4 when usable and 5 when not.
		int imageIndex = 4;

		if (CheckItemUseable())
			button.SetButtonInteractable(true);
		else
		{
			button.SetButtonInteractable(false);
			imageIndex += 1;
		}

		button.ImageList.SetImage(imageIndex, false, 1);
	}
}
