/*
 * Abstract base for hero stat views. Subclasses implement one refresh per stat, each given a
 * StringBuilder, and the two skill-ability refreshes also receive the skill record.
 */
using UnityEngine;
using System.Text;

public abstract class UIHeroViewInterface : MonoBehaviour
{
	public abstract void RefreshAttackRateText(StringBuilder strBuilder);
	public abstract void RefreshMagazineSizeText(StringBuilder strBuilder);
	public abstract void RefreshReloadTime(StringBuilder strBuilder);
	public abstract void RefreshSkillAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData);
	public abstract void RefreshSkillNextAbilityText(StringBuilder strBuilder, HeroDataTableSkillRecord heroSkillData);
	public abstract void RefreshSkillCoolTimeText(StringBuilder strBuilder);
}
