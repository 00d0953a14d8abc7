/*
 * Shows the gold mine's level, gold rate, storage and three upgrade prices, and buys 1, 10 or 50
 * levels with enzyme. Start sets the button labels and draws once. Update redraws about once a
 * second so the prices and enabled states follow the enzyme balance. Each button passes its pack
 * size and mineData's price to the private OnLevelUpButtonClicked. That method checks the tutorial
 * gate, enzyme and max level, pays, clamps and stores the new level, reloads the mine data,
 * re-initializes the factory manager, saves and redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

/// <summary>
/// Gold mine upgrade row of the mine screen: levels the gold factory by 1, 10 or 50 paying enzyme
/// at GNBDataManager.mineData's prices (capped at the max level), saves the level and re-reads the
/// mine's rates.
/// </summary>
public class UIMineGoldCell : MonoBehaviour
{
    #region Members
    public UIDoubleTextButton m_cellButton;
    public UIDoubleTextButton m_cell10LevelUpButton;
    public UIDoubleTextButton m_cell50LevelUpButton;
    public Text m_abilityText;
    public UISpreadButton m_spreadButton;

    private StringBuilder m_strBuilder = new StringBuilder();
    /// <summary>
    /// Copy of the saved gold factory level. It is re-read from save data at every click and every
    /// Refresh.
    /// </summary>
    private int m_level;
    private float m_updateLatency = 1f;
    /// <summary>
    /// Starting the timer at the latency makes the first Update redraw immediately.
    /// </summary>
    private float m_updateTimer = 1f;
    #endregion

    #region Unity Functions
    void Start()
    {
        m_cellButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("her028"));
        m_cell10LevelUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm054"));
        m_cell50LevelUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm055"));
        Refresh();
    }

    void OnEnable()
    {
        // Resetting the timer to the full latency makes the first frame after re-enabling redraw
        // immediately.
        m_updateTimer = m_updateLatency;
    }

    void Update()
    {
        // Enzyme changes in battle while the screen is open, so the buttons follow it.
        m_updateTimer += Time.deltaTime;
        if (m_updateTimer >= m_updateLatency)
        {
            // Subtracting the latency keeps the overshoot, so the one-second rhythm does not
            // drift. For example, a timer of 1.03 leaves 0.03.
            m_updateTimer -= m_updateLatency;
            Refresh();
        }
    }
    #endregion

    #region Button Handlers
    public void OnLevelUpButtonClicked()
    {
        // A press that opened the spread menu does not also buy a level.
        if (m_spreadButton != null && m_spreadButton.isOpenByPressButton)
            return;
        // A single level costs totalRequiredCurrencyNext, the price at the current level.
        OnLevelUpButtonClicked(1, MineData().totalRequiredCurrencyNext);
    }

    public void On10LevelUpButtonClicked()
    {
        OnLevelUpButtonClicked(10, MineData().total10LevelUpRequiredCurrency);
    }

    public void On50LevelUpButtonClicked()
    {
        OnLevelUpButtonClicked(50, MineData().total50LevelUpRequiredCurrency);
    }
    #endregion

    #region Functions
    private GNBMineData MineData()
    {
        return BlSingleton<GNBDataManager>.Instance.mineData;
    }

    private void OnLevelUpButtonClicked(int levelUp, double requiredCurrency)
    {
        // While a tutorial step limits what the player may do, a disallowed upgrade is ignored.
        if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.SubMenu_Upgrade, GMBController.GNBButtonOrder.MineFactory))
            return;

        // The level is read fresh from save data, because other code may have changed it since the
        // last Refresh.
        m_level = BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel;
        if (CheckRequireCurrency(requiredCurrency) == false || MineData().IsMaxLevel(m_level))
            return;

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_levelup_common(-3d).wav");

        // The whole pack price is paid even when the max level cuts it short.
        BlSingleton<GameSaveDataManager>.Instance.resource.enzyme -= requiredCurrency;

        m_level += levelUp;
        // For example, at level 95 with the 10-pack, m_level becomes 105. It is replaced by
        // mineData.maxLevel when IsMaxLevel(105) holds.
        if (MineData().IsMaxLevel(m_level))
        {
            m_level = MineData().maxLevel;
        }
        BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel = m_level;

        // The mine data is reloaded first, so mineData's prices and max level match the new level
        // before the manager is re-initialized, the game is saved and Refresh reads the prices.
        BlSingleton<GNBDataManager>.Instance.ReloadMineData();
        BlSingleton<UIMineFactoryManager>.Instance.Initialize();
        BlSingleton<GameSaveDataManager>.Instance.FileSave();

        Refresh();
    }

    private bool CheckRequireCurrency(double requireCurrency)
    {
        // A balance exactly equal to the price is enough.
        return BlSingleton<GameSaveDataManager>.Instance.resource.enzyme >= requireCurrency;
    }

    private void Refresh()
    {
        m_level = BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel;
        bool bMaxLevel = MineData().IsMaxLevel(m_level);

        RefreshButton(m_cellButton, MineData().totalRequiredCurrencyNext, bMaxLevel);
        RefreshButton(m_cell10LevelUpButton, MineData().total10LevelUpRequiredCurrency, bMaxLevel);
        RefreshButton(m_cell50LevelUpButton, MineData().total50LevelUpRequiredCurrency, bMaxLevel);

        // Lv. n / gold per second / storage
        UIMineManager mine = VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance;
        m_strBuilder.Length = 0;
        m_strBuilder.AppendFormat("Lv. <color=#15D0FFff>{0}</color>\n", m_level);
        // generateTotalGoldPerSecond already includes the gold-mining item bonus, so the shown
        // rate changes as soon as the item starts or ends.
        m_strBuilder.AppendFormat("<color=#ffA000>+{0}</color>/{1}\n", BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(mine.generateTotalGoldPerSecond), BlSingleton<StringDataTable>.Instance.Get("her022"));
        // maxGoldNum is an obscured value, so it is cast to double before formatting.
        m_strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)mine.maxGoldNum));
        LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, m_strBuilder);
        m_abilityText.text = m_strBuilder.ToString();
    }

    // At max level the price reads "0" and the button stays off.
    private void RefreshButton(UIDoubleTextButton button, double requiredCurrency, bool bMaxLevel)
    {
        // Below max level, the price is formatted with exponent notation by ExpMarkDataTable.
        string valueString = bMaxLevel ? "0" : BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(requiredCurrency);
        button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, valueString);
        button.SetButtonInteractable(!bMaxLevel && CheckRequireCurrency(requiredCurrency), true);
    }
    #endregion
}
