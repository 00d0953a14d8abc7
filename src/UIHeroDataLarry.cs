/*
 * Appends one hero's stat and skill lines to a StringBuilder that the caller supplies, through the
 * UIHeroViewInterface overrides. Magazine size and reload time are computed from
 * HeroDataTableDefinition and then adjusted by item values read from HeroSkillEffectBoard. The
 * skill lines show a currency reward taken from the current scene's wave manager, scaled by the
 * skill record's value. Both skill methods use the same reward math, so the current-level and
 * next-level lines differ only in the record passed in.
 */
using System.Text;

public class UIHeroDataLarry : UIHeroViewInterface
{
	public override void RefreshAttackRateText(StringBuilder strBuilder)
	{
		// The auto-fire interval allows up to two decimals, while the tapping interval allows only
		// one.
		strBuilder.AppendFormat("{0} <color=#FFA500FF>{1:0.#} ~ {2:0.##} {3}</color>",
			BlSingleton<StringDataTable>.Instance.Get("her021"),
			BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Larry).attackIntervalTapping,
			BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Larry).attackIntervalAutoFire,
			BlSingleton<StringDataTable>.Instance.Get("her022"));
		strBuilder.AppendLine();
	}
	
	public override void RefreshMagazineSizeText(StringBuilder strBuilder)
	{
		// Capacity is bulletAmount scaled by one plus the board value for the three max-bullet
		// item levels, then truncated to an integer. For example, 30 bullets with 0.25 gives 37.5,
		// which shows as 37.
		strBuilder.AppendFormat("{0} <color=#C2C5A6FF>{1}</color>", 
			BlSingleton<StringDataTable>.Instance.Get("her025"), 
			(int)(BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Larry).bulletAmount * ( 1 + BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(
			                                                                           HeroSkill.Type.Item_IncreaseMaxBullet_Level1,
			                                                                           HeroSkill.Type.Item_IncreaseMaxBullet_Level2,
			                                                                           HeroSkill.Type.Item_IncreaseMaxBullet_Level3))));
		strBuilder.AppendLine();
	}

	public override void RefreshReloadTime(StringBuilder strBuilder)
	{
		// The reload item value is a fraction taken off the table time. For example, 2 seconds
		// with 0.1 shows 2 * (1 - 0.1) = 1.8.
		var implantValue = (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_DecreaseReloadTime);
		strBuilder.AppendFormat("{0} <color=#C2C5A6FF>{1} {2}</color>",
			BlSingleton<StringDataTable>.Instance.Get("her026"),
			BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Larry).reloadingTime * (1 - implantValue),
			BlSingleton<StringDataTable>.Instance.Get("her022"));
		strBuilder.AppendLine();
		// A second line formats delayTimeForFirstTappingAttack into the her038 table string, which
		// must contain {0}.
		strBuilder.AppendFormat("{0}",
			string.Format(BlSingleton<StringDataTable>.Instance.Get("her038"), BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Larry).delayTimeForFirstTappingAttack));
		strBuilder.AppendLine();
	}

	public override void RefreshSkillAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData)
	{
		// Needs a scene whose zombie manager has a wave manager. The minimum reward fields are
		// read again on every call.
		var caveWaveManager = TZSceneHelper.Scene().ZombieManager_Get().waveManager;

		// The reward is turned into a single total and scaled by one plus the skill value, so 0.5
		// gives 1.5 times the minimum reward. It is then split back into mantissa and exponent for
		// ExpMarkDataTable display.
		var totalReward = CurrencyHelper.GetExponentialCurrencyToTotal(caveWaveManager.minimumRewardEnzymeValue, caveWaveManager.minimumRewardExponent);
		totalReward *= 1f + heroSkillData.value;

		double mantissa;
		int exponent;
		CurrencyHelper.GetTotalCurrencyToExponential(totalReward, out mantissa, out exponent);

		// No implant duration bonus is applied here, so the table play time is shown unchanged.
		var skillTime = HeroSkill.SkillPlayTime(HeroScriptData.Identifier.Larry);

		strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("her035"), skillTime, string.Format("<color=#ffA000>{0}</color>", BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(mantissa, exponent)));
		strBuilder.AppendLine();
	}
    
	public override void RefreshSkillNextAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData)
	{
		// Repeats the reward math of RefreshSkillAbilityText on the next-level record the view
		// passes in. This keeps the current and next values directly comparable.
		var caveWaveManager = TZSceneHelper.Scene().ZombieManager_Get().waveManager;

		var totalReward = CurrencyHelper.GetExponentialCurrencyToTotal(caveWaveManager.minimumRewardEnzymeValue, caveWaveManager.minimumRewardExponent);
		totalReward *= 1f + heroSkillData.value;

		double mantissa;
		int exponent;
		CurrencyHelper.GetTotalCurrencyToExponential(totalReward, out mantissa, out exponent);

		strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("her020"), 
			string.Format(" <color=#FF4545>{0}</color>", BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(mantissa, exponent)));
		strBuilder.AppendLine();
	}

	public override void RefreshSkillCoolTimeText(StringBuilder strBuilder)
	{
		// The total cooldown comes from HeroSkill and is printed without a number format.
		strBuilder.AppendFormat("{0} <color=#FFA500FF>{1} {2}</color>",
			BlSingleton<StringDataTable>.Instance.Get("her040"),
			HeroSkill.CoolTimeTotal(HeroScriptData.Identifier.Larry),
			BlSingleton<StringDataTable>.Instance.Get("her041"));
		strBuilder.AppendLine();
	}
}
