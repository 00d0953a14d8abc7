/// <summary>
/// Runs a timed auto-tapping attack whose remaining time lives in this hero's saved data, keyed by
/// its script identifier. Starting plays a sound, sets the time to EffectValue() × SkillPlayTime()
/// (e.g. 1.5 × 10 = 15 seconds) and registers it on the effect board with 0.1f. Each update
/// subtracts the frame time and switches to cooldown once the time falls below zero, and that value
/// is what RemainingSkillTime shows.
/// </summary>
public class HeroSkillTypeAttackAutoTapping : HeroSkill {
	protected override bool ShowRemainingSkillTime() {
		return true;
	}
	protected override float RemainingSkillTime() {
		return BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime;
	}
	
	protected override HeroSkill.Type SkillType() {
		return(HeroSkill.Type.AttackAutoTapping);
	}
	protected override void OnSkillInitialize() {
		BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 2, "skill_hero_other.wav", false, 1f);
		BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime	= ((EffectValue() * SkillPlayTime()));
		BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add(SkillType(), BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime, 0.1f);
	}
	protected override void OnSkillUpdate() {
		BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime	-= BlMonoBehaviourObjectManager.deltaTime;
		if (BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier).skillRemainingPlayTime < 0) {
			State_Set(HeroSkill.State.WaitingCoolTime);
		}
	}
}
