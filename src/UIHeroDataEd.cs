/// <summary>
/// Formats Ed's stat lines for a hero panel as rich text appended to the caller's StringBuilder,
/// each method adding one line that ends with AppendLine. Labels and units come from
/// StringDataTable keys, base values from HeroDataTableDefinition, item bonuses from
/// HeroSkillEffectBoard and the duration bonus from the saved implant data for Ed, so each call
/// shows the current values.
/// </summary>
public class UIHeroDataEd : UIHeroViewInterface
{
	public override void RefreshAttackRateText( System.Text.StringBuilder strBuilder )
	{
		// Prints the tapping and auto-fire intervals as a range with at most one decimal; 0.12
		// prints as 0.1.
		strBuilder.AppendFormat( "{0} <color=#FFA500FF>{1:0.#} ~ {2:0.#} {3}</color>",
			BlSingleton<StringDataTable>.Instance.Get( "her021" ),
			BlSingleton<HeroDataTableDefinition>.Instance.Get( HeroScriptData.Identifier.Ed ).attackIntervalTapping,
			BlSingleton<HeroDataTableDefinition>.Instance.Get( HeroScriptData.Identifier.Ed ).attackIntervalAutoFire,
			BlSingleton<StringDataTable>.Instance.Get( "her022" ) );

		strBuilder.AppendLine();
	}

	public override void RefreshMagazineSizeText( System.Text.StringBuilder strBuilder )
	{
		// The bullet count is scaled by one plus the board's bonus for the three item levels, then
		// truncated: 20 with a 0.3 bonus gives 26.
		strBuilder.AppendFormat( "{0} <color=#C2C5A6FF>{1}</color>",
			BlSingleton<StringDataTable>.Instance.Get( "her025" ),
			(int)( BlSingleton<HeroDataTableDefinition>.Instance.Get( HeroScriptData.Identifier.Ed ).bulletAmount * ( 1f + BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue( HeroSkill.Type.Item_IncreaseMaxBullet_Level1, HeroSkill.Type.Item_IncreaseMaxBullet_Level2, HeroSkill.Type.Item_IncreaseMaxBullet_Level3 ) ) ) );
			
		strBuilder.AppendLine();
	}

	public override void RefreshReloadTime( System.Text.StringBuilder strBuilder )
	{
		// Fraction removed from the base reload time; 0.1 on a 3-second reload shows 2.7.
		float valueReduceReloadSpeed = (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue( HeroSkill.Type.Item_DecreaseReloadTime );

		strBuilder.AppendFormat( "{0} <color=#C2C5A6FF>{1} {2}</color>", 
			BlSingleton<StringDataTable>.Instance.Get( "her026" ),
			BlSingleton<HeroDataTableDefinition>.Instance.Get( HeroScriptData.Identifier.Ed ).reloadingTime * ( 1f - valueReduceReloadSpeed ),
			BlSingleton<StringDataTable>.Instance.Get( "her022" ) );

		strBuilder.AppendLine();
	}

	public override void RefreshSkillAbilityText( System.Text.StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData )
	{
		// The duration uses Ed's own implant category: a 4 s skill with 0.25 shows 5 s.
		float skillPlayTime = HeroSkill.SkillPlayTime( HeroScriptData.Identifier.Ed ) * ( 1f + (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value( GNBDataTableImplant.Category.SkillDuration_Ed ) );

		// The table entry places {0}, the duration, and {1}, the percentage formatted to two
		// decimals.
		strBuilder.AppendFormat( BlSingleton<StringDataTable>.Instance.Get( "her034" ), 
			skillPlayTime,
			string.Format( "<color=#ffA000>+{0:0.00}%</color>", heroSkillData.value ) );

		strBuilder.AppendLine();
	}

	public override void RefreshSkillNextAbilityText( System.Text.StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData )
	{
		// Shows the next level's percentage in its own colour inside the table's sentence.
		strBuilder.AppendFormat( BlSingleton<StringDataTable>.Instance.Get( "her020" ),
			string.Format( " <color=#FF4545>+{0:0.00}%</color> ", heroSkillData.value ) );

		strBuilder.AppendLine();
	}

	public override void RefreshSkillCoolTimeText( System.Text.StringBuilder strBuilder )
	{
		// The total cooldown for Ed, followed by the unit string.
		strBuilder.AppendFormat( "{0} <color=#FFA500FF>{1} {2}</color>",
			BlSingleton<StringDataTable>.Instance.Get( "her040" ),
			HeroSkill.CoolTimeTotal( HeroScriptData.Identifier.Ed ),
			BlSingleton<StringDataTable>.Instance.Get( "her041" ) );

		strBuilder.AppendLine();
	}
}
