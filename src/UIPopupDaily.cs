/*
 * Popup for the daily diamond reward. InitializeDaily fills the text, and the confirm button or
 * Escape grants the reward once, updates the saved day count and closes with the scale transition,
 * after which the popup destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupDaily : UIPopup
{
    [SerializeField]
    UILayerButton m_confirmButton;
	[SerializeField]
	protected Text m_contextText;
    [SerializeField]
    Text m_rewardText;

    DroneAdRewardType m_rewardType;
    double m_rewardTotalAmount;

    public UIDailyEvent.DailyEventType type;
    protected override void SetPopupTitleText(Text text)
    {
        text.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("dailyDiamondTitle"));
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
	/// Escape claims the reward too; there is no separate way to dismiss.
	/// </summary>
	void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // RewardButton
            OnRewardButtonClicked();
        }
    }

    public void InitializeDaily()
    {
        SetPopUpContextText();
    }

    public void OnRewardButtonClicked()
    {
        // Stops a second grant while the close transition is still running.
        if (m_bClosing)
            return;

        // 일일 다이아 보상 지급
        BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 30);

        // 유효기간 초과되거나 보상을 받을 경우
        BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasDailyDiamond = false;
        // The save is written right after the grant and the counter change, before the daily event
        // is removed and the popup closes.
        BlSingleton<GameSaveDataManager>.Instance.systemInfo.leftDiamondDays -= 1;

        BlSingleton<GameSaveDataManager>.Instance.FileSave();

        BlSingleton<OfflineController>.Instance.RemoveUIDailyEvent();
        Close();
    }

    void SetPopUpContextText()
    {
        m_contextText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("monthCardReward"));
        // Shows the days left after this claim: with leftDiamondDays at 30 the text shows 29,
        // which matches the value after the click.
        m_rewardText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, string.Format(BlSingleton<StringDataTable>.Instance.Get("monthCardLeftDays"), (int)BlSingleton<GameSaveDataManager>.Instance.systemInfo.leftDiamondDays - 1));
    }
}
