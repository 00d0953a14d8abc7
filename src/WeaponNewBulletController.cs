/*
 * Runs the shared shot of the bullet weapons, with subclasses supplying the speed, prefab names
 * and sound. Fire aims, uses a bullet, prepares the effect pool, builds the attack info and
 * reserves its damage on the target. It then plays the muzzle flash and starts an effect capsule
 * that moves the bullet to the zombie. When that capsule ends, BulletEffectFinished may fire a
 * piercing copy, returns the bullet and starts the hit capsule. The hit capsule sends Hit to the
 * zombie and TargetEffectFinished back here. Every pooled effect gets EffectObjectTag, so finished
 * or cancelled capsules can return their objects by tag.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared shot of the bullet weapons (machine gun, sniper rifle, crossbow): a muzzle flash, a
/// projectile that flies to the target and a hit that deals the damage when the hit effect ends.
/// A hit may pierce on to the next zombie in the projectile's path while the attack has
/// penetrations left and CheckPenetration passes.
/// </summary>
public abstract class WeaponNewBulletController : WeaponNewController
{
	/// <summary>
	/// Subclasses supply the bullet speed, the normal and special-ammo bullet prefabs, and the shot
	/// sound.
	/// </summary>
	protected abstract float BulletSpeed();
	protected abstract string BulletEffectPrefabName();
	protected abstract string BulletEffectSpecialAmmoPrefabName();
	protected abstract string FireSoundFileName();

	// No muzzle flash when null.
	protected virtual string FireEffectAutoPrefabName()
	{
		// The auto-fire flash. The tapping flash below is used for every other attack source.
		return "Fire_small_wrapper.prefab";
	}

	protected virtual string FireEffectTappingPrefabName()
	{
		return "Fire_big_wrapper.prefab";
	}

	/// <summary>
	/// Override to return false for a weapon that leaves no empty cartridge.
	/// </summary>
	protected virtual bool EjectsCartridge()
	{
		return true;
	}

	private string TargetEffectNormalPrefabName()
	{
		return "Damage_general.prefab";
	}

	private string TargetEffectCriticalPrefabName()
	{
		return "Damage_critical.prefab";
	}

	private string TargetEffectPenetrationPrefabName()
	{
		return "Damage_piercing.prefab";
	}

	public override void Fire(WeaponNewControllerAttackInfo.Source attackSource, ZombieController target)
	{
		// The offset is random within ±0.3 on each axis. It is kept as relativeHitPosition, so the
		// aim, the bullet's flight and the hit effect all point at the same spot on the zombie.
		Vector2 hitRandomPosition = GetRandomHitPosition(-0.3f, 0.3f, -0.3f, 0.3f);
		heroController.LookAt(target.zombieTransform.position.ToVector2() + hitRandomPosition);

		this.attackSource = attackSource;
		BulletUsed();
		if (EjectsCartridge())
		{
			GenerateEmptyCartridge();
		}
		// Runs before any RequestEffect, so every prefab this shot may need has a pool entry.
		MemoryPool_Prepare();

		WeaponNewControllerAttackInfo attackInfo = GenerateAttackInfo(attackSource, target.attribute.TotalHealth());
		attackInfo.relativeHitPosition = hitRandomPosition;
		// Damage is reserved when the shot is fired, well before the Hit event applies it.
		target.DamageReserved_Add(attackInfo.damage);

		GenerateFireEffect(attackSource);

		// Special-ammo shots use the other bullet prefab.
		GameObject bulletEffect = RequestEffect((attackInfo.specialAmmo) ? BulletEffectSpecialAmmoPrefabName() : BulletEffectPrefabName());
		bulletEffect.transform.position = heroController.WeaponPosition();
		GenerateBulletMotion(bulletEffect, target, attackInfo);
	}

	/// <summary>
	/// A shot with no zombie to hit (HeroController's immediate attack): flash and bullet only, the
	/// bullet flies to a temporary point that is destroyed when it arrives.
	/// </summary>
	public override void FireNullTarget(Vector2 targetPosition)
	{
		// With no zombie, the shot always counts as tapping, so the big flash is used.
		attackSource = WeaponNewControllerAttackInfo.Source.Tapping;
		BulletUsed();
		if (EjectsCartridge())
		{
			GenerateEmptyCartridge();
		}
		MemoryPool_Prepare();

		GenerateFireEffect(attackSource);

		GameObject bulletEffect = RequestEffect(BulletEffectPrefabName());
		bulletEffect.transform.position = heroController.WeaponPosition();

		// A temporary target point for the move. The BulletEffectFinished handler destroys it.
		GameObject targetPoint = new GameObject("WeaponNewBulletNullTarget");
		targetPoint.transform.position = targetPosition;

		EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
		EffectCapsuleActionMoveToTransform move = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>((int)WeaponNewController.EffectLayerOrder.Bullet);
		move.Initialize(BulletSpeed(), bulletEffect.transform, targetPoint.transform, Vector2.zero);
		// The bullet turns to face the point during the first half of the flight, with a -90
		// degree offset.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>((int)WeaponNewController.EffectLayerOrder.Bullet).Initialize(move.CommandPlayTime() * 0.5f, bulletEffect.transform, targetPoint.transform, -90f, true);
		// The event data becomes dataArray: the bullet, a null target and the temporary point.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>((int)WeaponNewController.EffectLayerOrder.Event).Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.BulletEffectFinished, bulletEffect, null, targetPoint);
	}

	public override void EffectCapsuleEventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray)
	{
		switch ((WeaponNewController.Event)eventIdentifier)
		{
		case WeaponNewController.Event.FireEffectFinished:
			// The muzzle flash goes back to the pool once its 0.1 s wait ends.
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return((GameObject)dataArray[0]);
			break;

		case WeaponNewController.Event.BulletEffectFinished:
			{
				GameObject bulletEffect = (GameObject)dataArray[0];
				ZombieController target = (ZombieController)dataArray[1];

				// A shot fired at no zombie (dataArray[2] is its temporary target point).
				if (target == null)
				{
					BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(bulletEffect);
					Object.Destroy((GameObject)dataArray[2]);
					break;
				}

				// This is the attack info GenerateBulletMotion stored as the capsule's user data.
				WeaponNewControllerAttackInfo attackInfo = (WeaponNewControllerAttackInfo)sender.UserData()[0];
				// A hop needs penetrations left, and CheckPenetration must pass for the target's
				// total health.
				if (attackInfo.remainingPenetrationCount > 0 && CheckPenetration(target.attribute.TotalHealth()))
				{
					FirePenetration(target, bulletEffect.transform, attackInfo);
				}
				// Returned after FirePenetration has read its position.
				BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(bulletEffect);
				// The hit effect plays on the zombie that was actually reached, whether or not a
				// piercing copy was sent on.
				GenerateHitEffect(target, attackInfo);
				break;
			}

		// Also raised by HeroSkillTypeAttackAllTargetsInScreen and ItemEraserController with
		// the hit effect object and the zombie.
		case WeaponNewController.Event.TargetEffectFinished:
			{
				// Every tagged object of the finished capsule is returned at once, including the
				// hit effect.
				BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));

				ZombieController target = (ZombieController)dataArray[1];
				// The zombie's tint is cleared only while it is still in the zombie list.
				if (zombieManager.ZombieList().Contains(target))
				{
					BlShaderTextureColorBlender.SetBlendingColor((Renderer)target.spriteRenderer, BlColorHelper.Create(1, 1, 1, 0));
				}
				break;
			}
		}
	}

	public void EffectCapsuleSystemEventHandler(EffectCapsule sender, EffectCapsule.SystemEvent eventType, params object[] valueArray)
	{
		// A capsule cancelled because one of its objects was destroyed hands its pooled effects back.
		if (eventType == EffectCapsule.SystemEvent.OnCommandCanceledBecauseOneOfRelatedObjectDestroyed)
		{
			// Collects the cancelled capsule's tagged objects the same way TargetEffectFinished
			// does.
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
		}
	}

	#region Functions
	private void MemoryPool_Prepare()
	{
		// Null names are skipped. A subclass that returns null for a flash adds no pool entry for
		// it.
		string[] prefabNameArray = new string[] {
			FireEffectAutoPrefabName(), FireEffectTappingPrefabName(), BulletEffectPrefabName(), BulletEffectSpecialAmmoPrefabName(),
			TargetEffectNormalPrefabName(), TargetEffectCriticalPrefabName(), TargetEffectPenetrationPrefabName()
		};
		for (int index = 0; index < prefabNameArray.Length; index++)
		{
			// Adds one instance only when the pool has no entry under that name yet.
			if (prefabNameArray[index] != null && BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(prefabNameArray[index]) == false)
			{
				GameObject instance = (GameObject)Object.Instantiate(BlResourcesLoader.Instance.Load(prefabNameArray[index]));
				instance.tag = EffectObjectTag();
				instance.SetActive(false);
				BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(instance, prefabNameArray[index], false);
			}
		}
	}

	private GameObject RequestEffect(string prefabName)
	{
		GameObject effect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(prefabName);
		// The tag is set again on every request, so the tag lookups in the handlers find the
		// object.
		effect.tag = EffectObjectTag();
		effect.SetActive(true);
		return effect;
	}

	// Muzzle flash for 0.1 s at the weapon, and the shot sound.
	private void GenerateFireEffect(WeaponNewControllerAttackInfo.Source source)
	{
		if (SoundActive())
		{
			BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, (int)EffectSoundEnum.WEAPON, FireSoundFileName(), false);
		}

		// Auto attacks use the auto flash; every other source uses the tapping flash.
		string fireEffectPrefabName = (source == WeaponNewControllerAttackInfo.Source.Auto) ? FireEffectAutoPrefabName() : FireEffectTappingPrefabName();
		if (fireEffectPrefabName == null)
		{
			return;
		}
		GameObject fireEffect = RequestEffect(fireEffectPrefabName);
		Vector3 weaponPosition = heroController.WeaponPosition();
		fireEffect.transform.position = BlVector3Helper.Create(weaponPosition.x, weaponPosition.y, 0);
		// The flash is turned to the hero's facing; the angle is negated for Unity's z rotation.
		fireEffect.transform.rotation = Quaternion.Euler(0, 0, -heroController.rotationAngle);

		ParticleSystem fireEffectParticleSystem = fireEffect.GetComponentInChildren<ParticleSystem>();
		// The particles are stopped and rewound, so a reused flash starts from its beginning.
		fireEffectParticleSystem.Stop();
		fireEffectParticleSystem.time = 0;
		fireEffectParticleSystem.Play();

		EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
		// The flash stays for 0.1 s before the FireEffectFinished event returns it to the pool.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionWait>((int)WeaponNewController.EffectLayerOrder.Fire).Initialize(0.1f, fireEffect);
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>((int)WeaponNewController.EffectLayerOrder.Event).Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.FireEffectFinished, fireEffect);
	}

	private void GenerateBulletMotion(GameObject bulletEffect, ZombieController target, WeaponNewControllerAttackInfo attackInfo)
	{
		EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
		// The handler reads this back through sender.UserData()[0] when the bullet arrives.
		effectCapsule.UserData(attackInfo);

		EffectCapsuleActionMoveToTransform move = effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveToTransform>((int)WeaponNewController.EffectLayerOrder.Bullet);
		move.Initialize(BulletSpeed(), bulletEffect.transform, target.zombieTransform, attackInfo.relativeHitPosition);
		// The bullet turns toward the hit spot during half of the flight time, with a -90 degree
		// offset.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>((int)WeaponNewController.EffectLayerOrder.Bullet).Initialize(move.CommandPlayTime() * 0.5f, bulletEffect.transform, target.zombieTransform, attackInfo.relativeHitPosition, -90f, true);
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>((int)WeaponNewController.EffectLayerOrder.Event).Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.BulletEffectFinished, bulletEffect, target);
	}

	// Hit effect, white flash and damage number on the target; the damage lands when the Target
	// group ends (Hit event to the zombie).
	private void GenerateHitEffect(ZombieController target, WeaponNewControllerAttackInfo attackInfo)
	{
		string targetEffectPrefabName = TargetEffectNormalPrefabName();
		// A critical hit's effect wins, even when the hit is also a piercing one.
		if (attackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical)
		{
			targetEffectPrefabName = TargetEffectCriticalPrefabName();
		}
		else if (attackInfo.penetration)
		{
			targetEffectPrefabName = TargetEffectPenetrationPrefabName();
		}
		GameObject targetEffect = RequestEffect(targetEffectPrefabName);

		EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
		effectCapsule.UserData(attackInfo);
		// The zombie's own handler receives the Hit event, which carries the attack info with the
		// damage.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>((int)WeaponNewController.EffectLayerOrder.Event).Initialize(target, target.EffectCapsuleHeroEffectEventHandler, (int)WeaponNewController.Event.Hit, attackInfo);
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionAttachToTransform>((int)WeaponNewController.EffectLayerOrder.Target).Initialize(targetEffect.transform, target.zombieTransform, attackInfo.relativeHitPosition);
		// Blends the white overlay from alpha 0 to 0.5 over 0.2 s. TargetEffectFinished later sets
		// it back to alpha 0.
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionBlendColor>((int)WeaponNewController.EffectLayerOrder.Target).Initialize(0.2f, target.zombieTransform, (Renderer)target.spriteRenderer, BlColorHelper.Create(1, 1, 1, 0), BlColorHelper.Create(1, 1, 1, 0.5f));
		GenerateDamageNumberEffect(effectCapsule, (int)WeaponNewController.EffectLayerOrder.Target, 0.2f, target, attackInfo);
		effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>((int)WeaponNewController.EffectLayerOrder.Event).Initialize(this, EffectCapsuleEventHandler, (int)WeaponNewController.Event.TargetEffectFinished, targetEffect, target);
	}

	// Sends a copy of the landed bullet on to the nearest attackable zombie further up the screen
	// within PenetrationMinimumAngleDifference of the bullet's heading.
	private void FirePenetration(ZombieController currentTarget, Transform bulletTransform, WeaponNewControllerAttackInfo attackInfoOriginal)
	{
		ZombieController target = null;
		// The list is sorted by distance to the bullet, so the first zombie that passes every test
		// is the nearest.
		zombieManager.SortByDistanceToObject(bulletTransform.position);
		List<ZombieController> zombieList = zombieManager.ZombieList();
		for (int index = 0, count = zombieList.Count; index < count; index++)
		{
			ZombieController testZombie = zombieList[index];
			if (testZombie == currentTarget || testZombie.AttackPossible() == false)
			{
				continue;
			}
			// Only zombies more than PenetrationMinimumDistance above the bullet qualify. For
			// example, with the bullet at y 2 and a distance of 1, a zombie must be above y 3.
			if (bulletTransform.position.y + PenetrationMinimumDistance() >= testZombie.zombieTransform.position.y)
			{
				continue;
			}
			float angleToZombie = bulletTransform.position.ToVector2().Angle(testZombie.zombieTransform.position.ToVector2());
			// DeltaAngle handles the wrap at 360 degrees. For example, 350 and 10 differ by 20,
			// not 340.
			if (Mathf.Abs(Mathf.DeltaAngle(bulletTransform.localRotation.eulerAngles.z, angleToZombie)) > PenetrationMinimumAngleDifference())
			{
				continue;
			}
			target = testZombie;
			break;
		}
		if (target == null)
		{
			return;
		}

		// The original is duplicated and left unchanged. Each hop lowers the count, for example 2
		// to 1, and hops stop when it reaches 0.
		WeaponNewControllerAttackInfo attackInfo = WeaponNewControllerAttackInfo.Duplicate(attackInfoOriginal);
		attackInfo.remainingPenetrationCount--;
		attackInfo.penetration = true;
		// The piercing hit gets a new hit spot on its new target.
		attackInfo.RelocateRelativeHitPosition();
		target.DamageReserved_Add(attackInfo.damage);

		GameObject bulletEffect = RequestEffect((attackInfo.specialAmmo) ? BulletEffectSpecialAmmoPrefabName() : BulletEffectPrefabName());
		// The copy starts where the first bullet landed, with z dropped by ToVector2.
		bulletEffect.transform.position = bulletTransform.position.ToVector2();
		GenerateBulletMotion(bulletEffect, target, attackInfo);
	}
	#endregion
}
