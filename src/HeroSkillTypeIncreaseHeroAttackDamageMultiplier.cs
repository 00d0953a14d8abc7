/*
 * Runs a timed damage-multiplier skill whose remaining time sits in this hero's saved data, with a
 * marker object that tracks the hero model while active. Start plays a sound, sets the duration,
 * spawns or reactivates the marker, and registers the time and EffectValue on the effect board.
 * Update counts down and, once the time drops below zero, switches to cooldown and destroys the
 * marker.
 */
using UnityEngine;

public class HeroSkillTypeIncreaseHeroAttackDamageMultiplier : HeroSkill {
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
		return(HeroSkill.Type.IncreaseHeroAttackDamageMultiplier);
	}
	protected override void OnSkillInitialize() {
		BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 2, "skill_hero_other.wav", false, 1f);
		// Duration is SkillPlayTime stretched by the SkillDuration_Amy implant value, e.g. 10 × (1
		// + 0.2) = 12 seconds; an implant value of 0 leaves the base time.
		BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime	= (SkillPlayTime() * (1 + (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.SkillDuration_Amy)));
		
		Vector3	position	= heroController.modelTransform.position;
		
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
			
			// Nulling the field after Destroy stops OnPositionUpdated from moving it and makes the
			// next start create a new marker.
			GameObject.Destroy(skillActivePrefab);
			skillActivePrefab	= null;
		}
	}
}
