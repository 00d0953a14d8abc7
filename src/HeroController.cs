/*
 * Runs one hero's weapon as a fixed-step state machine. Taps arrive through
 * Weapon_ProcessUserInput and set timers and flags. Each OnFixedUpdate counts those timers down,
 * then moves between Standby, Attack_ShowAnimation and ReloadBullet, playing the matching animator
 * clip and firing the weapon controller at its next zombie target. OnStart must run first: it
 * loads the definition record, sets per-identifier flags, and builds the weapon and the skill. The
 * skill also receives pause, resume, position, touch and per-step calls. The helpers at the end
 * map the model and a per-hero weapon offset into main-camera coordinates for aiming.
 */
using UnityEngine;
using System;

public class HeroController : BlMonoBehaviourObject, BlMemoryStreamHandler
{
	/// <summary>
	/// Standby waits until the next attack is due. Attack_ShowAnimation plays the attack clip and
	/// fires once per cycle. ReloadBullet waits out the reload time and then returns to Standby.
	/// </summary>
	public enum _State : int
	{
		Standby = 0,
		Attack_ShowAnimation,
		ReloadBullet
	}

	public HeroManager heroManager;
	ZombieManager zombieManager;
	
	HeroScriptData _scriptData;
	public HeroScriptData scriptData
	{
		get {
			return _scriptData;
		}
		set {
			_scriptData = value;
		}
	}

	[HideInInspector]
	public Transform modelTransform;
	[HideInInspector]
	public Camera heroCamera;
	WeaponNewController _weaponNew;
	public WeaponNewController weaponNew {
		get {
			return _weaponNew;
		}
		private set {
			_weaponNew = value;
		}
	}
	HeroSkill _skill;
	public HeroSkill skill {
		get {
			// Lazy creation lets callers read the skill before OnStart; OnStart checks _skill for
			// null so it is not built twice.
			if (_skill == null) {
				InitSkillSet();
			}
			return _skill;
		}
	}

	public bool initialized;
	public bool firedInCurrentAnimation;

	public bool applyAutoAttack = true;
	bool weaponInfo_autoAttackValid = true;

	protected override void OnAwake()
	{
		// Both lookups are dereferenced directly, so the prefab needs a child named "_3DData" and
		// the scene needs an object tagged "HeroCamera".
		modelTransform = transform.Find("_3DData").GetComponent<Transform>();
		heroCamera = GameObject.FindWithTag("HeroCamera").GetComponent<Camera>();
		weaponNew = null;
	}
	
	bool applyImmediateAttack;
	bool infinityBullet;

	public GameObject shadowObject;
	Animator animator;

	protected override void OnStart()
	{
		initialized = true;

		// The record supplies the intervals, first-tap delay and reload time, so it has to be
		// loaded before Weapon_ResetTriggerTime and any tap input.
		scriptData.definitionRecord = BlSingleton<HeroDataTableDefinition>.Instance.Get( scriptData.identifier );

		// For Jason, every tap attacks at once, ammo is infinite, and with auto attack off the
		// hero attacks only while the tap flag is set. Kurt gets infinite ammo only.
		if(scriptData.identifier == HeroScriptData.Identifier.Jason)
		{
			applyImmediateAttack = true;
			infinityBullet = true;
			weaponInfo_autoAttackValid = false;
		}
		else if(scriptData.identifier == HeroScriptData.Identifier.Kurt)
		{
			infinityBullet = true;
		}
		
		heroManager = TZSceneHelper.Scene().HeroManager_Get();
		zombieManager = TZSceneHelper.Scene().zombieManager;

		animator = GetComponentInChildren<Animator>();

		// At this point the tap duration is still zero, so the first automatic attack waits
		// attackIntervalAutoFire.
		Weapon_ResetTriggerTime();

		WeaponPrepare();

		animator.Play("idle");
		animator.speed = BlMonoBehaviourObjectManager.timeScale;

		if(_skill == null)
		{
			InitSkillSet();
		}
	}

	protected override void OnUpdatePause()
	{
		if(_skill != null) _skill.OnUpdatePause();
	}

	protected override void OnUpdateResume()
	{
		if(_skill != null) _skill.OnUpdateResume();
	}

	/// <summary>
	/// Dereferences weaponNew, so it can only be called after OnStart has built the weapon.
	/// </summary>
	public void Prepare()
	{
		weaponNew.firing = false;
		weaponNew.StopTappingAttack();
		weaponNew.ReturnEffect();
	}

	/// <summary>
	/// Builds one weapon controller type for each identifier, gives it the damage-number colours,
	/// and reloads its bullets before the first attack.
	/// </summary>
	private void WeaponPrepare()
	{
		switch(scriptData.identifier)
		{
		case HeroScriptData.Identifier.Jason:
			weaponNew = WeaponNewController.Generate<WeaponNewMachinegunController>(this, zombieManager);
			applyAutoAttack = false;
			break;
		case HeroScriptData.Identifier.Amy:
			weaponNew = WeaponNewController.Generate<WeaponNewSniperRifle>(this, zombieManager);
			break;
		case HeroScriptData.Identifier.Kurt:
			weaponNew = WeaponNewController.Generate<WeaponNewCrossbowController>(this, zombieManager);
			break;
		case HeroScriptData.Identifier.Ed:
			weaponNew = WeaponNewController.Generate<WeaponNewFlameThrowerControllerNew>(this, zombieManager);
			break;
		case HeroScriptData.Identifier.Larry:
			weaponNew = WeaponNewController.Generate<WeaponNewGatlingController>(this, zombieManager);
			break;
		default :
			break;
		}

		weaponNew.numberPanelColorArray = heroManager.weaponDamageNumberColorList;
		weaponNew.BulletReload();
	}

	/// <summary>
	/// Hands the new skill this controller. If updates are already suspended, the skill is paused
	/// at once to match.
	/// </summary>
	private void InitSkillSet()
	{
		switch(scriptData.identifier)
		{
		case HeroScriptData.Identifier.Jason:
			_skill = new HeroSkillTypeAttackAutoTapping();
			break;
		case HeroScriptData.Identifier.Amy:
			_skill = new HeroSkillTypeIncreaseHeroAttackDamageMultiplier();
			break;
		case HeroScriptData.Identifier.Kurt:
			_skill = new HeroSkillTypeIncreaseHeroCriticalChance();
			break;
		case HeroScriptData.Identifier.Ed:
			_skill = new HeroSkillTypeIncreaseHeroPenetrationChance();
			break;
		case HeroScriptData.Identifier.Larry:
			_skill = new HeroSkillTypeGenerateEnzymeObject();
			break;
		}
		
		_skill.Initialize(this);

		if(UpdateValid() == false)
		{
			_skill.OnUpdatePause();
		}
	}

	public _State State
	{
		get {
			return _state;
		}
		set {
			_state = value;
		}
	}
	_State _state;

	/// <summary>
	/// Returns early before OnStart and during reload. An immediate-attack hero forces an attack on
	/// the next step. Otherwise a tap with no burst active starts one: it plays the ready sound and
	/// arms the first-tap delay and the duration. A tap during a burst only resets the duration to
	/// tapAttackTimeDuration; it does not add to it.
	/// </summary>
	public void Weapon_ProcessUserInput(float tapAttackTimeDuration)
	{
		if(initialized == false)
		{
			return;
		}
		
		if(State == _State.ReloadBullet)
		{
			return;
		}

		if(applyImmediateAttack)
		{
			weaponInfo_remainingTappingTimeDuration = 0.0f;
			weaponInfo_bAutoAttackByTapping = true;
			// The value is tiny but positive, so one fixed step drives it negative. This hero's
			// next attack is gated by the tap flag, not this timer.
			weaponInfo_remainingNextAutoAttackTime = 0.00001f;
		}
		else if(weaponInfo_bAutoAttackByTapping == false && weaponInfo_remainingTappingTimeDuration <= 0.0f)
		{
			weaponNew.PlayReadySound();

			weaponInfo_remainingFirstTappingAttackTime = scriptData.definitionRecord.delayTimeForFirstTappingAttack;
			weaponInfo_remainingTappingTimeDuration = tapAttackTimeDuration;
			// Ed sets the tap flag only while the weapon is already firing in the attack state.
			// Other heroes always set it, which makes Weapon_CheckNextAttack wait for the
			// first-tap delay.
			if(scriptData.identifier == HeroScriptData.Identifier.Ed)
			{
				if (weaponNew.firing) {
					if (State == _State.Attack_ShowAnimation) {
						weaponInfo_bAutoAttackByTapping = true;
					}
				}
			}
			else
			{
				weaponInfo_bAutoAttackByTapping = true;
			}
		}
		else
		{
			weaponInfo_remainingTappingTimeDuration = tapAttackTimeDuration;
		}
	}


	float weaponInfo_remainingTappingTimeDuration;
	float weaponInfo_remainingNextAutoAttackTime;
	
	WeaponNewControllerAttackInfo.Source weaponInfo_attackSource;


	float weaponInfo_remainingFirstTappingAttackTime;

	bool	weaponInfo_firedInCurrentCycle;
	
	bool weaponInfo_bAutoAttackByTapping;

	/// <summary>
	/// Runs first on every fixed step. When the tap duration runs out, tapping attack and its loop
	/// stop. Once the first-tap delay has elapsed, heroes with auto attack clear the tap flag each
	/// step, so for them the flag only covers the delay window. The next-attack timer stops at its
	/// first value at or below zero, keeping the overshoot.
	/// </summary>
	void Weapon_UpdateTriggerTime()
	{
		if(weaponInfo_remainingTappingTimeDuration > 0.0f)
		{
			weaponInfo_remainingTappingTimeDuration -= BlMonoBehaviourObjectManager.fixedDeltaTime;
			if(weaponInfo_remainingTappingTimeDuration <= 0.0f)
			{
				weaponNew.StopTappingAttack();

				weaponNew.StopTappingAttackLoopingBackground();
			}
		}
		
		if(weaponInfo_remainingFirstTappingAttackTime > 0.0f)
		{
			weaponInfo_remainingFirstTappingAttackTime -= BlMonoBehaviourObjectManager.fixedDeltaTime;
		}
		else
		{
			if(weaponInfo_autoAttackValid)
			{
				weaponInfo_bAutoAttackByTapping = false;
			}
		}
		
		if(weaponInfo_remainingNextAutoAttackTime > 0.0f)
		{
			weaponInfo_remainingNextAutoAttackTime -= BlMonoBehaviourObjectManager.fixedDeltaTime;
		}
	}

	/// <summary>
	/// Picks the tapping interval while a burst is active, otherwise the auto-fire interval. An
	/// overshoot under one second is subtracted to keep the cadence. Example: interval 0.2 and old
	/// timer -0.05 give 0.15. An overshoot of 0.3 exceeds the interval, so the timer becomes
	/// 0.000001 and the attack comes on the next step.
	/// </summary>
	void Weapon_ResetTriggerTime()
	{
		float tempValue = weaponInfo_remainingNextAutoAttackTime;

		if(weaponInfo_remainingTappingTimeDuration > 0.0f)
		{
			weaponInfo_remainingNextAutoAttackTime = scriptData.definitionRecord.attackIntervalTapping;
		}
		else
		{
			weaponInfo_remainingNextAutoAttackTime = scriptData.definitionRecord.attackIntervalAutoFire;
		}

		// 광클에 의한 자동부활 스킬 버그 수정 time 값이 너무 작음
		if(tempValue < 0 && tempValue > -1)
		{
			tempValue *= -1;
			
			if(weaponInfo_remainingNextAutoAttackTime > tempValue)
			{
				weaponInfo_remainingNextAutoAttackTime -= tempValue;
			}
			else
			{
				weaponInfo_remainingNextAutoAttackTime = 0.000001f;
			}
		}
	}

	/// <summary>
	/// Heroes without auto attack are driven only by the tap flag, and timers are ignored. Other
	/// heroes need the interval timer at or below zero, and during a fresh burst the first-tap
	/// delay must also have elapsed.
	/// </summary>
	bool Weapon_CheckNextAttack()
	{
		if(weaponInfo_autoAttackValid == false)
		{
			if(weaponInfo_bAutoAttackByTapping)
			{
				return true;
			}

			return false;
		}

		if(weaponInfo_remainingNextAutoAttackTime > 0.0f)
		{
			return false;
		}

		if(weaponInfo_bAutoAttackByTapping)
		{
			if(weaponInfo_remainingFirstTappingAttackTime > 0.0f)
			{
				return false;
			}
		}

		return true;
	}

	void Weapon_UpdateAttackSource()
	{
		// The immediate-attack hero always reports Tapping. The others report Tapping only while
		// the burst duration remains.
		if(weaponInfo_remainingTappingTimeDuration > 0.0f || applyImmediateAttack)
		{
			weaponInfo_attackSource = WeaponNewControllerAttackInfo.Source.Tapping;
		}
		else
		{
			weaponInfo_attackSource = WeaponNewControllerAttackInfo.Source.Auto;
		}
	}

	/// <summary>
	/// With no target, heroes without immediate attack stay in their state, and the tap flag of a
	/// no-auto hero is used up. Callers still reset the timer, so the next check waits a full
	/// interval. Otherwise the clip restarts at time 0 and the fired flag is cleared, so
	/// Attack_ShowAnimation fires exactly once.
	/// </summary>
	void Weapon_Attack()
	{
		if(Weapon_Target() == null)
		{
			if(applyImmediateAttack == false)
			{
				if(weaponInfo_autoAttackValid == false)
				{
					weaponInfo_bAutoAttackByTapping = false;
				}
				
				return;
			}
		}

		Weapon_UpdateAttackSource();

		weaponInfo_firedInCurrentCycle = false;

		animator.Play("Take 001", 0, 0.0f);
		animator.speed = BlMonoBehaviourObjectManager.timeScale;

		State = _State.Attack_ShowAnimation;
		
		if(weaponInfo_autoAttackValid == false)
		{
			weaponInfo_bAutoAttackByTapping = false;
		}
	}

	ZombieController Weapon_Target()
	{
		return weaponNew.NextTarget();
	}

	void Weapon_Fire()
	{
		// weapon.target == null
		// when auto attack by acquirement immediate attack
		
		ZombieController targetZombie = Weapon_Target();
		// Marked even when nothing is shot, so a cycle with no target still counts as fired.
		weaponInfo_firedInCurrentCycle = true;
		
		if(targetZombie != null)
		{
			weaponNew.StopReadySound();
			
			weaponNew.Fire( weaponInfo_attackSource, targetZombie );
			
			weaponNew.PlayTappingAttackLoopingBackground();
		}
		else if(targetZombie == null && applyImmediateAttack == true) // 좀비는 없지만 적용될때 
		{
			// Aims slightly right of straight up, with x drawn from 0.1 to 0.6, then fires at a
			// point above the model by 1.3 times the world coordinate of the screen's top edge.
			Vector2 offset = BlVector2Helper.Create(UnityEngine.Random.Range(0.1F, 0.6F), 0);
			LookAt(Vector2.up + offset);
			weaponNew.StopReadySound();
			Vector2 playerListPosition = modelTransform.position;
			playerListPosition.y += BlScreenCoordinate2D.RectWorldCoordinate().Top() * 1.3F;
			weaponNew.FireNullTarget(playerListPosition);
		}
		else
		{
			weaponNew.StopTappingSound();
		}
	}

	bool Weapon_FiredInCurrentCycle()
	{
		return weaponInfo_firedInCurrentCycle;
	}
	
	/// <summary>
	/// Always true, so the first attack-state branch depends only on the fired flag.
	/// </summary>
	bool Weapon_FirePossibleInCurrentCycle()
	{
		return true;
	}
	
	/// <summary>
	/// Heroes with infinite ammo never run out; the others run out at zero bullets.
	/// </summary>
	bool Weapon_CheckOutOfAmmo()
	{
		if(infinityBullet || weaponNew.remainingBulletCount > 0)
		{
			return false;
		}

		return true;
	}

	float weaponInfo_weaponReloadingPlayTime;
	float weaponInfo_weaponReloadingPlayTimeTotal;
	
	/// <summary>
	/// Bullets are restored at once, but the hero stays locked in ReloadBullet until the timer
	/// ends. With a reload item of value v, time is multiplied by v and clip speed by 1/v. Example:
	/// v = 0.5 turns a 2-second reload into 1 second with the clip at double speed.
	/// </summary>
	void Weapon_Reload()
	{
		float weaponReload_ispeed = 1.0f;
		
		weaponNew.BulletReload();
		
		animator.Play("reload", 0, 0);

		State = _State.ReloadBullet;
		weaponInfo_weaponReloadingPlayTime = 0.0f;
		weaponInfo_weaponReloadingPlayTimeTotal = scriptData.definitionRecord.reloadingTime;

		if(BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_DecreaseReloadTime))
		{
			weaponInfo_weaponReloadingPlayTimeTotal *= (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_DecreaseReloadTime);
			weaponReload_ispeed = 1.0f/ (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_DecreaseReloadTime);
		}

		animator.speed = weaponReload_ispeed  * BlMonoBehaviourObjectManager.timeScale;
	}

	void Weapon_Release()
	{
		animator.Play("idle", 0, 0);
		animator.speed = BlMonoBehaviourObjectManager.timeScale;

		State = _State.Standby;
	}
	
	/// <summary>
	/// Timers are updated before the state is read, so every check this step sees the decremented
	/// values.
	/// </summary>
	protected override void OnFixedUpdate()
	{
		Weapon_UpdateTriggerTime();

		switch(_state)
		{
		case _State.Standby:
			{
				if( Weapon_CheckNextAttack() )
				{
					Weapon_Attack();
					Weapon_ResetTriggerTime();
				}
			}
			break;
		case _State.Attack_ShowAnimation:
			{
				if( Weapon_FiredInCurrentCycle() == false && Weapon_FirePossibleInCurrentCycle() == true )
				{
					if(scriptData.identifier == HeroScriptData.Identifier.Jason && _skill.state == HeroSkill.State.UsingSkill)
					{
						// Jason's active skill fires awaken count plus one shots, clamped to
						// 1..20. Example: a count of 4 gives 5 shots, and a count of 30 gives 20.
						int fireCount = (int)BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount + 1;
						fireCount = Mathf.Clamp( fireCount , 1, 20);

						for(int i = 0; i < fireCount; i++)
						{
							Weapon_Fire();
						}
					}
					else
					{
						Weapon_Fire();
					}

					// Lets the immediate-attack hero start its next attack in the same step it
					// fired.
					if(applyImmediateAttack)
					{
						if(Weapon_CheckNextAttack())
						{
							Weapon_Attack();
							Weapon_ResetTriggerTime();
						}
					}
				}
				else if(Weapon_FiredInCurrentCycle() == false && Weapon_CheckNextAttack())
				{	// intermediate fire
					Weapon_Fire();
					Weapon_Attack();
					Weapon_ResetTriggerTime();
				}
				else if(Weapon_FiredInCurrentCycle() == true && !Weapon_CheckOutOfAmmo() && Weapon_CheckNextAttack() == true)
				{
					// Already fired, with ammo left and the next attack due: the clip restarts
					// without passing through Standby.
					Weapon_Attack();
					Weapon_ResetTriggerTime();
				}
				else if(BlAnimatorExtension.CurrentPlaybackTime(animator) >= 1.0f)
				{
					// For Ed, while a tapping burst continues with ammo left, break leaves only
					// the switch. The hero stays in the attack state instead of stopping, and the
					// skill update below still runs.
					if(scriptData.identifier == HeroScriptData.Identifier.Ed)
					{
						if(weaponInfo_attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
						{
							if(weaponInfo_remainingTappingTimeDuration > 0.0f)
							{
								// 너무 빨리 탭하고 있으면 버벅임 발생
								
								if(Weapon_CheckOutOfAmmo() == false)
								{
									break;
								}
							}
						}
					}

					// At the end of the clip an empty magazine leads to reload; otherwise the hero
					// returns to Standby.
					weaponNew.StopTappingAttack();
					
					// full reload check
					if(Weapon_CheckOutOfAmmo())
					{
						Weapon_Reload();
					}
					else
					{
						Weapon_Release();
					}
				}
			}
			break;
		case _State.ReloadBullet:
			{
				weaponInfo_weaponReloadingPlayTime += BlMonoBehaviourObjectManager.fixedDeltaTime;
				
				// The total is recomputed every step from the current effect board, so a change in
				// the reload item during a reload moves the end time.
				float weaponReloadingPlayTimeTotal = scriptData.definitionRecord.reloadingTime;
				if(BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_DecreaseReloadTime))
				{
					weaponReloadingPlayTimeTotal *= (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_DecreaseReloadTime);
				}
				
				if( weaponInfo_weaponReloadingPlayTime >= weaponReloadingPlayTimeTotal )
				{
					Weapon_Release();
					// Resetting after the reload makes the next attack wait a full interval.
					Weapon_ResetTriggerTime();
				}
			}
			break;
		}

		// Skill updates are skipped while the battle tutorial guide is valid.
		if(BlSingleton<TutorialExtensionGuideBattle>.Instance.Valid() == false)
		{
			_skill.Update();
		}
	}

	void Fire()
	{

	}

	public Vector3 PositionInMainCamera()
	{
		// Converts the model position from heroCamera space into main-camera world coordinates;
		// LookAt uses this as its origin.
		Vector3 mainCameraPosition = BlScreenCoordinate2D.WorldToWorldCoordinatePosition(BlScreenCoordinate2D.MainCamera(), heroCamera, modelTransform.position);
		return mainCameraPosition;
	}
	
	public Vector3 ShadowPositionInMainCamera()
	{
		return BlScreenCoordinate2D.WorldToWorldCoordinatePosition(BlScreenCoordinate2D.MainCamera(), heroCamera, modelTransform.position.Move(0, 0, -0.03f));
	}

	public void WriteTo (BlMemoryStream memoryStream)
	{

	}

	public bool ReadFrom (BlMemoryStream memoryStream)
	{
		return true;
	}


	public void EffectCapsuleEventHandler(EffectCapsule sender, int eventIdentifier,object[] dataArray)
	{
	}
	
	/// <summary>
	/// A per-hero angle offset in degrees that LookAt adds to the yaw; identifiers without a case
	/// get 0.
	/// </summary>
	public float RelativeRotationValue()
	{
		float relativeRotationValue = 0.0f;

		switch(scriptData.identifier)
		{
		case HeroScriptData.Identifier.Jason:
			relativeRotationValue = -2.0F;
			break;
		case HeroScriptData.Identifier.Amy:
			relativeRotationValue = -8.0F;
			break;
		case HeroScriptData.Identifier.Kurt:
			relativeRotationValue = -9.0F;
			break;
		case HeroScriptData.Identifier.Ed:
			relativeRotationValue = -9.0F;
			break;
		case HeroScriptData.Identifier.Larry:
			relativeRotationValue = 14.0F;
			break;
		}

		return relativeRotationValue;
	}

	public float rotationAngle;
	public void LookAt(Vector2 targetPosition)
	{
		// The result is stored in rotationAngle so WeaponPosition can rotate the muzzle offset by
		// the same yaw.
		float angle  = 90 - BlMath.AngleDegreeWithPosition(PositionInMainCamera().ToVector2(), targetPosition);
		angle += RelativeRotationValue();
		rotationAngle = angle;
		modelTransform.localRotation = UnityEngine.Quaternion.Euler(0f, angle, 0f);
	}

	public void PositionUpdated()
	{
		if(_skill != null)
		{
			_skill.PositionUpdated();
		}
	}

	/// <summary>
	/// Rows are indexed by the identifier value minus one, and WeaponPosition scales them by 0.01.
	/// </summary>
	static Vector3[] weaponPositionArray = new Vector3 [] {
		new Vector3(0.888F, 3.621F, 5.2460003F),
		new Vector3(0.512F, 4.052F, 4.756F),
		new Vector3(0.899F, 4.427F, 4.947F),
		new Vector3(0.919F, 3.428F, 3.572F),
		new Vector3(-0.8F, 1.771F, 5.3529997F)
	};


	public Vector3 WeaponPosition()
	{
		Vector3 original = weaponPositionArray[(int)scriptData.identifier - 1] * 0.01F;
		// The offset is placed at the model, then rotated about the model position by the current
		// yaw before projection.
		Vector3 rotatedPosition = (original + modelTransform.position).RotateAroundPivot(modelTransform.position, BlVector3Helper.Create(0.0F, rotationAngle, 0.0F));
		Vector3 weaponScreenPosition = BlScreenCoordinate2D.WorldToWorldCoordinatePosition(BlScreenCoordinate2D.MainCamera(), heroCamera, rotatedPosition);
		if (scriptData.identifier == HeroScriptData.Identifier.Larry)
		{
			// Larry's muzzle position jitters by up to 0.2 on x and y on each call.
			weaponScreenPosition = BlVector2Helper.Create(weaponScreenPosition.x + UnityEngine.Random.Range(-0.2f, 0.2f), weaponScreenPosition.y + UnityEngine.Random.Range(-0.2f, 0.2f));
		}
		return weaponScreenPosition;
	}

	protected override void OnTouch()
	{
		// Touches go to the skill only while updates are suspended and the tutorial manager is
		// activated.
		if(UpdateValid() == false)
		{
			if(BlSingleton<TutorialManager>.Instance.Activated())
			{
				_skill.CheckTouch();
			}

		}
	}
}
