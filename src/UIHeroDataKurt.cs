/*
 * Appends one hero's stat and skill lines to a StringBuilder that the caller supplies, through the
 * UIHeroViewInterface overrides. Each method writes one formatted line and ends it with
 * AppendLine. Clearing the builder and ordering the lines are left to the caller. Labels come from
 * StringDataTable keys, and numbers come from HeroDataTableDefinition, HeroSkill and saved implant
 * data.
 */
using System.Text;

public class UIHeroDataKurt : UIHeroViewInterface
{
	public override void RefreshAttackRateText(StringBuilder strBuilder)
	{
		// Shows the tapping interval and the auto-fire interval as a range, each with at most one
		// decimal. For example, 1.0 and 0.5 print as "1 ~ 0.5".
		strBuilder.AppendFormat("{0} <color=#FFA500FF>{1:0.#} ~ {2:0.#} {3}</color>",
			BlSingleton<StringDataTable>.Instance.Get("her021"),
			BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Kurt).attackIntervalTapping,
			BlSingleton<HeroDataTableDefinition>.Instance.Get(HeroScriptData.Identifier.Kurt).attackIntervalAutoFire,
			BlSingleton<StringDataTable>.Instance.Get("her022"));
		strBuilder.AppendLine();
	}

	public override void RefreshMagazineSizeText(StringBuilder strBuilder)
	{
		// Here the magazine size and the reload time (next method) are fixed table strings, not
		// values computed from hero data.
		strBuilder.AppendFormat("{0} <color=#C2C5A6FF>{1}</color>",
			BlSingleton<StringDataTable>.Instance.Get("her025"),
			BlSingleton<StringDataTable>.Instance.Get("her036"));
		strBuilder.AppendLine();
	}

	public override void RefreshReloadTime(StringBuilder strBuilder)
	{
		strBuilder.AppendFormat("{0} <color=#C2C5A6FF>{1}</color>",
			BlSingleton<StringDataTable>.Instance.Get("her026"),
			BlSingleton<StringDataTable>.Instance.Get("her037"));
		strBuilder.AppendLine();
	}

	public override void RefreshSkillAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData)
	{
		// The base skill time is stretched by the saved SkillDuration_Kurt implant value. For
		// example, 10 seconds with an implant value of 0.2 gives 10 * 1.2 = 12.
		var skillTime = HeroSkill.SkillPlayTime(HeroScriptData.Identifier.Kurt) * (1f + (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.SkillDuration_Kurt));
		// The table string is itself the format, so it must hold {0} for the time and {1} for the
		// bonus. The record value is printed as a percent with two decimals, so 5 becomes
		// "+5.00%".
		strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("her033"), skillTime, string.Format("<color=#ffA000>+{0:0.00}%</color>", heroSkillData.value));
		strBuilder.AppendLine();
	}

	public override void RefreshSkillNextAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData)
	{
		// The next-level record's value goes into the her020 format, with spaces around the
		// coloured part so it sits inside the table sentence.
		strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("her020"), string.Format(" <color=#FF4545>+{0:0.00}%</color> ", heroSkillData.value));
		strBuilder.AppendLine();
	}

	public override void RefreshSkillCoolTimeText(StringBuilder strBuilder)
	{
		// The total cooldown from HeroSkill is printed between the her040 label and the her041
		// unit, with no number format.
		strBuilder.AppendFormat("{0} <color=#FFA500FF>{1} {2}</color>",
			BlSingleton<StringDataTable>.Instance.Get("her040"),
			HeroSkill.CoolTimeTotal(HeroScriptData.Identifier.Kurt),
			BlSingleton<StringDataTable>.Instance.Get("her041"));
		strBuilder.AppendLine();
	}

}
