/*
 * Draws one implant row from save data and the implant table, and changes that data when its
 * buttons are pressed. SetImpalntID stores the category, icon and popup, then calls Refresh.
 * Refresh reads the level from gnb_implant.levelList, the next price from GNBDataTableImplant and
 * the effect value from gnb_implant.Value. A level-up spends bio chips, raises the saved level,
 * reloads the hero, lab and mine data, and saves both files. It then redraws either the whole
 * table through the table user or only this row. The info button passes the row's current texts
 * and level to the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

/// <summary>
/// 임플란트 테이블의 한 줄: 아이콘, 이름, 레벨, 효과. 레벨업 버튼은 다음 레벨의 바이오칩을 내고 한 레벨 올리고,
/// 정보 버튼은 판매 팝업 (UIPopupImplantInfo) 을 연다.
/// </summary>
public class UIImplantCellData : MonoBehaviour
{
    #region Members
    public Image m_iconImage;
    public Text m_nameText;
    public Text m_levelText;
    public Text m_abilityText;
    public UIDoubleTextButton m_levelUpButton;

    /// <summary>
    /// Set through TableUser. When it is null, a level-up redraws only this row, so the other rows
    /// keep showing their old button states.
    /// </summary>
    private UIImplantTableUser m_tableUser;
    private UIPopupImplantInfo m_popupImplantInfo;
    private GNBDataTableImplant.Category m_implantType;
    private Sprite m_icon;
    /// <summary>
    /// Reused by every Refresh call; setting Length to 0 empties it before each rebuild.
    /// </summary>
    private StringBuilder m_strBuilder = new StringBuilder();

    // 이름은 imp006 부터, 효과 설명은 imp028 부터 종류 순서대로
    private const int NameStringOffset = 6;
    /// <summary>
    /// Keys are built as "imp" plus three digits. For example, category value 3 gives the name key
    /// imp009 and the effect key imp031.
    /// </summary>
    private const int AbilityStringOffset = 28;
    #endregion

    public UIImplantTableUser TableUser { set { m_tableUser = value; } }

    #region Public Interface
    /// <summary>
    /// Must run before either button is used, because Refresh and both handlers read the category
    /// stored here.
    /// </summary>
    public void SetImpalntID(GNBDataTableImplant.Category implantType, int openIndex, Sprite icon, UIPopupImplantInfo popupImplantInfo)
    {
        m_implantType = implantType;
        m_icon = icon;
        m_popupImplantInfo = popupImplantInfo;
        Refresh();
    }

    /// <summary> 레벨업 버튼 </summary>
    public void OnLevelUpButtonClick()
    {
        GameSaveDataGNBImplant implant = BlSingleton<GameSaveDataManager>.Instance.gnb_implant;
        int level = Level();
        // At max level, or with fewer chips than the price, the click changes nothing.
        // RequiredBioChip(level) is the price of reaching level + 1.
        if (IsMaxLevel(level) || implant.bioChip < RequiredBioChip(level))
            return;

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_levelup_common(-3d).wav");

        implant.bioChip -= RequiredBioChip(level);
        // levelList is indexed by the category's integer value.
        implant.levelList[(int)m_implantType] = level + 1;
        BlSingleton<StatisticsDataManager>.Instance.implantStatistics.SetImplantLevelUpCount(1);

        // 비용 할인 임플란트는 메뉴 가격에 바로 반영한다.
        BlSingleton<GNBDataManager>.Instance.ReloadHeroData();
        BlSingleton<GNBDataManager>.Instance.ReloadLabData();
        BlSingleton<GNBDataManager>.Instance.ReloadMineData();
        if (m_implantType == GNBDataTableImplant.Category.Wave_DecreaseNormalWaveInTier)
        { TZSceneHelper.Scene().GetZombieHealthBarController().InitializeWaveInfo(); }

        // Saving comes after the level, chips and reloaded data are all updated.
        BlSingleton<GameSaveDataManager>.Instance.FileSave();
        BlSingleton<StatisticsDataManager>.Instance.FileSave();

        // 바이오칩이 줄었으니 다른 줄의 버튼도 다시 그린다.
        if (m_tableUser != null)
            m_tableUser.UpdateTableList();
        else
            Refresh();
    }

    /// <summary> 정보 (판매) 버튼 </summary>
    public void OnInfoButtonClick()
    {
        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav");

        // 한 번도 켜진 적 없는 팝업은 켜질 때 Awake 에서 스스로 열린다.
        if (m_popupImplantInfo.rectTransform == null)
        {
            m_popupImplantInfo.gameObject.SetActive(true);
        }
        else
        {
            // A popup that was opened before is reset and shown again. Coroutines left over from
            // an earlier open or close are stopped before Open starts.
            m_popupImplantInfo.Reset();
            m_popupImplantInfo.gameObject.SetActive(true);
            m_popupImplantInfo.StopAllCoroutines();
            m_popupImplantInfo.Open();
        }
        // Runs in both branches. It passes the texts Refresh last wrote, so the popup matches the
        // row.
        m_popupImplantInfo.Initialize(m_tableUser, m_icon, m_nameText.text, m_levelText.text, m_abilityText.text, Level(), m_implantType);
    }
    #endregion

    #region Functions
    private int Level()
    {
        return BlSingleton<GameSaveDataManager>.Instance.gnb_implant.levelList[(int)m_implantType];
    }

    private bool IsMaxLevel(int level)
    {
        // Any level at or above the table's max counts as max.
        return level >= BlSingleton<GNBDataTableImplant>.Instance.GetMaxLevel(m_implantType);
    }

    private int RequiredBioChip(int level)
    {
        // Reads the table row for the next level. For example, at level 4 it returns the bio chips
        // listed for level 5.
        return BlSingleton<GNBDataTableImplant>.Instance.Get(m_implantType, level + 1).requiredBioChips;
    }

    private void Refresh()
    {
        int level = Level();
        bool bMaxLevel = IsMaxLevel(level);

        if (m_iconImage != null)
            m_iconImage.sprite = m_icon;

        m_nameText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get(string.Format("imp{0:000}", (int)m_implantType + NameStringOffset)));
        m_levelText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, string.Format("Lv. {0}", level));

        // 효과 값은 비율이고, 웨이브 감소 임플란트만 웨이브 수다.
        double value = BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(m_implantType);
        m_strBuilder.Length = 0;
        m_strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get(string.Format("imp{0:000}", (int)m_implantType + AbilityStringOffset)));
        // For example, a wave-decrease value of 2 shows "-2", while any other category with value
        // 0.125 shows "+12.5%".
        if (m_implantType == GNBDataTableImplant.Category.Wave_DecreaseNormalWaveInTier)
            m_strBuilder.AppendFormat(" <color=#ffA000>-{0}</color>", value);
        else
            m_strBuilder.AppendFormat(" <color=#ffA000>+{0}%</color>", System.Math.Round(value * 100.0, 2));
        LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_B, m_strBuilder);
        m_abilityText.text = m_strBuilder.ToString();

        if (m_levelUpButton != null)
        {
            // At max level the price reads "0" and the button is disabled. Otherwise the button is
            // enabled only when bio chips cover the next price.
            m_levelUpButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, bMaxLevel ? "0" : RequiredBioChip(level).ToString());
            m_levelUpButton.SetButtonInteractable(!bMaxLevel && BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip >= RequiredBioChip(level), true);
        }
    }
    #endregion
}
