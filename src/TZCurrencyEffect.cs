/// <summary>
/// 좀비를 처치해 얻는 효소에 곱하는 배율: 효소 연구 (연구소), 효소 버프 아이템 (광고 보상), 피버 모드 보너스.
/// </summary>
public class TZCurrencyEffect
{
	#region Functions
	public static float GetIncreaseEnzymeMutiply()
	{
		float multiply = 1f;

		// 연구소 값은 퍼센트다: 25 는 ×1.25.
		int enzymeResearchLevel = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[(int)GNBDataTableLab.Type.EnzymeResearch];
		if (enzymeResearchLevel > 0)
		{
			multiply *= 1f + (float)BlSingleton<GNBDataManager>.Instance.labData[(int)GNBDataTableLab.Type.EnzymeResearch].data.ValueFinal() / 100f;
		}

		// 버프 값은 비율이다: 0.5 는 ×1.5.
		if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_EnzymeBuff))
		{
			multiply *= 1f + (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_EnzymeBuff);
		}

		ScenePlayManager scenePlayManager = TZSceneHelper.Scene();
		if (scenePlayManager != null && scenePlayManager.feverModeController != null)
		{
			multiply *= 1f + scenePlayManager.feverModeController.GetBonusEnzymeRate();
		}

		return multiply;
	}
	#endregion
}
