/*
 * Runs a timed skill whose remaining time is kept in this hero's saved data and whose marker
 * object follows the hero model. Start sets the time to SkillPlayTime() and creates the marker at
 * the model position if none exists. It then passes the time, EffectValue and EffectValueExponent
 * to the effect board. Each update counts down, and at expiry the skill enters cooldown and
 * destroys the marker.
 */
using UnityEngine;

public class HeroSkillTypeGenerateEnzymeObject : HeroSkill {
	/// <summary>
	/// Acts only while the marker exists, copying the model position to it on each call.
	/// </summary>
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
		return(HeroSkill.Type.GenerateEnzymesWhenTapping);
	}
	protected override void OnSkillInitialize() {
		BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 2, "skill_hero_other.wav", false, 1f);
		BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime	= this.SkillPlayTime();
		
		Vector3	position	= heroController.modelTransform.position;
		
		// Reuses an existing marker; after expiry the field is null, so the next start
		// instantiates a fresh one.
		if (null == skillActivePrefab) {
			skillActivePrefab	= (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load("Skill_on_kurt.prefab"), position, Quaternion.identity);
		}
		skillActivePrefab.SetActive(true);
		
		BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add(SkillType(), BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime, (double)EffectValue(), EffectValueExponent());
	}
	/// <summary>
	/// Scales the wave manager's minimum enzyme reward by record.value + 1, e.g. 20 × (2 + 1) = 60,
	/// so a record value of 0 still yields the minimum reward.
	/// </summary>
	public override float EffectValue() {
		float			minimumRewardEnzymeValue	= TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardEnzymeValue;
		
		return(minimumRewardEnzymeValue * (record.value + 1));
	}
	/// <summary>
	/// Passed to the effect board alongside EffectValue, taken straight from the wave manager.
	/// </summary>
	public override int EffectValueExponent() {
		int				minimumRewardExponent	= TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardExponent;
		
		return(minimumRewardExponent);
	}
	
	protected override void OnSkillUpdate() {
		BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime	-= BlMonoBehaviourObjectManager.deltaTime;
		if (BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime < 0) {
			State_Set(HeroSkill.State.WaitingCoolTime);
			
			GameObject.Destroy(skillActivePrefab);
			skillActivePrefab	= null;
		}
	}
}
