/*
 * One row of the trophy list. Given a trophy index, it loads the saved and rewarded levels, the
 * progress value, and the goal and gem reward of the shared trophy data. It then shows either a
 * progress slider or a claim button. Update re-reads progress once per second so the slider and
 * button follow play. Claiming grants the gems with a crystal animation through the parent
 * UITrophyLayer, marks the level rewarded, advances the saved level, reloads that level's data and
 * saves both save files.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UITrophyCellData : MonoBehaviour
{
    UITrophyLayer m_tableUser;

    public Text m_nameText = null;
    public Text m_explainText = null;
    public Text m_rewardText = null;

    UITrophyAchievementImage m_levelImage;
    private BlImageSlider m_slider;
    public UILayerButton m_rewardButton;


    private int m_trophyID;
    private int m_trophyMaxLevel;
    private int m_trophyLevel;
    private StringBuilder m_strBuilder = new StringBuilder();
    /// <summary>
    /// Min and max spawn ranges passed to the crystal animation.
    /// </summary>
    private Vector2 m_crystalAnimationMinRange = new Vector2(100f, 0f);
    private Vector2 m_crystalAnimationMaxRange = new Vector2(-100f, -200f);

    // 트로피 현재 값(적용 완료)
    private double m_currentAmount; // 트로피 앞부분 지수 값
    private int m_currentExponent; // 트로피 지수 표시 값
    private double m_currentTotal; // 트로피 지수를 포함한 재화 총합
    // 트로피 다음 값
    private double m_goalAmount; // 트로피 앞부분 지수 값
    private int m_goalExponent; // 트로피 지수 표시 값
    private double m_goalTotal; // 트로피 지수를 포함한 재화 총합
    // 보상으로 받을 젬
    private int m_rewardGems;

    private float m_updateInfoLatency = 1f;
    /// <summary>
    /// Starts equal to the latency, so the first Update refreshes at once.
    /// </summary>
    private float m_updateInfoTimer = 1f;

    /// <summary>
    /// String ids are trp plus the trophy index and this offset, zero-padded to three digits. Index
    /// 2 gives trp006 for the name and trp021 for the explanation.
    /// </summary>
    private int m_offsetTrophyNameNumber = 4;
    private int m_offsetTrophyExplainNumber = 19;


    void Awake()
    {
        m_levelImage = GetComponentInChildren<UITrophyAchievementImage>();
        m_slider = GetComponentInChildren<BlImageSlider>();
        // Replaces any serialized reward button with the first UILayerButton on this object or its
        // children.
        m_rewardButton = GetComponentInChildren<UILayerButton>();
    }

    void Start()
    {
        // 부모 객체 탐색
        m_tableUser = GetComponentInParent<UITrophyLayer>();

        m_rewardButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("trp003"));
    }

    void Update()
    {
        m_updateInfoTimer += Time.deltaTime;

        if ( m_updateInfoTimer >= m_updateInfoLatency)
        {
            // Only progress, the slider and the button refresh here. The name, explanation and
            // reward texts change only through SetItemType or a claim.
            GetData(m_trophyID, m_trophyLevel);
            RefreshSliderText();
            CheckButtonState();
            // Subtracting instead of zeroing keeps the one-second rhythm when a frame overshoots.
            m_updateInfoTimer -= m_updateInfoLatency;
        }
    }

    /// <summary>
    /// Called by the table for each reused cell, so every field is reloaded from the index. The
    /// stars show the rewarded level, not the current level.
    /// </summary>
    public void SetItemType(int trophyID)
    {
        //트로피 카테고리를 저장하고 데이터를 갱신해줍니다.
        m_trophyID = trophyID;

        m_trophyLevel = BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.levelArray[trophyID];
        m_trophyMaxLevel = BlSingleton<GNBDataManager>.Instance.trophyData[trophyID].maxLevel;
        m_levelImage.ActiveAchievement(BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.rewardedLevelArray[m_trophyID]);
        GetData(m_trophyID, m_trophyLevel);
        CheckButtonState();
        RefreshAllText(); // Text 갱신
    }

    public void OnRewardButtonClick()
    {
        if(!CheckRequireGoal())
        {
            return;
        }

        // 동적 크리스탈 애니메이션 생성
        CreateDynamicCrystalAnimation(m_rewardGems);

        // 크리스탈 정보 갱신
        BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, m_rewardGems);
        BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetAcquiredCrystal(m_rewardGems);

        // 저장 정보 갱신
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.rewardedLevelArray[m_trophyID] = m_trophyLevel;

        // 트로피 최신 값으로 갱신
        m_trophyLevel++;
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.levelArray[m_trophyID] = m_trophyLevel;
        BlSingleton<StatisticsDataManager>.Instance.trophyData.SetTrophyAchievementLevel(1);
        // Reloads the shared trophy data at the new level, so GetData below reads the next goal
        // and reward.
        BlSingleton<GNBDataManager>.Instance.trophyData[m_trophyID].LoadData((TrophyType)m_trophyID, m_trophyLevel);

        // 갱신된 정보 저장
        BlSingleton<GameSaveDataManager>.Instance.FileSave();
        BlSingleton<StatisticsDataManager>.Instance.FileSave();

        // SFX
        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav");
        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_get_jewel(-6d).wav");

        // 트로피 정보 갱신
        m_levelImage.ActiveAchievement(BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.rewardedLevelArray[m_trophyID]);
        GetData(m_trophyID, m_trophyLevel);
        RefreshAllText();
        CheckButtonState();
    }

    private void GetData(int trophyID, int level)
    {
        if (level > m_trophyMaxLevel)
        {
            level = m_trophyMaxLevel;
        }

        // 현재 진행 상황
        m_currentTotal = BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[m_trophyID].value;
        // The saved progress total is split into a leading value and an exponent for display.
        CurrencyHelper.GetTotalCurrencyToExponential(m_currentTotal, out m_currentAmount, out m_currentExponent);

        // 다음 레벨 정보
        m_goalAmount = BlSingleton<GNBDataManager>.Instance.trophyData[trophyID].data.value;
        m_goalExponent = BlSingleton<GNBDataManager>.Instance.trophyData[trophyID].data.exponent;
        m_goalTotal = BlSingleton<GNBDataManager>.Instance.trophyData[trophyID].totalRequiredCurrency;

        // 보상으로 주어질 크리스탈 정보.
        m_rewardGems = BlSingleton<GNBDataManager>.Instance.trophyData[trophyID].data.rewardFactor;
    }

    private bool CheckRequireGoal()
    {
        bool retValue = true;

        // Claimable only when progress reaches the goal total and the level is not past the max.
        // With a goal of 1000, progress 900 fails and 1000 passes.
        if (m_currentTotal < m_goalTotal || m_trophyLevel > m_trophyMaxLevel)
        {
            retValue = false;
        }

        return retValue;
    }

    private void CheckButtonState()
    {
        // Claimable shows the button and hides the slider. Otherwise, the slider shows only while
        // the rewarded level is below the max, so a fully rewarded trophy shows neither.
        if (CheckRequireGoal())
        {
            m_rewardButton.gameObject.SetActive(true);
            m_slider.gameObject.SetActive(false);
        }
        else
        {
            m_rewardButton.gameObject.SetActive(false);
            if (BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.rewardedLevelArray[m_trophyID] < m_trophyMaxLevel)
            {
                m_slider.gameObject.SetActive(true);
            }
            else
            {
                m_slider.gameObject.SetActive(false);
            }
        }
    }

    private void RefreshAllText()
    {
        RefreshNameText(m_trophyID);
        RefreshExplainText(m_trophyID);
        RefreshSliderText();
        RefreshRewardGemsText();
    }

    private void RefreshNameText(int category)
    {
        // Resetting Length reuses the one builder shared by all the text methods.
        m_strBuilder.Length = 0;

        int stringNumber = category + m_offsetTrophyNameNumber;

        string value = string.Format("trp{0:000}", stringNumber);

        m_strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get(value));
        LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, m_strBuilder);

        m_nameText.text = m_strBuilder.ToString();
    }

    private void RefreshExplainText(int category)
    {
        m_strBuilder.Length = 0;
        // Once every level is rewarded, the explanation is blank. Otherwise, the localized text
        // serves as a format string with the goal value as argument 0.
        if( BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.rewardedLevelArray[m_trophyID] < m_trophyMaxLevel)
        {
            int stringNumber = category + m_offsetTrophyExplainNumber;

            string value = string.Format("trp{0:000}", stringNumber);

            m_strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get(value), BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(m_goalAmount, m_goalExponent));
            LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_B, m_strBuilder);

            m_explainText.text = m_strBuilder.ToString();
        }
        else
        {
            m_explainText.text = string.Empty;
        }
    }

    private void RefreshSliderText()
    {
        m_strBuilder.Length = 0;

        // Produces text of the form current / goal, each shown with its exponent mark.
        MakeExponentialText(m_strBuilder, m_currentAmount, m_currentExponent);
        m_strBuilder.Append(" / ");
        MakeExponentialText(m_strBuilder, m_goalAmount, m_goalExponent);

        //Slider 갱신
        m_slider.Value = (float)(m_currentTotal / m_goalTotal);
        LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, m_strBuilder);

        m_slider.Text = m_strBuilder.ToString();
    }

    private void RefreshRewardGemsText()
    {
        // The gem amount is hidden once every level has been rewarded.
        if (BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.rewardedLevelArray[m_trophyID] < m_trophyMaxLevel)
        {
            m_rewardText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, m_rewardGems.ToString());
        }
        else
        {
            m_rewardText.text = string.Empty;
        }
    }

    private void MakeExponentialText(StringBuilder strBuilder, double amount, int exponent)
    {
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(amount, exponent));
    }
    
    private void CreateDynamicCrystalAnimation(int amount)
    {
        // 해당 amount를 5크리스탈 단위로 나누고, 10 초과 할 경우 10으로 반환
        int crystalAmount = amount / 5;

        if (crystalAmount > 10)
        {
            crystalAmount = 10;
        }
        else if (amount % 5 > 0)
        {
            crystalAmount = 1;
        }

        if (m_tableUser != null)
        {
            // Spawns at the reward button's world position using the two range vectors.
            m_tableUser.DynamicCurrencyController.SpawnDynamicCurrency(0, crystalAmount, m_rewardButton.transform.position, m_crystalAnimationMinRange, m_crystalAnimationMaxRange);
        }
    }
}
