/*
 * Runs a screen-wide strike. On start it hits every zombie whose AttackPossible is true, building
 * one effect capsule for each. Over the following frames it drops five bomb effects at random
 * screen spots, and it ends after a fixed play time. OnSkillInitialize does all the damage work,
 * while OnSkillUpdate only spawns visuals and counts down, so every hit is set up in the first
 * call. The bombs are collected in skillEffectObjectList, which the pause and resume overrides
 * walk and OnSkillUpdate destroys when time runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroSkillTypeAttackAllTargetsInScreen : HeroSkill {
	/// <summary>
	/// Own countdown, reset from skillPlayTime at each start; RemainingSkillTime reports 0 and
	/// ShowRemainingSkillTime is false, so this value is never displayed.
	/// </summary>
	private	float				remainingSkillPlayTime;
	private	float				skillPlayTime		= 2.0f;
	private	List<GameObject>	skillEffectObjectList	= new List<GameObject>();
	/// <summary>
	/// Delay before the next bomb. OnSkillInitialize resets it to 0, so the first bomb appears on
	/// the first update, and each spawn sets it back to 0.1 seconds.
	/// </summary>
	private	float				remainingNextBombWaitingTime	= 0.1f;
	/// <summary>
	/// Bombs still to spawn; with 5 bombs 0.1 s apart, all appear within about the first half
	/// second of the 2 s play time.
	/// </summary>
	private	int					remainingNextBombCount			= 5;
	
	protected override bool ShowRemainingSkillTime() {
		return false;
	}
	protected override float RemainingSkillTime() {
		return 0.0f;
	}
	
	/// <summary>
	/// The same name serves as the load path, the pool key and the request key for the hit effect
	/// placed on each zombie.
	/// </summary>
	private	string TargetEffectNormalPrefabName() {
		return "Damage_general.prefab";
	}
	
	/// <summary>
	/// Tag given to each pooled hit effect before activation; virtual so a subclass can change it.
	/// </summary>
	protected virtual string EffectObjectTag() {
		return("HeroWeaponEffect");
	}
	
	protected override HeroSkill.Type SkillType() {
		return(HeroSkill.Type.AttackAllTargetsInScreen);
	}
	protected override void OnSkillInitialize() {
		remainingSkillPlayTime	= skillPlayTime;
		remainingNextBombCount	= 5;
		remainingNextBombWaitingTime	= 0.0f;
		
		BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 2, "skill_hero_jason.wav", false, 1f);
		
		// Seeds the pool with one inactive instance the first time, so the Request calls below
		// have a source for this name.
		if (BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectNormalPrefabName()) == false) {
			GameObject target	= (GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectNormalPrefabName()));

			target.SetActive(false);

			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(target, TargetEffectNormalPrefabName(), false);
		}
		
		ZombieManager		zombieManager	= TZSceneHelper.Scene().ZombieManager_Get();
		// Damage is the record value times the weapon's normal damage, e.g. 3 × 50 = 150. The same
		// amount is copied into knockback and then into attackInfo.damage, while knockbackPower is
		// a fixed 2.5.
		double				damage			= (double)record.value * heroController.weaponNew.GetDamageNormal();
		double				knockback		= damage;
		// One attackInfo object is shared by every capsule built in the loop, so all zombies
		// receive the same damage values.
		WeaponNewControllerAttackInfo	attackInfo	= WeaponNewControllerAttackInfo.Generate();
		GameObject			relativeTransform	= null;
		
		attackInfo.damage				= knockback;
		attackInfo.knockbackPower		= 2.5f;
		
		List<ZombieController>	zombieList			= zombieManager.ZombieList();
		int						zombieListCount		= zombieList.Count;
		
		for (int zombieListIndex = 0; zombieListIndex < zombieListCount; zombieListIndex++) {
			ZombieController				zombieController	= zombieList[zombieListIndex];
			
			// Zombies for which AttackPossible is false get no capsule, no hit effect and no
			// damage.
			if (zombieController.AttackPossible()) {
				// Each capsule reports system events to the hero weapon, cast to the machinegun
				// controller type.
				EffectCapsule				capsule	= EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(new EffectCapsule.SystemEventHandler((heroController.weaponNew as WeaponNewMachinegunController).EffectCapsuleSystemEventHandler));
				
				capsule.UserData(new object[] {attackInfo});
				// A separate pooled hit effect is taken per zombie, tagged and activated before
				// being attached to it.
				relativeTransform	= BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectNormalPrefabName());
				relativeTransform.tag	= EffectObjectTag();
				relativeTransform.SetActive(true);
				// The commands added under 0 do three things: fire the zombie's hero-effect event
				// with attackInfo, pin the hit effect to the zombie at
				// attackInfo.relativeHitPosition, and blend the sprite from transparent white to
				// half-alpha white.
				capsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(0).Initialize(zombieController, new EffectCapsuleEventData.EventHandler(zombieController.EffectCapsuleHeroEffectEventHandler), 3, new object[] {attackInfo});
				capsule.CommandGenerator_Add<EffectCapsuleActionAttachToTransform>(0).Initialize(relativeTransform.transform, zombieController.zombieTransform, attackInfo.relativeHitPosition);
				capsule.CommandGenerator_Add<EffectCapsuleActionBlendColor>(0).Initialize(1, zombieController.zombieTransform, zombieController.GetComponentInChildren<SpriteRenderer>(), BlColorHelper.Create(1, 1, 1, 0), BlColorHelper.Create(1, 1, 1, 0.5f));
				heroController.weaponNew.GenerateDamageNumberEffect(capsule, 0, 1.0f, zombieController, attackInfo);
				// Added under 1, this hands the hit effect and the zombie together to the weapon's
				// own event handler.
				capsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(heroController.weaponNew, new EffectCapsuleEventData.EventHandler(heroController.weaponNew.EffectCapsuleEventHandler), 2, new object[] {relativeTransform, zombieController});
			}
		}
	}
	protected override void OnSkillUpdate() {
		remainingNextBombWaitingTime	-= BlMonoBehaviourObjectManager.deltaTime;
		// Both conditions must hold: once the count reaches 0, no more bombs spawn even though the
		// timer keeps going further negative.
		if ((remainingNextBombWaitingTime < 0) && (remainingNextBombCount > 0)) {
			Vector3		position	= Vector3.zero;
			BlRect2D	screenRect	= BlDeviceInfo.ScreenRectScreenCoordinate();
			
			// x spans the middle 80% of the width, and y spans the band from 40% above the bottom
			// to 30% below the top. With Left 0, Right 1000, Bottom 0 and Top 2000 this gives x in
			// 100–900 and y in 800–1400.
			position.x = Random.Range(screenRect.Left() + screenRect.size.x * 0.1f, screenRect.Right() - screenRect.size.x * 0.1f);
			position.y = Random.Range(screenRect.Bottom() + screenRect.size.y * 0.4f, screenRect.Top() - screenRect.size.y * 0.3f);
			
			// Bombs are instantiated rather than pooled, at the screen point converted to world
			// coordinates. They are kept in the list so they can be paused and destroyed later.
			skillEffectObjectList.Add((GameObject)GameObject.Instantiate(BlResourcesLoader.Instance.Load("BoomEffect.prefab"), position.ToVector2().ToWorldCoordinatePosition(), Quaternion.identity));

			remainingNextBombCount--;
			remainingNextBombWaitingTime	= 0.1f;
		}
		
		remainingSkillPlayTime -= BlMonoBehaviourObjectManager.deltaTime;
		// On expiry the skill enters cooldown and every bomb created this run is destroyed and the
		// list cleared, so the next run starts empty.
		if (remainingSkillPlayTime < 0) {
			State_Set(HeroSkill.State.WaitingCoolTime);
			
			for (int index = 0, count = skillEffectObjectList.Count; index < count; index++) {
				Object.Destroy(skillEffectObjectList[index]);
			}
			skillEffectObjectList.Clear();
		}
	}
	
	public override void OnUpdatePause() {
		base.OnUpdatePause();

		// Pauses every particle system found in each bomb's hierarchy so the bombs freeze along
		// with the game.
		for (int skillEffectObjectListIndex = 0, skillEffectObjectListCount = skillEffectObjectList.Count; skillEffectObjectListIndex < skillEffectObjectListCount; skillEffectObjectListIndex++) {
			List<ParticleSystem> particleSystemList	= skillEffectObjectList[skillEffectObjectListIndex].GetAllComponentsInHierarchy<ParticleSystem>();
			
			for (int particleSystemListIndex = 0, particleSystemListCount = particleSystemList.Count; particleSystemListIndex < particleSystemListCount; particleSystemListIndex++) {
				particleSystemList[particleSystemListIndex].Pause();
			}
		}
	}
	
	public override void OnUpdateResume() {
		base.OnUpdateResume();

		// Restarts the same particle systems with Play, mirroring the pause loop.
		for (int skillEffectObjectListIndex = 0, skillEffectObjectListCount = skillEffectObjectList.Count; skillEffectObjectListIndex < skillEffectObjectListCount; skillEffectObjectListIndex++) {
			List<ParticleSystem> particleSystemList	= skillEffectObjectList[skillEffectObjectListIndex].GetAllComponentsInHierarchy<ParticleSystem>();
			
			for (int particleSystemListIndex = 0, particleSystemListCount = particleSystemList.Count; particleSystemListIndex < particleSystemListCount; particleSystemListIndex++) {
				particleSystemList[particleSystemListIndex].Play();
			}
		}
	}
}
