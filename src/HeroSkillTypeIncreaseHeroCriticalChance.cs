/*
 * Runs a timed critical-chance skill with the same layout. The remaining time is stored in this
 * hero's saved data and read back by RemainingSkillTime, and a marker prefab follows the hero
 * model until expiry. Start sets the duration and shows the marker, then hands the time and
 * EffectValue to the effect board. Update subtracts the frame time and, below zero, moves to
 * cooldown and removes the marker.
 */
using UnityEngine;

public class HeroSkillTypeIncreaseHeroCriticalChance : HeroSkill {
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
		return(HeroSkill.Type.IncreaseHeroCriticalChance);
	}
	protected override void OnSkillInitialize() {
		BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 2, "skill_hero_other.wav", false, 1f);
		// The SkillDuration_Kurt implant value lengthens the base time proportionally: with
		// SkillPlayTime 8 and an implant value of 0.5, the skill lasts 8 × 1.5 = 12 seconds.
		BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime	= (SkillPlayTime() * (1 + (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.SkillDuration_Kurt)));
		
		Vector3	position	= heroController.modelTransform.position;
		
		if (null == skillActivePrefab) {
			// Created only when absent; an existing marker is simply reactivated below.
			skillActivePrefab	= (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load("Skill_on_kurt.prefab"), position, Quaternion.identity);
		}
		skillActivePrefab.SetActive(true);
		BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add(SkillType(), BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime, (double)EffectValue());
	}
	
	protected override void OnSkillUpdate() {
		BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime	-= BlMonoBehaviourObjectManager.deltaTime;
		if (BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime < 0) {
			State_Set(HeroSkill.State.WaitingCoolTime);
			
			// Clearing the reference after Destroy keeps OnPositionUpdated idle until the next
			// start instantiates a new marker.
			GameObject.Destroy(skillActivePrefab);
			skillActivePrefab	= null;
		}
	}
}
