/*
 * Runs a flamethrower attack as a chain of effect capsules. Fire aims the hero, makes sure the
 * hit-effect prefab is pooled and calls State_Begin_Initialize, which takes a flame effect from
 * the pool and queues commands that end in an event back to EffectCapsuleEventHandler. That
 * handler reads the State stored first in the capsule's user data and moves on to KeepFiring
 * (damage and hit effects), RotateToNextTarget (re-aim at another zombie) or Fadeout.
 * EffectCapsuleSystemEventHandler handles capsules cut short because a related object was
 * destroyed. An Auto attack ends after one damage step, while a Tapping attack repeats until
 * remainingBulletCount is 0, StopTappingAttack is called or no target is left. The firing,
 * stopFire and targetZombie fields are shared by all these callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled objects are split by tag: hit effects carry EffectObjectTag(), and the moving flame
/// carries EffectObjectFlameThrowerTag for its source. That split lets the handlers return each
/// kind to the pool on its own through CommandRelatedObjectListWithTag.
/// </summary>
public class WeaponNewFlameThrowerControllerNew : WeaponNewController
{
    /// <summary>
    /// Set by StopTappingAttack and only read at the next capsule event, so a running flame
    /// finishes its current step before stopping. Fire and the end paths clear it.
    /// </summary>
    private bool stopFire;

    /// <summary>
    /// Zombie the flame is aimed at now. EffectCapsuleSystemEventHandler compares a cancelled
    /// capsule's zombie with it to tell the main flame from splash or stale capsules, and
    /// State_Fadeout_Initialize sets it to null.
    /// </summary>
    private ZombieController targetZombie;
    //
    // 目標点での着弾エフェクト用Prefab名取得
    // Acquisition of prefab name for landing effect at the target point
    //
    private string TargetEffectNormalPrefabName()
    {
        // All three target-effect name methods return the same prefab, so critical, penetration
        // and normal hits draw from one pool entry.
        return "FlameThrower_damage.prefab";
    }

    //
    // 目標点でのクリティカル着弾エフェクト用Prefab名取得
    // Acquisition of prefab name for critical landing effect at target point
    //
    private string TargetEffectCriticalPrefabName()
    {
        return "FlameThrower_damage.prefab";
    }

    //
    // 目標点での貫通着弾エフェクト用Prefab名取得
    // Acquisition of prefab name for penetration landing effect at target point
    //
    private string TargetEffectPenetrationPrefabName()
    {
        return "FlameThrower_damage.prefab";
    }

    //
    // 炎攻撃テーブル
    // Flame attack table
    //
    private string FlameThrowerPrefabName_Auto()
    {
        // The short flame is used for Auto. The special variants below replace these while the
        // saved ammo count is above zero.
        return "FlameThrower_short.prefab";
    }
    private string FlameThrowerPrefabName_Tapping()
    {
        return "flameThrower.prefab";
    }
    private string FlameThrowerSpeicalAmmoPrefabName_Auto()
    {
        return "FlameThrower_short_special.prefab";
    }
    private string FlameThrowerSpeicalAmmoPrefabName_Tapping()
    {
        return "flameThrower_special.prefab";
    }

    //
    // 炎攻撃エフェクトの存続範囲Tag
    // Lifetime Tag for flame attack effects
    //
    protected string EffectObjectFlameThrowerTag(WeaponNewControllerAttackInfo.Source attackSource)
    {
        // The default label falls into the Auto case, so any source other than Tapping gets the
        // Auto tag.
        switch (attackSource)
        {
            default:
            case WeaponNewControllerAttackInfo.Source.Auto:
                return "HeroWeaponEffectFlameThrowerAuto";
            case WeaponNewControllerAttackInfo.Source.Tapping:
                return "HeroWeaponEffectFlameThrowerTapping";
        }
    }

    protected override bool SoundActive()
    {
        return true;
    }

    private enum State
    {
        Begin,
        KeepFiring,
        RotateToNextTarget,
        Fadeout,
    }

    private enum TargetType
    {
        Target,
        NearTarget,
    }

    public WeaponNewFlameThrowerControllerNew()
    {
    }

    public override bool AttackRangeExists()
    {
        return true;
    }

    public override float AttackRangeY()
    {
        // Range is 0.8 of the screen's top edge in screen coordinates, for example a top of 5
        // gives 4.
        return (BlDeviceInfo.ScreenRectScreenCoordinate().Top()) * 0.8f;
    }

    //
    // Tapping の エフェクト強度倍率取得
    // Effect intensity magnification acquisition of Tapping
    //
    private float TappingEffectPower()
    {
        // Besides setting the Tapping strength in State_Begin_Initialize, this value goes to every
        // start-speed command in KeepFiring and RotateToNextTarget, whatever the attack source.
        return 0.6f;
    }

    //
    // 攻撃エフェクト開始処理
    // Attack effect start processing
    //
    private void State_Begin_Initialize(ZombieController zombieController, WeaponNewControllerAttackInfo.Source attackSource)
    {
        // ターゲットが決定した時に最初に一度だけ
        if (firing)
        {
            // Keeps a repeat call from spawning a second flame while one is active. Fire checks
            // the same flag before calling this.
            return;
        }
        
        // Stored first so EffectCapsuleSystemEventHandler can tell that this capsule belongs to
        // the live attack.
        targetZombie = zombieController;
        firing = true;

        EffectCapsule effectCapsule;

        GameObject bulletEffect = null;
        Transform bulletTransform = null;
        float flameStrength;
        // Records whether one unit of saved ammo was taken here. The Begin branch of
        // EffectCapsuleEventHandler reads it back from user data slot 3.
        bool count = false;

        if(attackSource == WeaponNewControllerAttackInfo.Source.Auto)
        {

            // With ammo above zero one unit is taken and the special flame prefab is used. At zero
            // the plain prefab is used and count stays false.
            if (BlSingleton<GameSaveDataManager>.Instance.resource.ammo > 0)
            {
                count = true;
                BlSingleton<GameSaveDataManager>.Instance.resource.ammo -= 1;
                // Lazy pooling: the first request for a name loads and instantiates the resource,
                // tags it, deactivates it and registers it as that name's pool template before
                // Request is called.
                if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(FlameThrowerSpeicalAmmoPrefabName_Auto()))
                {
                    GameObject prefab = UnityEngine.Object.Instantiate(BlResourcesLoader.Instance.Load(FlameThrowerSpeicalAmmoPrefabName_Auto())) as GameObject;

                    prefab.tag = EffectObjectTag();
                    prefab.SetActive(false);

                    BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, FlameThrowerSpeicalAmmoPrefabName_Auto());
                }
                bulletEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(FlameThrowerSpeicalAmmoPrefabName_Auto());
            }
            else
            {
                if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(FlameThrowerPrefabName_Auto()))
                {
                    GameObject prefab = UnityEngine.Object.Instantiate(BlResourcesLoader.Instance.Load(FlameThrowerPrefabName_Auto())) as GameObject;

                    prefab.tag = EffectObjectTag();
                    prefab.SetActive(false);

                    BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, FlameThrowerPrefabName_Auto());
                }
                bulletEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(FlameThrowerPrefabName_Auto());
            }
            
            
            // Auto flames get strength 1.2 and Tapping flames 0.6. The value is passed to the
            // start-speed commands below.
            flameStrength = 1.2f;
        }
        else
        {
            if (BlSingleton<GameSaveDataManager>.Instance.resource.ammo > 0)
            {
                count = true;
                BlSingleton<GameSaveDataManager>.Instance.resource.ammo -= 1;
                if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(FlameThrowerSpeicalAmmoPrefabName_Tapping()))
                {
                    GameObject prefab = UnityEngine.Object.Instantiate(BlResourcesLoader.Instance.Load(FlameThrowerSpeicalAmmoPrefabName_Tapping())) as GameObject;

                    prefab.tag = EffectObjectTag();
                    prefab.SetActive(false);

                    BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, FlameThrowerSpeicalAmmoPrefabName_Tapping());
                }
                bulletEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(FlameThrowerSpeicalAmmoPrefabName_Tapping());
            }
            else
            {
                if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(FlameThrowerPrefabName_Tapping()))
                {
                    GameObject prefab = UnityEngine.Object.Instantiate(BlResourcesLoader.Instance.Load(FlameThrowerPrefabName_Tapping())) as GameObject;

                    prefab.tag = EffectObjectTag();
                    prefab.SetActive(false);

                    BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, FlameThrowerPrefabName_Tapping());
                }
                bulletEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(FlameThrowerPrefabName_Tapping());
            }
            
            flameStrength = TappingEffectPower();
        }

        bulletTransform = bulletEffect.transform;
        bulletEffect.SetActive(true);

        // A pooled flame may come back with emission disabled by State_Fadeout_Initialize. Each
        // particle system is therefore stopped, cleared, rewound, re-enabled and played, or a
        // reused flame would emit nothing.
        ParticleSystem[] particleSystemArray = bulletEffect.GetComponentsInChildren<ParticleSystem>();

        for (int index = 0, end = particleSystemArray.Length; index < end; ++index)
        {
            ParticleSystem particleSystem = particleSystemArray[index];
            particleSystem.Stop();
            particleSystem.Clear();
            particleSystem.time = 0f;
            ParticleSystem.EmissionModule emission = particleSystem.emission;
            emission.enabled = true;
            particleSystem.Play();
        }

        // Retagging with the source-specific flame tag lets later handlers find this object with
        // CommandRelatedObjectListWithTag apart from the hit effects, which keep
        // EffectObjectTag().
        bulletEffect.tag = EffectObjectFlameThrowerTag(attackSource);

        // The flame starts at the hero's weapon position.
        bulletTransform.position = heroController.WeaponPosition().ToVector2();

        effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
        // User data layout relied on by the handlers: [0] State, [1] flame object, [2] target
        // zombie, then for Begin [3] the ammo flag and [4] the source.
        effectCapsule.UserData(State.Begin, bulletEffect, zombieController, count, attackSource);

        // Turns the flame toward the zombie's transform over 1 second, with a -90 degree angle
        // offset.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>(0).Initialize(1f, bulletTransform, zombieController.zombieTransform, -90f, true);

        for (int index = 0, end = particleSystemArray.Length; index < end; ++index)
        {
            effectCapsule.CommandGenerator_Add<EffectCapsuleActionParticleSystemChangeStartSpeed>(0).Initialize(1f, particleSystemArray[index], bulletTransform, zombieController.zombieTransform, 0f, flameStrength);
        }

        if (SoundActive())
        {
            BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "flamethrower_fire_1shot.wav", false, 1.0f);
        }

        // The second sound is started only for Tapping. It is the one every end path stops by
        // name.
        if (SoundActive() && attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
        {

            BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 0, "flamethrower2.ogg", true, 1.0f);
        }


        // Queued under index 1 with TargetType.Target as its third data item. The handler reads
        // that item to separate main-target events from splash events.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, 1, bulletEffect, zombieController, TargetType.Target);
    }

    //
    // 炎球持続処理開始処理
    // Start keeping the fireball burning
    //
    private void State_KeepFiring_Initialize(ZombieController zombieController, GameObject bulletEffect)
    {
        // Uses the attackSource field set in Fire, not a parameter. BulletUsed is called once per
        // damage step, which is what moves remainingBulletCount toward the 0 that ends a Tapping
        // loop.
        WeaponNewControllerAttackInfo info = GenerateAttackInfo(attackSource, zombieController.attribute.TotalHealth());
        BulletUsed();

        // 炎球の持続開始
        // Persistence of fireball
        EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
        // Main-target capsules keep the attack info in slot 3. Splash capsules below store only
        // three entries.
        effectCapsule.UserData(State.KeepFiring, bulletEffect, zombieController, info);

        GameObject targetEffect;

        // Critical takes priority over penetration, and penetration over a normal hit. All three
        // requests resolve to the same prefab, which Fire has already pooled.
        if (info.type == WeaponNewControllerAttackInfo.DamageType.Critical)
        {
            targetEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectCriticalPrefabName());
        }
        else if (info.penetration)
        {
            targetEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectPenetrationPrefabName());
        }
        else
        {
            targetEffect = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectNormalPrefabName());
        }

        Transform targetTransform = targetEffect.transform;
        // Tagging with EffectObjectTag() lets the KeepFiring handler return this hit effect
        // through CommandRelatedObjectListWithTag when the step ends.
        targetEffect.tag = EffectObjectTag();
        targetEffect.SetActive(true);

        ParticleSystem[] particleSystemArrayAtBullet = bulletEffect.GetComponentsInChildren<ParticleSystem>();

        // Passes the attack info to the zombie's own effect handler.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(0).Initialize(zombieController, zombieController.EffectCapsuleHeroEffectEventHandler, 3, info);
        // Pins the hit effect to the zombie with a random offset of up to 0.1 on each axis, so
        // repeated hits do not stack on one point.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionAttachToTransform>(0).Initialize(targetTransform, zombieController.zombieTransform, BlVector2Helper.Create(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f)));
        // Tints the sprite from transparent red to half-alpha red over 0.3 seconds. The handlers
        // later reset the blend colour to white with zero alpha.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionBlendColor>(0).Initialize(0.3f, zombieController.zombieTransform, zombieController.spriteRenderer, BlColorHelper.Create(1, 0, 0, 0), BlColorHelper.Create(1, 0, 0, 0.5f));
        GenerateDamageNumberEffect(effectCapsule, 0, 0.3f, zombieController, info);

        for (int index = 0, end = particleSystemArrayAtBullet.Length; index < end; ++index)
        {
            effectCapsule.CommandGenerator_Add<EffectCapsuleActionParticleSystemChangeStartSpeed>(0).Initialize(0.5f, particleSystemArrayAtBullet[index], bulletEffect.transform, zombieController.zombieTransform, 0f, TappingEffectPower());
        }

        // Ends the step. The handler then decides whether to keep burning the same zombie, rotate
        // to another or stop.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, 1, targetEffect, zombieController, TargetType.Target);

        if (attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
        {
            // Splash damage applies only to Tapping. Candidates come from the zombie manager's
            // list sorted against the main target's position, and each one reuses the main
            // target's info, including damage worked out from the main target's TotalHealth.
            List<ZombieController> source = zombieManager.SortedZombieControllerList(zombieController.zombieTransform.position);
            int num = 0;
            for (int index = 0, end = source.Count; index < end; ++index)
            {
                ZombieController zombieController2 = source[index];

                // Stops once num reaches SplashMaxCount. For example, with a maximum of 2 only the
                // first two qualifying zombies in list order get splash capsules.
                if (num >= (int)heroController.scriptData.definitionRecord.SplashMaxCount)
                {
                    break;
                }
                if (zombieController2 == zombieController)
                {
                    continue;
                }
                if (!zombieController2.AttackPossible())
                {
                    continue;
                }
                // Skips zombies farther than SplashDistance from the main target. For example,
                // with a distance of 1.5 a zombie 2 units away gets no splash.
                if ((zombieController.zombieTransform.position - zombieController2.zombieTransform.position).magnitude > heroController.scriptData.definitionRecord.SplashDistance)
                {
                    continue;
                }
                ++num;

                effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
                // Only three user data entries are stored. The handler for event 2 reads slot 2
                // alone.
                effectCapsule.UserData(State.KeepFiring, bulletEffect, zombieController2);

                GameObject targetEffectNearTarget;

                if (info.type == WeaponNewControllerAttackInfo.DamageType.Critical)
                {
                    targetEffectNearTarget = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectCriticalPrefabName());
                }
                else if (info.penetration)
                {
                    targetEffectNearTarget = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectPenetrationPrefabName());
                }
                else
                {
                    targetEffectNearTarget = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TargetEffectNormalPrefabName());
                }

                Transform targetTransformNearTarget = targetEffectNearTarget.transform;
                targetEffectNearTarget.tag = EffectObjectTag();
                targetEffectNearTarget.SetActive(true);

                effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(0).Initialize(zombieController2, zombieController2.EffectCapsuleHeroEffectEventHandler, 3, info);
                effectCapsule.CommandGenerator_Add<EffectCapsuleActionAttachToTransform>(0).Initialize(targetTransformNearTarget, zombieController2.zombieTransform, BlVector2Helper.Create(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f)));
                effectCapsule.CommandGenerator_Add<EffectCapsuleActionBlendColor>(0).Initialize(0.3f, zombieController2.zombieTransform, zombieController2.spriteRenderer, BlColorHelper.Create(1, 0, 0, 0), BlColorHelper.Create(1, 0, 0, 0.5f));
                GenerateDamageNumberEffect(effectCapsule, 0, 0.3f, zombieController2, info);
                // Identifier 2 routes this capsule to the splash branch of
                // EffectCapsuleEventHandler rather than the state machine.
                effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(this, EffectCapsuleEventHandler, 2, targetEffectNearTarget, zombieController2, TargetType.NearTarget);
            }
        }
    }

    //
    // 炎球回転、目標選択開始処理
    // Start fireball rotation and target selection
    //
    private void State_RotateToNextTarget_Initialize(ZombieController zombieController, GameObject bulletEffect)
    {
        // The hero looks at the new zombie with up to 0.3 units of random offset on each axis, and
        // the flame is moved back to the weapon position.
        Vector2 targetHitPosition = GetRandomHitPosition(-0.3f, 0.3f, -0.3f, 0.3f);
        heroController.LookAt(((Component)zombieController).transform.position.ToVector2() + targetHitPosition);
        Transform bulletTransform = bulletEffect.transform;
        bulletTransform.position = heroController.WeaponPosition().ToVector2();

        // The target changes here, so any capsule still bound to the old zombie is treated as
        // stale by EffectCapsuleSystemEventHandler.
        targetZombie = zombieController;

        EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
        effectCapsule.UserData(State.RotateToNextTarget, bulletEffect, zombieController);

        effectCapsule.CommandGenerator_Add<EffectCapsuleActionLookAtTransformAxisZ>(0).Initialize(0.5f, bulletTransform, zombieController.zombieTransform, -90f, false);

        ParticleSystem[] particleSystemArrayAtWait = bulletEffect.GetComponentsInChildren<ParticleSystem>();

        for (int index = 0, end = particleSystemArrayAtWait.Length; index < end; ++index)
        {
            effectCapsule.CommandGenerator_Add<EffectCapsuleActionParticleSystemChangeStartSpeed>(0).Initialize(1f, particleSystemArrayAtWait[index], bulletTransform, zombieController.zombieTransform, 0f, TappingEffectPower());
        }

        // Wait of 0.3 seconds between the index-0 commands and the second set of start-speed
        // commands.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionWait>(1).Initialize(0.3f);

        ParticleSystem[] particleSystemArrayAtNext = bulletEffect.GetComponentsInChildren<ParticleSystem>();

        for (int index = 0, end = particleSystemArrayAtNext.Length; index < end; ++index)
        {
            effectCapsule.CommandGenerator_Add<EffectCapsuleActionParticleSystemChangeStartSpeed>(1).Initialize(1f, particleSystemArrayAtNext[index], bulletTransform, zombieController.zombieTransform, 0f, TappingEffectPower());
        }

        // Queued under index 2 after the wait. Its event makes the handler check whether to stop
        // or start a KeepFiring step on the new zombie.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(2).Initialize(this, EffectCapsuleEventHandler, 1, bulletEffect, zombieController, TargetType.Target);
    }

    //
    // 残り炎球拡散終了開始処理
    // Start ending the diffusion of the remaining fireballs
    //
    private void State_Fadeout_Initialize(ZombieController targetZombie, GameObject bulletEffect)
    {
        // The field is cleared first, but the parameter still holds the zombie that was passed in.
        // Callers pass the field's value, so the position below still refers to the last target.
        // The parameter must not be null whenever the flame has particle systems.
        this.targetZombie = null;
        EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(EffectCapsuleSystemEventHandler);
        effectCapsule.UserData(State.Fadeout, bulletEffect, null);

        ParticleSystem[] particleSystemArray = bulletEffect.GetComponentsInChildren<ParticleSystem>();

        for (int index = 0, end = particleSystemArray.Length; index < end; ++index)
        {
            ParticleSystem.EmissionModule emission = particleSystemArray[index].emission;
            // Turning emission off lets particles already in the air finish while no new ones
            // appear.
            emission.enabled = false;
            // Start speed is moved to 0 over 0.5 seconds toward the zombie's position as it stands
            // now, not its transform.
            effectCapsule.CommandGenerator_Add<EffectCapsuleActionParticleSystemChangeStartSpeed>(0).Initialize(0.5f, particleSystemArray[index], bulletEffect.transform, targetZombie.zombieTransform.position, 0f, 0f);
        }
    }

    public override void StopTappingAttack()
    {
        // Only sets a flag. The attack stops at the next KeepFiring, RotateToNextTarget or cancel
        // event.
        stopFire = true;
    }

    //
    // 貫通攻撃処理停止フラグ設定
    // Penetration attack process stop flag setting
    //
    protected override bool DoNotProcessPenetration()
    {
        return true;
    }

    //
    // 攻撃処理実施
    // Implement attack process
    //
    public override void Fire(WeaponNewControllerAttackInfo.Source attackSource, ZombieController target)
    {
        
        // Ignores new fire requests while an attack is running, so only one flame chain exists per
        // controller.
        if (firing)
        {
            return;
        }

        Vector2 targetHitPosition = GetRandomHitPosition(-0.3f, 0.3f, -0.3f, 0.3f);
        heroController.LookAt(target.transform.position.ToVector2() + targetHitPosition);

        stopFire = false;
        // Clears the looping sound and any flame objects left from an earlier attack before a new
        // one starts.
        OnNextWave();
        if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectNormalPrefabName()))
        {
            GameObject prefab = UnityEngine.Object.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectNormalPrefabName())) as GameObject;

            prefab.tag = EffectObjectTag();
            prefab.SetActive(false);

            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, TargetEffectNormalPrefabName());
        }

        // Every target-effect name resolves to the same prefab, so once the first block has pooled
        // it, this check and the next find it present.
        if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectCriticalPrefabName()))
        {
            GameObject prefab = UnityEngine.Object.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectCriticalPrefabName())) as GameObject;

            prefab.tag = EffectObjectTag();
            prefab.SetActive(false);

            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, TargetEffectCriticalPrefabName());
        }

        if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TargetEffectPenetrationPrefabName()))
        {
            GameObject prefab = UnityEngine.Object.Instantiate(BlResourcesLoader.Instance.Load(TargetEffectPenetrationPrefabName())) as GameObject;

            prefab.tag = EffectObjectTag();
            prefab.SetActive(false);

            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, TargetEffectPenetrationPrefabName());
        }
        // Stored in the field because the KeepFiring step and the handlers read the source from
        // there.
        this.attackSource = attackSource;
        State_Begin_Initialize(target, attackSource);

        firing = true;
 
    }
    //
    // 攻撃処理at Capsule停止
    // Attack processing at Capsule stop
    //
    public override void EffectCapsuleEventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray)
    {
        // Splash capsule finished: its hit effect is returned. The sprite colour is reset only if
        // the zombie is still in the manager's list, since it may have been removed while burning.
        if (eventIdentifier == 2)
        { // near
            ZombieController zombieController2 = (ZombieController)sender.UserData()[2];

            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
            if (TZSceneHelper.Scene().ZombieManager_Get().ZombieList().Contains(zombieController2))
            {
                BlShaderTextureColorBlender.SetBlendingColor(zombieController2.spriteRenderer, BlColorHelper.Create(1, 1, 1, 0));
            }
        }

        if (eventIdentifier == 1)
        {
            // Reads the layout written by the State_*_Initialize methods: state, flame object and
            // zombie in slots 0 to 2, and the TargetType as the event's third data item.
            State state = (State)sender.UserData()[0];
            GameObject bulletEffect = (GameObject)sender.UserData()[1];
            ZombieController zombieController = (ZombieController)sender.UserData()[2];
            TargetType targetType = (TargetType)dataArray[2];

            // A NearTarget event releases only its own hit effect, resets the colour, stops the
            // loop sound and leaves the state machine unchanged.
            if (targetType == TargetType.NearTarget)
            {
                BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
                BlShaderTextureColorBlender.SetBlendingColor(zombieController.spriteRenderer, BlColorHelper.Create(1, 1, 1, 0));
                BlSoundManager.Instance.Stop("flamethrower2.ogg");
                return;
            }

            switch (state)
            {
                case State.Begin:
                    // Slot 3 holds the ammo flag and slot 4 the source, which exist only in Begin
                    // capsules.
                    bool count = (bool)sender.UserData()[3];
                    WeaponNewControllerAttackInfo.Source source = (WeaponNewControllerAttackInfo.Source)sender.UserData()[4];
                    if(count)
                    {
                        BlSingleton<GameSaveDataManager>.Instance.resource.ammo += 1;
                    }
                    if (source == WeaponNewControllerAttackInfo.Source.Auto)
                    {
                        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(bulletEffect);
                    }
                    State_KeepFiring_Initialize(zombieController, bulletEffect);
                    break;

                case State.KeepFiring:
                    BlShaderTextureColorBlender.SetBlendingColor(zombieController.spriteRenderer, BlColorHelper.Create(1, 1, 1, 0));

                    BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));

                    // After a KeepFiring step an Auto attack always ends. A Tapping attack ends
                    // when bullets run out or stopFire is set, and fades out instead of vanishing
                    // at once.
                    if (attackSource == WeaponNewControllerAttackInfo.Source.Auto || remainingBulletCount == 0 || stopFire)
                    {
                        if (attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
                        {
                            State_Fadeout_Initialize(targetZombie, bulletEffect);
                        }
                        else
                        {
                            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(bulletEffect);
                        }

                        firing = false;

                        stopFire = false;

                        BlSoundManager.Instance.Stop("flamethrower2.ogg");

                        return;
                    }
                    // If no target is left, the flame is returned and the attack ends. If
                    // NextTarget gives the same zombie, another KeepFiring step starts without
                    // turning. Otherwise the flame rotates first.
                    ZombieController zombieControllerAtNextTarget = NextTarget();

                    if (zombieControllerAtNextTarget == null)
                    {
                        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(bulletEffect);
                        firing = false;

                        stopFire = false;

                        BlSoundManager.Instance.Stop("flamethrower2.ogg");

                        return;
                    }
                    if (zombieControllerAtNextTarget != zombieController)
                    {
                        State_RotateToNextTarget_Initialize(zombieControllerAtNextTarget, bulletEffect);
                    }
                    else
                    {

                        State_KeepFiring_Initialize(zombieController, bulletEffect);

                    }
                    break;

                case State.RotateToNextTarget:
                    // RotateToNextTarget is also where a Tapping attack can stop. Otherwise the
                    // next damage step starts on the zombie the flame turned to.
                    if (remainingBulletCount == 0 || stopFire)
                    {
                        State_Fadeout_Initialize(targetZombie, bulletEffect);
                        firing = false;

                        stopFire = false;

                        BlSoundManager.Instance.Stop("flamethrower2.ogg");
                        return;
                    }

                    State_KeepFiring_Initialize(zombieController, bulletEffect);
                    break;

                case State.Fadeout:
                    // Returns the flame object along with any hit effects and flame-tagged objects
                    // still linked to the capsule.
                    BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(bulletEffect);
                    BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
                    BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectFlameThrowerTag(attackSource)));
                    break;
            }
        }
    }

    //
    // 攻撃処理end Capsule停止
    // Attack process end Capsule stop
    //
    public void EffectCapsuleSystemEventHandler(EffectCapsule sender, EffectCapsule.SystemEvent eventType, params object[] valueArray)
    {
        // Only cancellations caused by a destroyed related object are handled here. All other
        // system events are ignored.
        if (eventType != EffectCapsule.SystemEvent.OnCommandCanceledBecauseOneOfRelatedObjectDestroyed)
        {
            return;
        }

        ZombieController zombieController = (ZombieController)sender.UserData()[2];

        // The cast to object checks the C# reference, so a Unity object that was destroyed but is
        // still referenced passes this test. Fadeout capsules (null zombie) and capsules for any
        // zombie other than targetZombie only give back their hit effects.
        if ((object)zombieController == null || zombieController != targetZombie)
        {
            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
            return;
        }

        bool requestBulletEffectReturn = false;
        bool endFire = false;
        GameObject nextBulletEffect = null;
        ZombieController nextZombieController = null;

        // An Auto attack or a pending stop ends the attack here, and stopFire is cleared so the
        // next Fire starts clean.
        if (attackSource == WeaponNewControllerAttackInfo.Source.Auto || stopFire)
        {
            firing = false;
            if (stopFire)
            {
                stopFire = false;
            }

            requestBulletEffectReturn = true;
            endFire = true;
            BlSoundManager.Instance.Stop("flamethrower2.ogg");
        }
        else
        {

            // For Tapping the chain tries to carry on. The flame object is recovered from the
            // cancelled capsule by its source tag, and if none is found the attack ends.
            nextZombieController = NextTarget();

            requestBulletEffectReturn = true;

            if (nextZombieController == null)
            {
                firing = false;
                stopFire = false;

                endFire = true;
            }
            else
            {
                List<GameObject> nextBulletEffectList = sender.CommandRelatedObjectListWithTag(EffectObjectFlameThrowerTag(attackSource));

                if (nextBulletEffectList == null || nextBulletEffectList.Count == 0)
                {
                    firing = false;
                    stopFire = false;
                    endFire = true;
                }
                else
                {
                    nextBulletEffect = nextBulletEffectList[0];
                    endFire = false;
                }
            }
        }

        if (requestBulletEffectReturn)
        {
            // requestBulletEffectReturn is true on every path above, so the cancelled capsule's
            // hit effects are always returned.
            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
        }

        // When ending, Tapping fades the flame out from the capsule's user data, while Auto
        // returns the flame-tagged objects at once.
        if (endFire)
        {
            if (attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
            {
                GameObject bulletEffect = (GameObject)sender.UserData()[1];
                State_Fadeout_Initialize(targetZombie, bulletEffect);
            }
            else
            {
                BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectFlameThrowerTag(attackSource)));
            }
            BlSoundManager.Instance.Stop("flamethrower2.ogg");
        }
        else if (nextZombieController == null || !((Component)nextZombieController).gameObject.activeInHierarchy)
        {
            if (attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
            {
                GameObject bulletEffect = (GameObject)sender.UserData()[1];
                State_Fadeout_Initialize(targetZombie, bulletEffect);
            }
            else
            {
                BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectTag()));
                BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(sender.CommandRelatedObjectListWithTag(EffectObjectFlameThrowerTag(attackSource)));
            }
            BlSoundManager.Instance.Stop("flamethrower2.ogg");
        }
        else
        {
            // The recovered flame object is reused for the rotation, so no new flame is taken from
            // the pool.
            State_RotateToNextTarget_Initialize(nextZombieController, nextBulletEffect);
        }
    }

    //
    // ウェーブ更新後、残存リソースの片付け。
    // Clean up remaining resources after updating the wave.
    //
    public override void OnNextWave()
    {
        // Stops the looping sound and hands back to the pool the plain flame prefabs by name and
        // every object carrying either source's flame tag.
        BlSoundManager.Instance.Stop("flamethrower2.ogg");
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithName(FlameThrowerPrefabName_Tapping());
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithName(FlameThrowerPrefabName_Auto());
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithTag(EffectObjectFlameThrowerTag(WeaponNewControllerAttackInfo.Source.Auto));
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithTag(EffectObjectFlameThrowerTag(WeaponNewControllerAttackInfo.Source.Tapping));
    }
}
