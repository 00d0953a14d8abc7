/// <summary>
/// Formats Amy's stat lines for a hero panel as rich text appended to the caller's StringBuilder,
/// each method adding one line that ends with AppendLine. Labels and units come from
/// StringDataTable keys, base values from HeroDataTableDefinition, item bonuses from
/// HeroSkillEffectBoard and the duration bonus from the saved implant data, so the text reflects
/// the state at the moment of the call.
/// </summary>
public class UIHeroDataAmy : UIHeroViewInterface
{
	public override void RefreshAttackRateText( System.Text.StringBuilder strBuilder )
	{
		// Shows the tapping and auto-fire intervals as a range with at most one decimal; 1.5 and 2
		// print as 1.5 ~ 2.
		strBuilder.AppendFormat( "{0} <color=#FFA500FF>{1:0.#} ~ {2:0.#} {3}</color>",
			BlSingleton<StringDataTable>.Instance.Get( "her021" ),
			BlSingleton<HeroDataTableDefinition>.Instance.Get( HeroScriptData.Identifier.Amy ).attackIntervalTapping,
			BlSingleton<HeroDataTableDefinition>.Instance.Get( HeroScriptData.Identifier.Amy ).attackIntervalAutoFire,
			BlSingleton<StringDataTable>.Instance.Get( "her022" ) );

		strBuilder.AppendLine();
	}

	public override void RefreshMagazineSizeText( System.Text.StringBuilder strBuilder )
	{
		// The base magazine size grows by the bonus the board returns for the three item levels
		// and is truncated to int: 30 bullets with a 0.25 bonus gives 37.5, shown as 37.
		strBuilder.AppendFormat( "{0} <color=#C2C5A6FF>{1}</color>", 
			BlSingleton<StringDataTable>.Instance.Get( "her025" ),
			(int)( BlSingleton<HeroDataTableDefinition>.Instance.Get( HeroScriptData.Identifier.Amy ).bulletAmount * ( 1f + BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue( HeroSkill.Type.Item_IncreaseMaxBullet_Level1, HeroSkill.Type.Item_IncreaseMaxBullet_Level2, HeroSkill.Type.Item_IncreaseMaxBullet_Level3 ) ) ) );
			
		strBuilder.AppendLine();
	}

	public override void RefreshReloadTime( System.Text.StringBuilder strBuilder )
	{
		// The reload time shrinks by this fraction, so a 0.2 reduction on a 2-second reload shows
		// 1.6.
		float valueReduceReloadSpeed = (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue( HeroSkill.Type.Item_DecreaseReloadTime );

		strBuilder.AppendFormat( "{0} <color=#C2C5A6FF>{1} {2}</color>", 
			BlSingleton<StringDataTable>.Instance.Get( "her026" ),
			BlSingleton<HeroDataTableDefinition>.Instance.Get( HeroScriptData.Identifier.Amy ).reloadingTime * (1 - valueReduceReloadSpeed),
			BlSingleton<StringDataTable>.Instance.Get( "her022" ) );

		strBuilder.AppendLine();
	}

	public override void RefreshSkillAbilityText( System.Text.StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData )
	{
		// The base skill duration is raised by Amy's implant fraction: 5 s with 0.1 gives 5.5 s.
		float skillPlayTime = HeroSkill.SkillPlayTime( HeroScriptData.Identifier.Amy ) * ( 1f + (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value( GNBDataTableImplant.Category.SkillDuration_Amy ) );

		// The table string sets the layout: {0} receives the duration and {1} the coloured
		// percentage with two decimals.
		strBuilder.AppendFormat( BlSingleton<StringDataTable>.Instance.Get( "her032" ), 
			skillPlayTime,
			string.Format( "<color=#ffA000>+{0:0.00}%</color>", heroSkillData.value ) );

		strBuilder.AppendLine();
	}

	public override void RefreshSkillNextAbilityText( System.Text.StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData )
	{
		// Only the percentage, with two decimals, is passed; the table text decides where it
		// appears.
		strBuilder.AppendFormat( BlSingleton<StringDataTable>.Instance.Get( "her020" ),
			string.Format( " <color=#FF4545>+{0:0.00}%</color> ", heroSkillData.value ) );

		strBuilder.AppendLine();
	}

	public override void RefreshSkillCoolTimeText( System.Text.StringBuilder strBuilder )
	{
		// The cooldown total comes from HeroSkill, and the unit text from the table.
		strBuilder.AppendFormat( "{0} <color=#FFA500FF>{1} {2}</color>",
			BlSingleton<StringDataTable>.Instance.Get( "her040" ),
			HeroSkill.CoolTimeTotal( HeroScriptData.Identifier.Amy ),
			BlSingleton<StringDataTable>.Instance.Get( "her041" ) );

		strBuilder.AppendLine();
	}
}
