/*
 * Drives a hero detail panel: portrait, name, level, weapon stats, skill stats and three level-up
 * buttons (single, 10 and 50 levels). SetHeroType stores the hero type with its character and
 * skill records, then repaints every section. The partial Refresh methods, and the overloads that
 * take a new record, let callers update one section after an upgrade. Lines that depend on the
 * hero are delegated to an m_heroTextData entry, which appends into the shared m_strBuilder. The
 * button methods only set images, texts and interactability; the caller decides costs and upgrade
 * state.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIHeroDataView : MonoBehaviour
{
    [SerializeField]
    private UIImageList m_heroImage;
    [SerializeField]
    private Text        m_heroNameText;

    [SerializeField]
    private Text        m_heroLevelText;
    [SerializeField]
    private Text        m_heroDataText;

    [SerializeField]
    private UIImageList m_heroSkillImage;
    [SerializeField]
    private Text        m_heroSkillNameText;
    [SerializeField]
    private Text        m_heroSkillDataText;


    [SerializeField]
    private UIDoubleTextButton m_levelUpButton;

    [SerializeField]
    private UIDoubleTextButton m_10LevelUpButton;

    [SerializeField]
    private UIDoubleTextButton m_50LevelUpButton;

    [SerializeField]
    private UIHeroLevelUpEffect m_weaponLevelUpEffect;

    [SerializeField]
    private UIHeroLevelUpEffect m_skillLevelUpEffect;
    
    /// <summary>
    /// Holds one text writer per hero, in identifier order, with index 0 serving identifier 1.
    /// Every hero that can be shown needs an entry, or the lookups below go out of range.
    /// </summary>
    [SerializeField]
    private UIHeroViewInterface[] m_heroTextData;

    
    HeroScriptData.Identifier        m_heroType;
    HeroDataTableCharactersRecord    m_heroCharacterData;
    HeroDataTableSkillRecord         m_heroSkillData;

    /// <summary>
    /// Scratch buffer reused by every Refresh text method. Each method clears it first and copies
    /// it out with ToString before the next method starts, so these methods must not be nested.
    /// </summary>
    StringBuilder m_strBuilder = new StringBuilder();

    /// <summary>
    /// Grey tint applied to the portrait of heroes that are not yet opened.
    /// </summary>
    Color m_disableColor = new Color(0.3f, 0.3f, 0.3f, 1);
    
    public void SetHeroType(HeroScriptData.Identifier heroType, HeroDataTableCharactersRecord heroData, HeroDataTableSkillRecord heroSkillData)
    {
        // The records must be stored before RefreshAllText runs, because the refresh methods read
        // them.
        m_heroType       = heroType;
        m_heroCharacterData = heroData;
        m_heroSkillData  = heroSkillData;

        var heroIndex = (int)m_heroType;

        SetHeroImage(heroIndex);

        RefreshAllText();
    }

    public void SetHeroImage(int heroIndex)
    {
        // Image lists are zero-based while hero identifiers start one higher, so identifier 1
        // shows image 0.
        m_heroImage.SetImage(heroIndex - 1, false, 1);
        
        // Stops any level-up effect still playing for the previously shown hero.
        m_weaponLevelUpEffect.StopEffect();
        m_skillLevelUpEffect.StopEffect();

        // The opened flags are indexed by the raw identifier, without the minus-one shift used for
        // images.
        if (!BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[heroIndex])
        {
            m_heroImage.image.color = m_disableColor;
            return;
        }

        m_heroImage.image.color = Color.white;
    }

    public void SetButtonImage(UIHeroLayer.UpgradeState state)
    {
        // Re-enables the button, because the disable methods switch interactable off.
        m_levelUpButton.UIButton.interactable = true;

        m_levelUpButton.ImageList.SetImage((int)state, false, 1);
        // The state picks the label key: its integer value plus 28, written in three digits. So
        // state 0 reads "her028" and state 2 reads "her030".
        m_levelUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B,
            BlSingleton<StringDataTable>.Instance.Get(string.Format("her{0:000}", (int)state + 28)));
    }

    public void Set10UpgradeButtonImage()
    {
        m_10LevelUpButton.UIButton.interactable = true;

        m_10LevelUpButton.ImageList.SetImage(0, false, 1);
        m_10LevelUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm054"));
    }

    public void Set50UpgradeButtonImage()
    {
        m_50LevelUpButton.UIButton.interactable = true;

        m_50LevelUpButton.ImageList.SetImage(0, false, 1);
        m_50LevelUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm055"));
    }

    public void SetDisableButtonImage()
    {
        m_levelUpButton.UIButton.interactable = false;

        // Only the image and interactability change here; the label text is left as it was.
        m_levelUpButton.ImageList.SetImage((int)UIHeroLayer.UpgradeState.Disabled, false, 1);
    }

    public void SetDisableButtonImageWithText(UIHeroLayer.UpgradeState state)
    {
        // The image switches to the Disabled state, while the label set below still follows the
        // passed state.
        SetDisableButtonImage();

        // 활성화 상태 텍스트로 변경 
        m_levelUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, 
            BlSingleton<StringDataTable>.Instance.Get(string.Format("her{0:000}", (int)state + 28)));
    }

    public void SetDisable10UpgradeButtonImage()
    {
        // The 10 and 50 variants also rewrite their fixed labels after disabling, unlike the
        // single-level method.
        m_10LevelUpButton.UIButton.interactable = false;

        m_10LevelUpButton.ImageList.SetImage((int)UIHeroLayer.UpgradeState.Disabled, false, 1);
        m_10LevelUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm054"));
    }

    public void SetDisable50UpgradeButtonImage()
    {
        m_50LevelUpButton.UIButton.interactable = false;

        m_50LevelUpButton.ImageList.SetImage((int)UIHeroLayer.UpgradeState.Disabled, false, 1);
        m_50LevelUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm055"));
    }

    public void SetDisableButtonImageWithDoneUpgrade()
    {
        // Shows a cost of "0" on all three buttons, and the her028 label on the main one. Only the
        // main button is made non-interactable here; the 10 and 50 buttons keep their current
        // interactability.
        SetDisableButtonImage();

        m_levelUpButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, "0");
        m_levelUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("her028"));
        
        m_10LevelUpButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, "0");
        m_10LevelUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm054"));

        m_50LevelUpButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, "0");
        m_50LevelUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm055"));
    }
    
    public void PlayWeaponLevelUpEffect()
    {
        // Both effects are told which hero is shown, so m_heroType must already be set by
        // SetHeroType.
        m_weaponLevelUpEffect.PlayLevelUpEffect(m_heroType, 0.5f);
    }

    public void PlaySkillLevelUpEffect()
    {
        m_skillLevelUpEffect.PlayLevelUpEffect(m_heroType, 0.5f);
    }

    public void RefreshAllText()
    {
        // The name is written first, then the weapon section, then the skill section. Each clears
        // and reuses m_strBuilder on its own.
        RefreshHeroNameText();

        RefreshWeaponInfo();

        RefreshSkillInfo();
    }

    public void RefreshWeaponInfo()
    {
        RefreshHeroLevelText();

        RefreshHeroDataText();
    }

    public void RefreshWeaponInfo(HeroDataTableCharactersRecord weaponInfo)
    {
        // Replaces the stored character record, for example after a level-up, so later refreshes
        // also use the new record.
        m_heroCharacterData = weaponInfo;

        RefreshWeaponInfo();
    }

    public void RefreshSkillInfo()
    {
        RefreshHeroSkillNameText();

        RefreshHeroSkillDataText();
    }

    public void RefreshSkillInfo(HeroDataTableSkillRecord skillInfo)
    {
        m_heroSkillData = skillInfo;

        RefreshSkillInfo();
    }
    
    private string GetStringCurrency(double amountEnzyme, int exponentEnzyme)
    {
        return LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(amountEnzyme, exponentEnzyme));
    }

    /// <summary>
    /// Formats a total that is already combined; the other overload takes a mantissa and exponent
    /// pair instead.
    /// </summary>
    private string GetStringCurrency(double totalEnzyme)
    {
        return LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(totalEnzyme));
    }

    public void RefreshButtonCurrency(double totalEnzyme)
    {
        // Only the cost text changes; image and interactability are set by the button methods.
        m_levelUpButton.ButtonText.text = GetStringCurrency(totalEnzyme);
    }

    public void Refresh10LevelUpButtonCurrency(double totalEnzyme)
    {
        m_10LevelUpButton.ButtonText.text = GetStringCurrency(totalEnzyme);
    }

    public void Refresh50LevelUpButtonCurrency(double totalEnzyme)
    {
        m_50LevelUpButton.ButtonText.text = GetStringCurrency(totalEnzyme);
    }

    private void RefreshHeroNameText()
    {
        m_strBuilder.Length = 0;

        // Name keys are the identifier plus one, written in three digits: identifier 1 reads
        // "her002".
        var heroIndex = (int)m_heroType + 1;
        var heroNameStr = string.Format("her{0:000}", heroIndex);

        m_strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get(heroNameStr));
        // SetFontSize wraps the builder's contents in place, before ToString copies them out.
        LanguageFontSizeDataTable.SetFontSize(FontSizeType.Big_A, m_strBuilder);

        m_heroNameText.text = m_strBuilder.ToString();
    }

    private void RefreshHeroLevelText()
    {
        m_strBuilder.Length = 0;
        
        m_strBuilder.AppendFormat("Lv.<color=#1396E6FF>{0:0}</color>", m_heroCharacterData.level);
        LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, m_strBuilder);

        m_heroLevelText.text = m_strBuilder.ToString();
    }

    private void RefreshHeroDataText()
    {
        var currentLevel = m_heroCharacterData.level;

        m_strBuilder.Length = 0;

        double curMantissa;
        int    curExponent;

        // Damage is computed as a total from relative damage and exponent, then split into
        // mantissa and exponent for display.
        var curDamage = WeaponNewController.GetDamageNormal(m_heroCharacterData.attackRelativeDamage, m_heroCharacterData.attackExponent);
        CurrencyHelper.GetTotalCurrencyToExponential(curDamage, out curMantissa, out curExponent);

        m_strBuilder.AppendFormat("{0} <color=#FFA500FF>{1}</color>", BlSingleton<StringDataTable>.Instance.Get("her019"), BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(curMantissa, curExponent));
        m_strBuilder.AppendLine();

        // At the maximum upgrade level the next-level preview is skipped, so no record for level +
        // 1 is fetched.
        if (currentLevel < BlSingleton<HeroDataTableCharacters>.Instance.GetMaxUpgradeLevel(m_heroType))
        {
            var nextHeroData = BlSingleton<HeroDataTableCharacters>.Instance.Get(m_heroType, currentLevel + 1);
            var nextDamage   = WeaponNewController.GetDamageNormal(nextHeroData.attackRelativeDamage, nextHeroData.attackExponent);
            
            // The current-damage variables are reused for the next-level value, because the
            // current line has already been written.
            CurrencyHelper.GetTotalCurrencyToExponential(nextDamage, out curMantissa, out curExponent);

            m_strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("her020"), string.Format(" <color=#FF4545>{0}</color>", BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(curMantissa, curExponent)));
            m_strBuilder.AppendLine();
        }

        // The hero's own writer inserts its attack-rate line between the damage lines and the
        // critical line.
        m_heroTextData[(int)m_heroType - 1].RefreshAttackRateText(m_strBuilder);

        // Critical and penetration print with up to two decimals and a percent sign. For example,
        // 12.5 shows "12.5%" and 5 shows "5%".
        m_strBuilder.AppendFormat("{0} <color=#FFA500FF>{1:0.##}%</color>", BlSingleton<StringDataTable>.Instance.Get("her023"), BlSingleton<HeroDataTableDefinition>.Instance.Get(m_heroType).critical);
        m_strBuilder.AppendLine();
        m_strBuilder.AppendFormat("{0} <color=#FFA500FF>{1:0.##}%</color>", BlSingleton<StringDataTable>.Instance.Get("her024"), BlSingleton<HeroDataTableDefinition>.Instance.Get(m_heroType).penetration);
        m_strBuilder.AppendLine();

        LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, m_strBuilder);
        m_heroDataText.text = m_strBuilder.ToString();
    }

    private void RefreshHeroSkillNameText()
    {
        m_strBuilder.Length = 0;

        // The skill icon uses the same zero-based shift as the portrait.
        m_heroSkillImage.SetImage((int)m_heroType - 1, false, 1);

        m_strBuilder.AppendFormat("<color=#8E8E73FF>Lv.</color><color=#1396E6FF>{0:0}</color> ", m_heroSkillData.level);
        
        var heroIndex    = (int)m_heroType - 1;
        // Skill name keys are the identifier minus one, plus 14: identifier 1 reads "her014".
        var skillNameStr = string.Format("her{0:000}", heroIndex + 14);

        m_strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get(skillNameStr));
        LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, m_strBuilder);

        m_heroSkillNameText.text = m_strBuilder.ToString();
    }

    private void RefreshHeroSkillDataText()
    {
        m_strBuilder.Length = 0;

        // The lines come in this order: current ability, next-level ability while below the
        // skill's max level, cooldown, then the unlock requirement if it is not met.
        m_heroTextData[(int)m_heroType - 1].RefreshSkillAbilityText(m_strBuilder, m_heroSkillData);

        if (m_heroSkillData.level < BlSingleton<HeroDataTableSkill>.Instance.GetMaxUpgradeLevel(m_heroType))
        {
            var nextSkillData = BlSingleton<HeroDataTableSkill>.Instance.Get(m_heroType, m_heroSkillData.level + 1);
            m_heroTextData[(int)m_heroType - 1].RefreshSkillNextAbilityText(m_strBuilder, nextSkillData);
        }

        m_heroTextData[(int)m_heroType - 1].RefreshSkillCoolTimeText(m_strBuilder);

        // When the unlock level check fails, the requirement line formats this hero's
        // heroUnlockRequireLevel entry, indexed by the raw identifier.
        if (!GNBDataManager.CheckRequireJasonLevel((int)m_heroType))
        {
            m_strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("requireJasonLevel"), BlSingleton<GNBDataManager>.Instance.heroUnlockRequireLevel[(int)m_heroType]);
            m_strBuilder.AppendLine();
        }

        // Font size is applied once, after every skill line has been appended.
        LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, m_strBuilder);

        m_heroSkillDataText.text = m_strBuilder.ToString();
    }
}
