/*
 * Fires the gatling's shots as pooled visual effects and sounds. Fire aims the hero, makes sure
 * every effect prefab has a pool entry, builds the attack info and starts two effect capsules: one
 * holds the muzzle flash and one moves the bullet to the zombie. Trigger events call back into
 * EffectCapsuleEventHandler. On bullet arrival it starts a hit capsule and may chain
 * FirePenetration toward another zombie, which repeats the bullet step with a copied attack info
 * and a trail. The attack info rides as capsule user data. Bullet events pass the bullet object,
 * the target and, on penetration hops, the trail in dataArray in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponNewGatlingController : WeaponNewController {

	/// <summary>
	/// Returning true makes PlayReadySound and the sound branch in Fire always run for this weapon.
	/// </summary>
	protected override bool SoundActive() {
		return true;
	}

	public override void PlayTappingAttackLoopingBackground() {
		// The IsPlaying check keeps repeated calls from starting the looping idle sound again; the
		// final true asks for looping playback.
		if (!BlSoundManager.Instance.IsPlaying("gatling_idling_loop.wav")) BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "gatling_idling_loop.wav", true);
	}

	public override void StopTappingAttackLoopingBackground() {
		if (BlSoundManager.Instance.IsPlaying("gatling_idling_loop.wav")) BlSoundManager.Instance.Stop("gatling_idling_loop.wav");
	}

	public override void StopTappingAttack() {
		// The fire loop is only started by Tapping shots in Fire, so the finish sound plays only
		// when a tapping burst was under way; the ready sound is stopped in either case.
		if (BlSoundManager.Instance.IsPlaying("gatling_fire_loop1.wav")) {
			StopTappingSound();
			PlayTappingFinishSound();
		}
		StopReadySound();
	}

	public override void StopReadySound() {
		if (BlSoundManager.Instance.IsPlaying("gatling_ready.wav")) BlSoundManager.Instance.Stop("gatling_ready.wav");
	}

	public override void PlayReadySound() {
		// This is non-looping (false) and is skipped while the ready sound is already playing.
		if (SoundActive() && !BlSoundManager.Instance.IsPlaying("gatling_ready.wav")) BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "gatling_ready.wav", false);
	}

	public override void StopTappingSound() {
		if (BlSoundManager.Instance.IsPlaying("gatling_fire_loop1.wav")) BlSoundManager.Instance.Stop("gatling_fire_loop1.wav");
	}

	public override void PlayTappingFinishSound() {
		// Unlike the other play methods there is no IsPlaying guard, so each call plays the finish
		// sound.
		BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "gatling_finish.wav");
	}

	/// <summary>
	/// The same speed is given to every EffectCapsuleActionMoveToTransform here, for first shots,
	/// penetration bullets and their trail.
	/// </summary>
	public float BulletSpeed() {
		return 30f;
	}

	/// <summary>
	/// Each name below is both the resource path loaded in Fire and the pool key later passed to
	/// Request, so a name must match in both places.
	/// </summary>
	private string FireEffectAutoPrefabName() {
		return "Fire_small_wrapper.prefab";
	}

	private string FireEffectTappingPrefabName() {
		return "Fire_big_wrapper.prefab";
	}

	private string BulletEffectPrefabName() {
		return "WeaponNewGatlingBulletEffect.prefab";
	}

	/// <summary>
	/// This bullet is used for special ammo and also for every Tapping shot.
	/// </summary>
	private string BulletEffectSpeicalAmmoPrefabName() {
		return "WeaponNewGatlingSpecialBulletEffect.prefab";
	}

	private string TargetEffectNormalPrefabName() {
		return "Damage_general.prefab";
	}

	private string TargetEffectCriticalPrefabName() {
		return "Damage_critical.prefab";
	}

	/// <summary>
	/// Used only for non-critical hits whose attack info has penetration set.
	/// </summary>
	private string TargetEffectPenetrationPrefabName() {
		return "Damage_piercing.prefab";
	}

	/// <summary>
	/// Looks for a new zombie ahead of a bullet that just hit currentTarget and starts a
	/// bullet-and-trail capsule toward it. If none qualifies, any existing trail is scheduled for
	/// removal and nothing else happens, so no damage is reserved.
	/// </summary>
	private void FirePenetration(ZombieController currentTarget, Transform bulletTransform, WeaponNewControllerAttackInfo attackInfoOriginal, TrailRenderer trailRenderer) {
		// Changes go to the result of Duplicate, not to attackInfoOriginal, which is still the
		// user data of the capsule that just finished.
		WeaponNewControllerAttackInfo attackInfo = WeaponNewControllerAttackInfo.Duplicate(attackInfoOriginal);
		ZombieController target = null;
		// The loop below stops at its first match, so sorting by distance to the bullet first
		// makes that match the nearest qualifying zombie.
		zombieManager.SortByDistanceToObject(bulletTransform.position);
		List<ZombieController> zombieList = zombieManager.ZombieList();
		for (int i = 0, count = zombieList.Count; i < count; i++) {
			ZombieController testZombie = zombieList[i];
			if (testZombie == currentTarget) continue;
			if (!testZombie.AttackPossible()) continue;
			// A zombie counts only if it is more than PenetrationMinimumDistance above the bullet:
			// with the bullet at y = 2 and a distance of 1, a zombie must be at y > 3.
			if (bulletTransform.position.y + PenetrationMinimumDistance() >= testZombie.zombieTransform.position.y) continue;
			float bulletAngle = bulletTransform.localRotation.eulerAngles.z;
			float angleBetweenBulletAndTestZombie = (bulletTransform.position).ToVector2().Angle((testZombie.zombieTransform.position).ToVector2());
			// DeltaAngle wraps the difference into -180..180, so a bullet at 350 degrees and a
			// zombie at 10 degrees differ by 20, not 340.
			float angleDifference = Mathf.DeltaAngle(bulletAngle, angleBetweenBulletAndTestZombie);
			if (Mathf.Abs(angleDifference) > PenetrationMinimumAngleDifference()) continue;
			target = testZombie;
			break;
		}

		// With no target the copied attack info is dropped and the chain ends here.
		if (target == null) {
			if (trailRenderer != null) ReserveRemoveTrailEffect(trailRenderer);
			return;
		}

		// The handler continues the chain only while remainingPenetrationCount is above 0.
		// penetration = true selects the piercing hit effect and tells the handler to read the
		// trail from dataArray[2].
		attackInfo.remainingPenetrationCount--;
		attackInfo.penetration = true;

		/*
		 * 데미지 리저브
		 */

		target.DamageReserved_Add(attackInfo.damage);

		/*
		 * 불릿 이펙트
		 */

		GameObject bulletEffect = null;
		// Uses the same bullet choice as Fire, but reads the source from the attack info rather
		// than the attackSource field.
		if (attackInfo.specialAmmo || attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Tapping) {
			bulletEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectSpeicalAmmoPrefabName());
		} else {
			bulletEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectPrefabName());
		}
		Transform bulletEffectTransform = bulletEffect.transform;
		bulletEffect.tag = EffectObjectTag();
		bulletEffect.SetActive(true);
		// ToVector2 drops z, so the new bullet starts at the old bullet's x and y with z = 0.
		bulletEffectTransform.position = bulletTransform.position.ToVector2();

		// Only the first hop creates a trail; later hops get it back through dataArray[2], so one
		// trail follows the whole chain.
		if (trailRenderer == null) {
			trailRenderer = weaponEffectManager.trailEffectManager.CreateTrailEffect("PenetrateTrail.mat", 0.3f, 0.1f, 0.1f, "Drone", 3);
		}
		// The trail starts at the zombie just hit, then moves toward the new target.
		trailRenderer.transform.position = currentTarget.zombieTransform.position;

		/*
		 * 불릿 이펙트 모션 생성
		 */

		EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
		effectCapsule.UserData(attackInfo);

		EffectCapsuleActionMoveToTransform effectCapsuleActionMoveToTransform = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>((int)WeaponNewController.EffectLayerOrder.Bullet);
		// A fresh hit offset is picked before Initialize. The bullet move, the look-at and the
		// hit-effect attachment all read this same relativeHitPosition.
		attackInfo.RelocateRelativeHitPosition();
		effectCapsuleActionMoveToTransform.Initialize(BulletSpeed(), bulletEffectTransform, target.zombieTransform, attackInfo.relativeHitPosition);

		effectCapsuleActionMoveToTransform = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>((int)WeaponNewController.EffectLayerOrder.Bullet);
		// The trail moves at bullet speed toward the target's origin (offset zero), while the
		// bullet moves toward the offset point.
		effectCapsuleActionMoveToTransform.Initialize(BulletSpeed(), trailRenderer.transform, target.zombieTransform, Vector2.zero);

		// The variable now holds the trail's move command, so the look-at lasts half of the
		// trail's CommandPlayTime.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>((int)WeaponNewController.EffectLayerOrder.Bullet).Initialize(effectCapsuleActionMoveToTransform.CommandPlayTime() * 0.5f, bulletEffectTransform, target.zombieTransform, attackInfo.relativeHitPosition, -90f, true);

		EffectCapsuleActionTriggerEvent effectCapsuleActionTriggerEvent;
		effectCapsuleActionTriggerEvent = effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>((int)WeaponNewController.EffectLayerOrder.Event);
		// The handler expects bulletEffect, target and trailRenderer at indexes 0, 1 and 2.
		effectCapsuleActionTriggerEvent.Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.BulletEffectFinished, bulletEffect, target, trailRenderer);
	}

	/// <summary>
	/// Starts one shot at target; every pooled object requested here must be registered first,
	/// which the blocks below ensure.
	/// </summary>
	public override void Fire(WeaponNewControllerAttackInfo.Source attackSource, ZombieController target) {
		/*
		 * 공격 전 준비
		 */

		Vector2 hitRandomPosition = GetRandomHitPosition(-0.3f, 0.3f, -0.3f, 0.3f);
		// The same random offset is stored as relativeHitPosition below, so the hero's aim, the
		// bullet endpoint and the hit effect agree.
		heroController.LookAt(target.zombieTransform.position.ToVector2() + hitRandomPosition);

		this.attackSource = attackSource;
		BulletUsed();
		GenerateEmptyCartridge();

		/*
		 * 메모리풀에 오브젝트 없으면 생성
		 */

		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(FireEffectAutoPrefabName())) {
			// Each missing pool key gets one inactive instance loaded from resources and added
			// under that key, so the Requests below have an entry to draw from.
			GameObject instance = (GameObject) GameObject.Instantiate(BlResourcesLoader.Instance.Load(FireEffectAutoPrefabName()));
			instance.tag = EffectObjectTag();
			instance.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(instance, FireEffectAutoPrefabName(), false);
		}

		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(FireEffectTappingPrefabName())) {
			GameObject instance = (GameObject) GameObject.Instantiate(BlResourcesLoader.Instance.Load(FireEffectTappingPrefabName()));
			instance.tag = EffectObjectTag();
			instance.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(instance, FireEffectTappingPrefabName(), false);
		}

		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(BulletEffectPrefabName())) {
			GameObject instance = (GameObject) GameObject.Instantiate(BlResourcesLoader.Instance.Load(BulletEffectPrefabName()));
			instance.tag = EffectObjectTag();
			instance.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(instance, BulletEffectPrefabName(), false);
		}

		// Here the instance is added to the pool before being deactivated, the reverse of the
		// other blocks.
		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(BulletEffectSpeicalAmmoPrefabName())) {
			GameObject instance = (GameObject) GameObject.Instantiate(BlResourcesLoader.Instance.Load(BulletEffectSpeicalAmmoPrefabName()));
			instance.tag = EffectObjectTag();
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(instance, BulletEffectSpeicalAmmoPrefabName(), false);
			instance.SetActive(false);
		}
		
		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectNormalPrefabName())) {
			GameObject instance = (GameObject) GameObject.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectNormalPrefabName()));
			instance.tag = EffectObjectTag();
			instance.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(instance, TargetEffectNormalPrefabName(), false);
		}

		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectCriticalPrefabName())) {
			GameObject instance = (GameObject) GameObject.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectCriticalPrefabName()));
			instance.tag = EffectObjectTag();
			instance.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(instance, TargetEffectCriticalPrefabName(), false);
		}

		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectPenetrationPrefabName())) {
			GameObject instance = (GameObject) GameObject.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectPenetrationPrefabName()));
			instance.tag = EffectObjectTag();
			instance.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(instance, TargetEffectPenetrationPrefabName(), false);
		}
		
		// The target's total health is passed into GenerateAttackInfo; the damage it yields is
		// reserved on the target before any visual starts.
		WeaponNewControllerAttackInfo attackInfo = GenerateAttackInfo(attackSource, target.attribute.TotalHealth());
		attackInfo.relativeHitPosition = hitRandomPosition;
		
		/*
		 * 데미지 리저브
		 */

		target.DamageReserved_Add(attackInfo.damage);
		
		EffectCapsule effectCapsule;
		
		GameObject fireEffect = null;
		GameObject bulletEffect = null;

		Transform fireEffectTransform = null;
		Transform bulletEffectTransform = null;

		if (attackInfo.specialAmmo || attackSource == WeaponNewControllerAttackInfo.Source.Tapping) {
			bulletEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectSpeicalAmmoPrefabName());
		} else {
			bulletEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(BulletEffectPrefabName());
		}
		
		bulletEffectTransform = bulletEffect.transform;
		
		// Only Auto and Tapping get a muzzle flash, and the lines below dereference fireEffect, so
		// Fire expects one of these two sources.
		if (attackSource == WeaponNewControllerAttackInfo.Source.Auto) {
			fireEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(FireEffectAutoPrefabName());
		} else if (attackSource == WeaponNewControllerAttackInfo.Source.Tapping) {
			fireEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(FireEffectTappingPrefabName());
		}
		fireEffectTransform = fireEffect.transform;
		
		fireEffect.tag = EffectObjectTag();
		bulletEffect.tag = EffectObjectTag();
		
		fireEffect.SetActive(true);
		ParticleSystem fireEffectParticleSystem = fireEffect.GetComponentInChildren<ParticleSystem>();
		// Stopping, rewinding to time 0 and playing makes a reused pooled particle system restart
		// from the beginning on every shot.
		fireEffectParticleSystem.Stop();
		fireEffectParticleSystem.time = 0;
		fireEffectParticleSystem.Play();

		bulletEffect.SetActive(true);

		Vector3 weaponPosition = heroController.WeaponPosition();
		fireEffectTransform.position = weaponPosition;
		// The flash keeps the weapon's x and y but is forced to z = 0, while the bullet keeps the
		// weapon's z.
		fireEffectTransform.position = BlVector3Helper.Create(fireEffectTransform.position.x, fireEffectTransform.position.y, 0);
		bulletEffectTransform.position = weaponPosition;

		/*
		 * 발화 이펙트 모션 생성
		 */

		effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
		effectCapsule.UserData(attackInfo);

		EffectCapsuleActionWait effectCapsuleActionWait = effectCapsule.CommandGenerator_Add<EffectCapsuleActionWait>((int)WeaponNewController.EffectLayerOrder.Fire);
		// The 0.2 wait is tied to the flash object; the FireEffectFinished event added below hands
		// that object back for return to the pool.
		effectCapsuleActionWait.Initialize(0.2f, fireEffect);

		fireEffectTransform.rotation = Quaternion.Euler(0, 0, -heroController.rotationAngle);
		
		if (SoundActive()) {
			// Auto plays a one-shot sound per shot. Tapping starts the looping fire sound once,
			// and it runs until StopTappingSound or StopTappingAttack stops it.
			if (attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Auto) {
				BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "machinegun_fire.wav");
			} else if (attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Tapping) {
				if (!BlSoundManager.Instance.IsPlaying("gatling_fire_loop1.wav")) BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "gatling_fire_loop1.wav", true);
			}
		}
		
		EffectCapsuleActionTriggerEvent effectCapsuleActionTriggerEvent;
		effectCapsuleActionTriggerEvent = effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>((int)WeaponNewController.EffectLayerOrder.Event);
		effectCapsuleActionTriggerEvent.Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.FireEffectFinished, fireEffect);

		/*
		 * 불릿 이펙트 모션 생성
		 */

		effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
		effectCapsule.UserData(attackInfo);

		EffectCapsuleActionMoveToTransform effectCapsuleActionMoveToTransform = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>((int)WeaponNewController.EffectLayerOrder.Bullet);
		effectCapsuleActionMoveToTransform.Initialize(BulletSpeed(), bulletEffectTransform, target.zombieTransform, attackInfo.relativeHitPosition);
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>((int)WeaponNewController.EffectLayerOrder.Bullet).Initialize(effectCapsuleActionMoveToTransform.CommandPlayTime() * 0.5f, bulletEffectTransform, target.zombieTransform, attackInfo.relativeHitPosition, -90f, true);
		
		effectCapsuleActionTriggerEvent = effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>((int)WeaponNewController.EffectLayerOrder.Event);
		// Only bulletEffect and target are passed, so on a first hop dataArray has two entries and
		// there is no trail at index 2.
		effectCapsuleActionTriggerEvent.Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.BulletEffectFinished, bulletEffect, target);
	}

	/// <summary>
	/// Routes trigger events from the capsules built in Fire, FirePenetration and the hit capsule
	/// below.
	/// </summary>
	public override void EffectCapsuleEventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray) {
		switch ((WeaponNewController.Event)eventIdentifier) {

		case WeaponNewController.Event.FireEffectFinished: {
			// For FireEffectFinished, dataArray[0] is the muzzle flash object.
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return((GameObject) dataArray[0]);
			break;
		}
		
		case WeaponNewController.Event.BulletEffectFinished: {
			EffectCapsule targetEffectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
			
			ZombieController target = (ZombieController) dataArray[1];
			// Index 0 of the sender's user data is the attack info stored with UserData when the
			// capsule was built.
			WeaponNewControllerAttackInfo attackInfo = (WeaponNewControllerAttackInfo) sender.UserData()[0];
			GameObject bulletEffect = (GameObject) dataArray[0];
			
			GameObject targetEffect;
			// Critical takes precedence, so a critical penetration hit shows the critical effect,
			// not the piercing one.
			if (attackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical) {
				targetEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectCriticalPrefabName());
			} else {
				if (attackInfo.penetration) {
					targetEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectPenetrationPrefabName());
				} else {
					targetEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectNormalPrefabName());
				}
			}
			
			/*
			 * 관통
			 */
			if (attackInfo.remainingPenetrationCount > 0 && CheckPenetration(target.attribute.TotalHealth())) {
				TrailRenderer trailRenderer = null;
				if (attackInfo.penetration) trailRenderer = (TrailRenderer) dataArray[2];
				FirePenetration(target, bulletEffect.transform, attackInfo, trailRenderer);
			} else {
				// The chain ends here, so a trail carried by a penetration hop is scheduled for
				// removal.
				if (dataArray.Length >= 3) {
					TrailRenderer trailRenderer = (TrailRenderer) dataArray[2];
					if (trailRenderer != null) ReserveRemoveTrailEffect((TrailRenderer) dataArray[2]);
				}
			}
			
			// The bullet is returned only after FirePenetration has read its position as the next
			// start point.
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(bulletEffect);
			targetEffectCapsule.UserData(attackInfo);
			targetEffect.tag = EffectObjectTag();
			targetEffect.SetActive(true);

			// The hit capsule sends Hit with attackInfo to the target's own handler. It pins the
			// effect at the hit offset and blends the sprite colour from alpha 0 to 0.5 over 0.3.
			// It adds a damage number, then queues TargetEffectFinished with targetEffect and
			// target.
			targetEffectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>((int)WeaponNewController.EffectLayerOrder.Event).Initialize(target, target.EffectCapsuleHeroEffectEventHandler, (int)WeaponNewController.Event.Hit, attackInfo);
			targetEffectCapsule.CommandGenerator_Add<EffectCapsuleActionAttachToTransform>((int)WeaponNewController.EffectLayerOrder.Target).Initialize(targetEffect.transform, target.zombieTransform, attackInfo.relativeHitPosition);
			targetEffectCapsule.CommandGenerator_Add<EffectCapsuleActionBlendColor>((int)WeaponNewController.EffectLayerOrder.Target).Initialize(0.3f, target.zombieTransform, (Renderer) target.spriteRenderer, BlColorHelper.Create(1, 1, 1, 0), BlColorHelper.Create(1, 1, 1, 0.5f));
			GenerateDamageNumberEffect(targetEffectCapsule, (int)WeaponNewController.EffectLayerOrder.Target, 0.3f, target, attackInfo);
			targetEffectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>((int)WeaponNewController.EffectLayerOrder.Event).Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.TargetEffectFinished, targetEffect, target);
			break;
		}

		case WeaponNewController.Event.TargetEffectFinished: {
			// This returns the capsule's related objects that carry the effect tag, rather than
			// only dataArray[0].
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
			
			ZombieController target = (ZombieController) dataArray[1];
			// The blend colour is reset only if the zombie is still in the manager's list, so a
			// removed zombie's renderer is left alone.
			if (TZSceneHelper.Scene().ZombieManager_Get().ZombieList().Contains(target)) {
				BlShaderTextureColorBlender.SetBlendingColor((Renderer) target.spriteRenderer, BlColorHelper.Create(1, 1, 1, 0));
			}
			break;
		}
	
		}
	}

	public void EffectCapsuleSystemEventHandler(EffectCapsule sender, EffectCapsule.SystemEvent eventType, params object[] valueArray) {
		// Only this system event is handled: when a related object is destroyed and the command is
		// cancelled, the capsule's tagged objects are returned to the pool.
		if (eventType == EffectCapsule.SystemEvent.OnCommandCanceledBecauseOneOfRelatedObjectDestroyed) {
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
		}
	}

	private void ReserveRemoveTrailEffect(TrailRenderer trailRenderer) {
		// The trail's own time is passed as the delay, so its last segments can fade before it is
		// destroyed.
		weaponEffectManager.trailEffectManager.ReserveAutoDestruct(trailRenderer.time, trailRenderer);
	}

}
