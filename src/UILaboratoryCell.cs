/*
 * Base for one laboratory upgrade row. A subclass supplies the lab type, a string key for the
 * title and the ability text, and this class runs three buttons that buy 1, 10 or 50 levels with
 * gold. Start reads the saved level, reloads lab data and fills every text. A purchase subtracts
 * gold, raises and clamps the level, saves it, reloads that lab's data row, records statistics,
 * and then redraws buttons and costs. Costs and max-level checks all read GNBDataManager.labData
 * indexed by the lab type, so that data must be loaded before they run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

using CodeStage.AntiCheat.ObscuredTypes;

public abstract class UILaboratoryCell : MonoBehaviour
{
    public UIDoubleTextButton m_cellButton;
    public UIDoubleTextButton m_cell10LevelUpButton;
    public UIDoubleTextButton m_cell50LevelUpButton;

    protected Image m_cellImage;
    public Text m_titleText;
    public Text m_abilityText;

    protected StringBuilder m_strBuilder;

    protected UILaboratoryLevelUpEffect m_levelUpEffect;

    protected int m_level;

    /// <summary>
    /// Set in Start, so OnEnable skips its reload on the first enable, which Unity runs before
    /// Start.
    /// </summary>
    protected bool m_bInitialize;

    public UISpreadButton m_spreadButton;

    protected abstract string AbilityValue();
    protected abstract GNBDataTableLab.Type LaboratoryType();
    protected abstract string LabCellName();

    /// <summary>
    /// Caches the image, the level-up effect and the builder before the subclass OnAwake hook runs.
    /// </summary>
    void Awake()
    {
        m_strBuilder = new StringBuilder();
        m_cellImage = GetComponent<Image>();
        m_levelUpEffect = GetComponentInChildren<UILaboratoryLevelUpEffect>();
        OnAwake();
    }

    protected virtual void OnAwake() { }

    void Start()
    {
        m_bInitialize = true;

        m_titleText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get(LabCellName()));

        m_cellButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("lab007"));
        m_cell10LevelUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm054"));
        m_cell50LevelUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm055"));

        // The saved level array and labData are both indexed by the lab type's integer value.
        m_level = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[(int)LaboratoryType()];

        // Reloading before OnStart and the refreshes makes the cost and ability reads below see
        // current data.
        BlSingleton<GNBDataManager>.Instance.ReloadLabData();

        OnStart();

        CheckButtonState();
        RefreshAllInfo();
    }    

    protected virtual void OnStart()
    {

    }

    void OnEnable()
    {        
        if(m_bInitialize)
        {
            BlSingleton<GNBDataManager>.Instance.ReloadLabData();
            RefreshAllInfo();
        }
            
    }


    /// <summary>
    /// Only button states change here, not texts; the laboratory layer calls this about once per
    /// second through its cell controller, so buttons follow the current gold.
    /// </summary>
    public void UpdateInfo()
    {
        
        CheckButtonState();
    }

    public void OnLevelUpButtonClicked()
    {        
        // The single-level button does nothing while the spread button reports it was opened by a
        // press; the 10- and 50-level buttons have no such check.
        if (m_spreadButton.isOpenByPressButton == true)
            return;
        OnLevelUpButtonClicked(1, GetRequireLevelUpCurrency());
    }

    public void On10LevelUpButtonClicked()
    {
        OnLevelUpButtonClicked(10, GetRequire10LevelUpCurrency());
    }

    public void On50LevelUpButtonClicked()
    {
        OnLevelUpButtonClicked(50, GetRequire50LevelUpCurrency());
    }
    
    /// <summary>
    /// Stops early if the tutorial rejects this action, gold is below the cost, or the level is
    /// already at max.
    /// </summary>
    protected void OnLevelUpButtonClicked(int levelUp, double requiredCurrency)
    {
        if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.SelectLabUpgradeItem, LaboratoryType()))
            return;
           
        if (CheckRequireCurrency(requiredCurrency) == false || CheckMaxLevel())
            return;

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_levelup_common(-3d).wav");

        // 재화 사용
        GameSaveDataResource resource = BlSingleton<GameSaveDataManager>.Instance.resource;
        resource.gold -= requiredCurrency;            

        // Adding 10 or 50 can pass the cap, so the next check clamps it: level 95 with max 100
        // plus 10 gives 105, which becomes 100.
        m_level += levelUp;

        // 마지막레벨값을 재적용
        if (CheckMaxLevel())
        {
            m_level = BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].maxLevel;            
        }            

        // 레벨 저장
        BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[(int)LaboratoryType()] = m_level;

        m_levelUpEffect.StartAnimation(1f);


        // 데이터 새로고침
        BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].LoadData(LaboratoryType(), m_level);
        // Statistics run after the data row is reloaded for the new level, so SetLabData receives
        // the new level's value.
        BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetUsedLabGold(LaboratoryType(), requiredCurrency);
        BlSingleton<StatisticsDataManager>.Instance.labStatistics.SetLabData(LaboratoryType(), BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].data.value);
        BlSingleton<StatisticsDataManager>.Instance.labStatistics.SetLabLevelUpCount(levelUp);

        // Buttons and texts refresh last because both read the reloaded costs and the reduced
        // gold.
        CheckButtonState();
        RefreshAllInfo();
    }        
              

    /// <summary>
    /// The three cost getters read totals already stored in the lab's data row for the next 1, 10
    /// or 50 levels.
    /// </summary>
    protected double GetRequireLevelUpCurrency()
    {
        return BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].totalRequiredCurrencyNext;
    }

    protected double GetRequire10LevelUpCurrency()
    {
        return BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].total10LevelUpRequiredCurrency;
    }

    protected double GetRequire50LevelUpCurrency()
    {
        return BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].total50LevelUpRequiredCurrency;
    }
    
    /// <summary>
    /// Gold equal to the cost passes; only gold strictly below it fails.
    /// </summary>
    protected bool CheckRequireCurrency(double requireCurrency)
    {
        bool bResult = true;
        if (BlSingleton<GameSaveDataManager>.Instance.resource.gold < requireCurrency)
        {
            bResult = false;
        }
        return bResult;
    }

    protected bool CheckMaxLevel()
    {
        return BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].IsMaxLevel(m_level);
    }

    /// <summary>
    /// Each button is interactable only if gold covers that button's own cost and the lab is below
    /// max level.
    /// </summary>
    protected void CheckButtonState()
    {
        if (CheckRequireCurrency(GetRequireLevelUpCurrency()) && CheckMaxLevel() == false)
        {
            m_cellButton.SetButtonInteractable(true, true);
        }
        else
        {
            m_cellButton.SetButtonInteractable(false, true);
        }

        if (CheckRequireCurrency(GetRequire10LevelUpCurrency()) && CheckMaxLevel() == false)
        {
            m_cell10LevelUpButton.SetButtonInteractable(true, true);
        }
        else
        {
            m_cell10LevelUpButton.SetButtonInteractable(false, true);
        }
        if (CheckRequireCurrency(GetRequire50LevelUpCurrency()) && CheckMaxLevel() == false)
        {
            m_cell50LevelUpButton.SetButtonInteractable(true, true);
        }
        else
        {
            m_cell50LevelUpButton.SetButtonInteractable(false, true);
        }
    }

    public void RefreshAllInfo()
    {
        RefreshRequireLevelUpCurrencyText(m_cellButton.ButtonText, GetRequireLevelUpCurrency());
        RefreshRequireLevelUpCurrencyText(m_cell10LevelUpButton.ButtonText, GetRequire10LevelUpCurrency());
        RefreshRequireLevelUpCurrencyText(m_cell50LevelUpButton.ButtonText, GetRequire50LevelUpCurrency());

        RefreshTextAbilityValue(AbilityValue());
    }

    void RefreshRequireLevelUpCurrencyText(Text uiText, double value)
    {
        string valueString;
        // At max level the cost text shows "0" instead of a formatted amount.
        if (!CheckMaxLevel())
            valueString = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(value);
        else
            valueString = "0";
        uiText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, valueString);
    }

    void RefreshTextAbilityValue(string abilityExplain)
    {
        // Clears the shared builder; AbilityValue also writes into m_strBuilder, but it has
        // already returned a string copy before this reuse.
        m_strBuilder.Length = 0;
        m_strBuilder.Append(abilityExplain);
        LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, m_strBuilder);
        m_abilityText.text = m_strBuilder.ToString();
    }

    /// <summary>
    /// Truncates the value in place to two decimals and reports whether the hundredths part is
    /// above 1, which subclasses use to pick a whole or a two-decimal percent. Example: 12.567
    /// becomes 1256, and 56 is above 1, so it returns true with 12.56; 12.0 gives 0, false and 12.
    /// </summary>
    protected bool IsContainPointValue(ref double amount)
    {
        bool bResult = false;
        amount = amount * 100;
        amount = System.Math.Floor(amount);
        if(amount % 100 > 1 )
        {
            bResult = true;
        }
        amount = amount * 0.01;
        return bResult;
    }

    protected struct CurrencyValue
    {
        public double totalValue;
        public double amountValue;
        public int exponentValue;        
    }
}
