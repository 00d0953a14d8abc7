/*
 * Formats Jason's stat lines for a hero panel as rich text appended to the caller's StringBuilder.
 * Unlike the other hero views, his attack rate, magazine and reload lines are fixed table strings
 * rather than numbers. His skill value multiplies the base duration directly, and the cooldown
 * method adds one or two awakening lines driven by the saved awakening count.
 */
using UnityEngine;

public class UIHeroDataJason : UIHeroViewInterface
{
	public override void RefreshAttackRateText( System.Text.StringBuilder strBuilder )
	{
		// The value part is a fixed table string, so no hero data is read.
		strBuilder.AppendFormat( "{0} <color=#FFA500FF>{1}</color>",
		                        BlSingleton<StringDataTable>.Instance.Get( "her021" ),
		                        BlSingleton<StringDataTable>.Instance.Get( "her039" ) );

		strBuilder.AppendLine();
	}

	public override void RefreshMagazineSizeText( System.Text.StringBuilder strBuilder )
	{
		strBuilder.AppendFormat( "{0} <color=#C2C5A6FF>{1}</color>",
		                        BlSingleton<StringDataTable>.Instance.Get( "her025" ),
		                        BlSingleton<StringDataTable>.Instance.Get( "her036" ) );

		strBuilder.AppendLine();
	}

	public override void RefreshReloadTime( System.Text.StringBuilder strBuilder )
	{
		strBuilder.AppendFormat( "{0} <color=#C2C5A6FF>{1}</color>",
		                        BlSingleton<StringDataTable>.Instance.Get( "her026" ),
		                        BlSingleton<StringDataTable>.Instance.Get( "her037" ) );

		strBuilder.AppendLine();
	}

	public override void RefreshSkillAbilityText( System.Text.StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData )
	{
		// Here the skill value is a multiplier on the duration, not a percentage: 5 s with 1.5
		// gives 7.5 s.
		float skillPlayTime = HeroSkill.SkillPlayTime( HeroScriptData.Identifier.Jason ) * heroSkillData.value;

		strBuilder.AppendFormat( BlSingleton<StringDataTable>.Instance.Get( "her031" ), 
		                        string.Format( "<color=#ffA000> {0}</color> ", skillPlayTime ) );

		strBuilder.AppendLine();
	}

	public override void RefreshSkillNextAbilityText( System.Text.StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData )
	{
		float skillPlayTime = HeroSkill.SkillPlayTime( HeroScriptData.Identifier.Jason ) * heroSkillData.value;

		// Appends the unit string after the next-level duration inside the coloured text.
		strBuilder.AppendFormat( BlSingleton<StringDataTable>.Instance.Get( "her020" ),
		                        string.Format( " <color=#FF4545>{0}</color> {1} ", skillPlayTime, BlSingleton<StringDataTable>.Instance.Get( "her022" ) ) );

		strBuilder.AppendLine();
	}

	public override void RefreshSkillCoolTimeText( System.Text.StringBuilder strBuilder )
	{
		strBuilder.AppendFormat( "{0} <color=#FFA500FF>{1} {2}</color>",
		                        BlSingleton<StringDataTable>.Instance.Get( "her040" ),
		                        HeroSkill.CoolTimeTotal( HeroScriptData.Identifier.Jason ),
		                        BlSingleton<StringDataTable>.Instance.Get( "her041" ) );
		strBuilder.AppendLine();

		// The count is cast to int before any checks.
		var awakenCount = (int)BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount;
		// With no awakenings, only the cooldown line is written.
		if( awakenCount > 0 )
		{
			// Clamping to 1..19 keeps the shown numbers between 2 and 20.
			awakenCount = Mathf.Clamp( awakenCount, 1, 19 );
			strBuilder.AppendFormat( BlSingleton<StringDataTable>.Instance.Get( "jasonAwaken1" ),
			                        awakenCount + 1 );
			strBuilder.AppendLine();
			// The second line is skipped at the cap. A count of 3 shows 4 and then 5, while 25 is
			// clamped to 19 and shows only 20.
			if( awakenCount < 19 )
			{
				strBuilder.AppendFormat( BlSingleton<StringDataTable>.Instance.Get( "jasonAwaken2" ),
				                        awakenCount + 2 );
				strBuilder.AppendLine();
			}
		}
	}
}
