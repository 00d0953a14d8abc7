/*
 * Runs a timed penetration-chance skill, counting its remaining time down in this hero's saved
 * data. While the skill runs, a marker object sits on the hero model and moves with it through
 * OnPositionUpdated. Start computes the duration, creates or reactivates the marker and reports
 * the time with EffectValue to the effect board. When the countdown goes below zero, update sets
 * the cooldown state and destroys the marker.
 */
using UnityEngine;

public class HeroSkillTypeIncreaseHeroPenetrationChance : HeroSkill {
	protected override void OnPositionUpdated() {
		if (null != skillActivePrefab) {
			Vector3	position	= heroController.modelTransform.position;
			
			skillActivePrefab.GetComponent<Transform>().position	= position;
		}
	}
	protected override bool ShowRemainingSkillTime() {
		return false;
	}
	protected override float RemainingSkillTime() {
		return BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime;
	}
	
	protected override HeroSkill.Type SkillType() {
		return(HeroSkill.Type.IncreaseHeroPenetrationChance);
	}
	protected override void OnSkillInitialize() {
		BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 2, "skill_hero_other.wav", false, 1f);
		// Base time is multiplied by one plus the SkillDuration_Ed implant value, e.g. 10 × (1 +
		// 0.3) = 13 seconds.
		BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime	= (SkillPlayTime() * (1 + (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.SkillDuration_Ed)));
		
		Vector3	position	= heroController.modelTransform.position;
		
		// Skipped when a marker already exists, so repeated starts do not stack copies.
		if (null == skillActivePrefab) {
			skillActivePrefab	= (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load("Skill_on_kurt.prefab"), position, Quaternion.identity);
		}
		skillActivePrefab.SetActive(true);
		BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add(SkillType(), BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime, (double)EffectValue());
	}
	
	protected override void OnSkillUpdate() {
		BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime	-= BlMonoBehaviourObjectManager.deltaTime;
		if (BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime < 0) {
			State_Set(HeroSkill.State.WaitingCoolTime);
			
			// The null assignment that follows lets the next start build a fresh marker and stops
			// position updates on the destroyed one.
			GameObject.Destroy(skillActivePrefab);
			skillActivePrefab	= null;
		}
	}
}
