/*
 * Runs one pooled zombie enemy: it fades and rises into place, walks toward a hero, reacts to
 * weapon hits with knockback and a fading HP bar, and on death drops enzyme rewards and returns
 * itself to the pool. OnAwake caches child components, and OnStart calls Initialize, which picks
 * the target hero and enters Generation. OnUpdate handles per-frame visuals and state timers,
 * while OnFixedUpdate moves the transform. A hit arrives through
 * EffectCapsuleHeroEffectEventHandler and goes to Attacked, which changes health, raises
 * HealthChanged and may enter the Attacked state. Leaving that state with no health goes to Dead,
 * which raises ReleaseMe and pools the object, so Delegator must have a subscriber by then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZombieController : BlMonoBehaviourObject, EffectCapsuleActionWatchParticleSystemPlayStateEventHandler, BlGameObjectMemoryPoolInterface
{
	/// <summary>
	/// HealthChanged carries the negative health change as a double; ReleaseMe carries null and is
	/// raised when entering Dead.
	/// </summary>
	public enum Event
	{
		HealthChanged,
		ReleaseMe
	}

	public delegate void EventHandler(ZombieController sender, Event zombieControllerEvent, object data);

	/// <summary>
	/// Flow is Generation, then MoveToHero, then Attacked and back, and Dead is reached only from
	/// CheckDead when MoveToHero is entered with no health.
	/// </summary>
	public enum State
	{
		None = 0,
		Generation = 1,
		MoveToHero = 2,
		Attacked = 3,
		Dead = 4
	}

	/// <summary>
	/// Initialize overwrites this with None and then Generation, so the initializer only matters
	/// before Initialize runs.
	/// </summary>
	private State state = State.MoveToHero;

	private ZombieControllerKnockbackInfoController knockbackInfoController = new ZombieControllerKnockbackInfoController();

	public double initialHealth;

	public double health;

	public ZombieAttribute attribute;

	private int weaponStateLockCount;

	private HeroManager heroManager;

	private HeroController targetHeroController;

	public SpriteRenderer spriteRenderer;

	public SpriteRenderer shadowSpriteRenderer;

	public ZombieControllerFactoryInfo factoryInfo;

	/// <summary>
	/// Generation lasts 0.3 s, while OnUpdate's alpha uses 0.2 s, so the sprite is fully visible
	/// before the state ends.
	/// </summary>
	private float generationPlayTime = 0.3f;

	private float stateAttackedProcessTime;

	private float runtime;

	/// <summary>
	/// Damage promised by pending attacks, added by DamageReserved_Add and reduced as each hit
	/// lands; AttackPossible refuses once it covers the remaining health.
	/// </summary>
	private double damageReservedTotal;

	[HideInInspector]
	public Transform hpBarTransform;

	private SpriteRenderer hpBarBackgroundSpriteRenderer;

	private SpriteRenderer hpBarForegroundSpriteRenderer;

	/// <summary>
	/// Seconds left before the HP bar hides; HPBar_Update counts it down.
	/// </summary>
	private float hpBarRemainingShowTime;

	private Transform shadowTransform;

	/// <summary>
	/// Resting position captured on entering Generation; the rise animation ends here.
	/// </summary>
	private Vector2 generatedPosition;

	private bool remainingKnockbackTime;

	/// <summary>
	/// Picked in the hit handler when the graphic record's gender is non-zero; gender zero uses the
	/// female list.
	/// </summary>
	private static string[] hitSoundFileNameArrayForMale = new string[9]
	{
		"hit_zombie01_grunt01.wav",
		"hit_zombie01_grunt02.wav",
		"hit_zombie01_normal.wav",
		"hit_zombie02_grunt01.wav",
		"hit_zombie02_grunt02.wav",
		"hit_zombie02_normal.wav",
		"hit_zombie03_grunt01.wav",
		"hit_zombie03_grunt02.wav",
		"hit_zombie03_normal.wav"
	};

	private static string[] hitSoundFileNameArrayForFemale = new string[5]
	{
		"hit_zombie01_grunt03.wav",
		"hit_zombie01_normal.wav",
		"hit_zombie02_grunt03.wav",
		"hit_zombie02_normal.wav",
		"hit_zombie03_normal.wav"
	};

	public bool initialized;

	public GameObject dustObject;

	private Rigidbody2D rigidBody2D;

	public CircleCollider2D _collider2D;

	public Animator animator;

	private Vector3 targetHeroPositionInMainCamera;

	/// <summary>
	/// Set by the killing hit; a critical kill splits a normal zombie's reward into two pops.
	/// </summary>
	private bool bCriticalDead;

	private bool bDustGenerated;

	/// <summary>
	/// Makes GenerateReward pay out once per life even though the dying branch of OnUpdate calls it
	/// every frame; reset on reuse from the pool.
	/// </summary>
	private bool hasReward = true;

	public Transform zombieTransform
	{
		get;
		private set;
	}

	public event EventHandler Delegator;

	public Delegate[] DelegatorList()
	{
		return this.Delegator.GetInvocationList();
	}

	/// <summary>
	/// Expects children named "HpBar" (with "Background" and "Foreground") and "Shadow"; a missing
	/// one makes the Find chain fail here.
	/// </summary>
	protected override void OnAwake()
	{
		zombieTransform = base.GetComponent<Transform>();
		hpBarTransform = zombieTransform.Find("HpBar");
		hpBarBackgroundSpriteRenderer = hpBarTransform.Find("Background").GetComponent<SpriteRenderer>();
		hpBarForegroundSpriteRenderer = hpBarTransform.Find("Foreground").GetComponent<SpriteRenderer>();
		shadowTransform = zombieTransform.Find("Shadow");
		rigidBody2D = base.GetComponent<Rigidbody2D>();
		_collider2D = base.GetComponent<CircleCollider2D>();
		shadowSpriteRenderer = zombieTransform.Find("Shadow").GetComponent<SpriteRenderer>();
		spriteRenderer = base.GetComponentInChildren<SpriteRenderer>();
		animator = zombieTransform.GetComponentInChildren<Animator>();
		AwakeFromGameObjectMemoryPool();
	}

	/// <summary>
	/// Resets per-life state for reuse; OnAwake calls it too, so a new object starts like a
	/// recycled one. Clearing Delegator means the owner must subscribe again after every reuse.
	/// </summary>
	public void AwakeFromGameObjectMemoryPool()
	{
		this.Delegator = null;
		ScenePlayManager scenePlayManager = TZSceneHelper.Scene();
		if (scenePlayManager != null)
		{
			heroManager = scenePlayManager.HeroManager_Get();
		}
		zombieTransform.localScale = BlVector3Helper.Create(1f, 1f, 1f);
		bDustGenerated = false;
		damageReservedTotal = 0.0;
		hasReward = true;
	}

	protected override void OnRelease()
	{
	}

	protected override void OnStart()
	{
		Initialize();
	}

	/// <summary>
	/// Normal zombies target a hero chosen by RollDice over HeroCount, and other types always
	/// target hero 0. The hero's position is read once, so movement heads to that fixed point.
	/// Setting state to None first means State_Set runs no exit step for a previous state. Animator
	/// speed 0 holds the walk pose still during the rise.
	/// </summary>
	public void Initialize()
	{
		initialized = true;
		if (attribute.zombieType == ZombieAttribute.ZombieType.Normal)
		{
			targetHeroController = heroManager.Hero(BlRandomHelper.RollDice(heroManager.HeroCount()));
		}
		else
		{
			targetHeroController = heroManager.Hero(0);
		}
		Transform_Initialize();
		targetHeroPositionInMainCamera = targetHeroController.PositionInMainCamera().ToVector2().ToVector3();
		animator.Play("ZombieAnimation_MoveToHero");
		animator.speed = 0f;
		state = State.None;
		runtime = 0f;
		State_Set(State.Generation);
	}

	protected override void OnUpdate()
	{
		Vector2 vector = zombieTransform.position.ToVector2().ToScreenCoordinatePosition();
		knockbackInfoController.OnUpdate();
		HPBar_Update();
		switch (State_Get())
		{
		case State.Generation:
		{
			// Alpha is runtime/0.2, e.g. 0.1 s gives 0.5, and it goes past 1 after 0.2 s.
			spriteRenderer.color = BlColorHelper.Create(1f, 1f, 1f, runtime / 0.2f);
			shadowSpriteRenderer.color = BlColorHelper.Create(1f, 1f, 1f, runtime / 0.2f);
			runtime += BlMonoBehaviourObjectManager.deltaTime;
			if (runtime >= generationPlayTime)
			{
				State_Set(State.MoveToHero);
			}
			break;
		}
		case State.MoveToHero:
			// For zombie types other than the zero value, darken the sprite while it is in the top
			// 15% of the screen.
			if (attribute.zombieType != 0)
			{
				float num = BlDeviceInfo.ScreenRectScreenCoordinate().Top() * 0.15f;
				if (vector.y >= BlDeviceInfo.ScreenRectScreenCoordinate().Top() - num)
				{
					// The factor runs from 0 at the lower edge of the band to 1 at Top; with Top
					// 1000 the band starts at 850, so y 925 gives 0.5.
					float blendingFactor = (vector.y - (BlDeviceInfo.ScreenRectScreenCoordinate().Top() - num)) / num;
					BlShaderTextureColorBlender.SetBlendingColor(spriteRenderer, 0f, 0f, 0f, blendingFactor);
				}
				else
				{
					BlShaderTextureColorBlender.SetBlendingColor(spriteRenderer, 1f, 1f, 1f, 0f);
				}
			}
			break;
		case State.Attacked:
		{
			// Knockback moves the zombie up each frame while it is in this state.
			KnockbackPower_Apply();
			if (health <= 0.0)
			{
				// A dying zombie fades over one hit-animation length: 0.25 s into a 0.5 s clip
				// gives opacity 0.5, clamped to 0..1.
				float opacity = 1f - stateAttackedProcessTime / animator.CurrentAnimationLength();
				if (opacity < 0f)
				{
					opacity = 0f;
				}
				if (opacity > 1f)
				{
					opacity = 1f;
				}
				BlShaderTextureColorBlender.SetOpacity(spriteRenderer.material, opacity);
				shadowSpriteRenderer.color = BlColorHelper.Create(shadowSpriteRenderer.color, opacity);
				hpBarBackgroundSpriteRenderer.color = BlColorHelper.Create(hpBarBackgroundSpriteRenderer.color, opacity);
				BlShaderClipRectangle.SetAlpha(hpBarForegroundSpriteRenderer, opacity);
				GenerateReward();
			}
			// The hit timer only runs once every knockback slot has expired, so stacked hits
			// prolong the state.
			if (knockbackInfoController.currentTotalPower == 0f)
			{
				stateAttackedProcessTime += BlMonoBehaviourObjectManager.deltaTime;
				if (stateAttackedProcessTime >= animator.CurrentAnimationLength())
				{
					// Entering MoveToHero runs CheckDead, so a zombie with no health goes to Dead
					// here.
					State_Set(State.MoveToHero);
				}
			}
			break;
		}
		}
	}

	/// <summary>
	/// The multiplier is 1 plus the implant bonus for this zombie type, times the currency
	/// multiplier. Normal zombies pop one enzyme, or two after a critical kill. Bosses pop 6–10
	/// (MiddleBoss) or 10–15 (other types), because the int Random.Range excludes its upper bound.
	/// The total stays value × multiplier, e.g. value 10, multiplier 1.5, critical gives two pops
	/// of 7.5.
	/// </summary>
	private void GenerateReward()
	{
		if (!hasReward)
		{
			return;
		}
		hasReward = false;
		float num = 1f;
		if (attribute.zombieType == ZombieAttribute.ZombieType.Normal)
		{
			num += (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.EnzymeAcquireAmount_GetByZombieNormal);
		}
		else
		{
			num += (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.EnzymeAcquireAmount_GetByZombieBoss);
		}
		num *= TZCurrencyEffect.GetIncreaseEnzymeMutiply();
		ScenePlayManager scenePlayManager = TZSceneHelper.Scene();
		if (attribute.zombieType == ZombieAttribute.ZombieType.Normal)
		{
			int num2 = 1;
			if (bCriticalDead)
			{
				num2 = 2;
			}
			for (int i = 0; i < num2; i++)
			{
				scenePlayManager.coinManager.Enzyme_GenerateWithPopping(zombieTransform.position.MoveY(0.5f), attribute.rewardEnzymeValue * (double)num / (double)num2, attribute.rewardEnzymeExponent, true);
			}
			return;
		}
		int num3;
		if (attribute.zombieType == ZombieAttribute.ZombieType.MiddleBoss)
		{
			num3 = UnityEngine.Random.Range(6, 11);
		}
		else
		{
			num3 = UnityEngine.Random.Range(10, 16);
		}
		for (int j = 0; j < num3; j++)
		{
			scenePlayManager.coinManager.Enzyme_GenerateWithPopping(zombieTransform.position, attribute.rewardEnzymeValue * (double)num / (double)num3, attribute.rewardEnzymeExponent, true);
		}
	}

	protected override void OnFixedUpdate()
	{
		if (!initialized)
		{
			return;
		}
		switch (State_Get())
		{
		case State.Generation:
		{
			// Progress 0..1 of the rise; runtime itself advances in OnUpdate.
			float num2 = runtime / generationPlayTime;
			BlShaderClipRectangle.SetAlpha(spriteRenderer, num2);
			BlShaderClipRectangle.SetClipRectangle(spriteRenderer, 0f, 1f - num2, 1f, num2);
			// The sprite starts a full sprite height below generatedPosition and rises, so at
			// progress 0.5 it is half a height below.
			zombieTransform.position = BlVector2Helper.Create(zombieTransform.position.x, generatedPosition.y - spriteRenderer.bounds.extents.y * 2f * (1f - num2));
			// The dust flag flips once, when progress first reaches half.
			if (!(num2 >= 0.5f) || bDustGenerated)
			{
				break;
			}
			bDustGenerated = true;
			break;
		}
		case State.Attacked:
			// Non-zero zombie types keep walking while hit; other types stand still and are only
			// pushed by knockback.
			if (attribute.zombieType != 0)
			{
				zombieTransform.position = zombieTransform.position.ToVector2() + zombieTransform.position.ToVector2().DirectionVector(targetHeroPositionInMainCamera.ToVector2()) * 0.018f * attribute.moveSpeed * BlMonoBehaviourObjectManager.timeScale;
			}
			break;
		case State.MoveToHero:
			// Each physics step moves toward the captured hero position by 0.018 × moveSpeed ×
			// timeScale times the direction vector.
			zombieTransform.position = zombieTransform.position.ToVector2() + zombieTransform.position.ToVector2().DirectionVector(targetHeroPositionInMainCamera.ToVector2()) * 0.018f * attribute.moveSpeed * BlMonoBehaviourObjectManager.timeScale;
			break;
		}
	}

	private void Transform_Initialize()
	{
	}

	public State State_Get()
	{
		return state;
	}

	/// <summary>
	/// Runs the exit step of the current state first, then stores the new state and runs its entry
	/// step.
	/// </summary>
	public void State_Set(State newState)
	{
		switch (State_Get())
		{
		case State.Generation:
			// Leaving Generation restores full colour, shows the shadow and switches to the
			// colour-blending material used in MoveToHero.
			spriteRenderer.color = BlColorHelper.Create(1f, 1f, 1f, 1f);
			shadowSpriteRenderer.enabled = true;
			shadowSpriteRenderer.color = BlColorHelper.Create(1f, 1f, 1f, 1f);
			BlShaderTextureColorBlender.SetMaterial(GetComponentInChildren<Renderer>());
			BlShaderTextureColorBlender.SetBlendingColor(GetComponentInChildren<Renderer>(), 0f, 0f, 0f, 0f);
			break;
		case State.MoveToHero:
		case State.Attacked:
			break;
		}
		state = newState;
		switch (newState)
		{
		case State.Dead:
			// ReleaseMe is raised before the object goes back to the pool, so listeners such as
			// ZombieControllerList drop it first; clearing initialized stops OnFixedUpdate.
			this.Delegator(this, Event.ReleaseMe, null);
			EffectCapsuleManager.CurrentActiveEffectCapsuleManager.WillBeDestroyed(this);
			BlSingleton<ZombieMemoryPoolManagerNew>.Instance.Return(this);
			initialized = false;
			break;
		case State.Generation:
			spriteRenderer.color = BlColorHelper.Create(1f, 1f, 1f, 0f);
			shadowSpriteRenderer.color = BlColorHelper.Create(1f, 1f, 1f, 0f);
			shadowSpriteRenderer.enabled = false;
			runtime = 0f;
			BlShaderClipRectangle.SetMaterial(spriteRenderer);
			// The caller must place the zombie before Generation begins, because this position
			// becomes the end of the rise.
			generatedPosition = zombieTransform.position;
			break;
		case State.MoveToHero:
			animator.Play("ZombieAnimation_MoveToHero", 0, 0f);
			// Walk animation speed follows the zombie's move speed, so faster zombies step faster.
			animator.speed = factoryInfo.moveAnimationSpeed * attribute.moveSpeed * BlMonoBehaviourObjectManager.timeScale;
			// Physics and collider come back only if the zombie survived; a dead one leaves
			// through CheckDead with them still off.
			if (!CheckDead())
			{
				rigidBody2D.isKinematic = false;
				_collider2D.enabled = true;
			}
			break;
		case State.Attacked:
			animator.Play("ZombieAnimation_Attacked", 0, 0f);
			animator.speed = factoryInfo.hitAnimationSpeed * BlMonoBehaviourObjectManager.timeScale;
			// Normal zombies stop colliding during the hit reaction; other types keep their
			// physics.
			if (attribute.zombieType == ZombieAttribute.ZombieType.Normal)
			{
				rigidBody2D.isKinematic = true;
				_collider2D.enabled = false;
			}
			rigidBody2D.velocity = Vector3.zero;
			stateAttackedProcessTime = 0f;
			HPBar_Show();
			break;
		}
	}

	/// <summary>
	/// Knockback fires when the hit moves health across a threshold. Thresholds step down by
	/// knockBackCoefficient percent of TotalHealth, so the coefficient must be positive for the
	/// loop to end. With 25 they are 75%, 50%, 25%, 0% and −25%. Each count is how many leading
	/// thresholds the health is at or below. With total 100 and health 80 the count is 0; a
	/// 10-damage hit leaves 70 and count 1, so knockback is added.
	/// </summary>
	public void Attacked(double damage, float knockbackPower)
	{
		double num = damage;
		bool flag = false;
		List<double> blList = new List<double>();
		float num2 = 100f;
		while (num2 >= 0f)
		{
			num2 -= attribute.grapihcRecord.knockBackCoefficient;
			blList.Add(attribute.TotalHealth() * (double)(num2 / 100f));
		}
		int num3 = 0;
		int count = blList.Count;
		for (int i = 0; i < count; i++)
		{
			if (health > blList[i])
			{
				break;
			}
			num3++;
		}
		int num4 = 0;
		double num5 = health - num;
		int count2 = blList.Count;
		for (int j = 0; j < count2; j++)
		{
			if (num5 > blList[j])
			{
				break;
			}
			num4++;
		}
		if (num3 != num4)
		{
			knockbackInfoController.Add(knockbackPower, 0.2f);
			flag = true;
		}
		// The reported change is capped at the remaining health, so overkill never lowers the
		// list's total below zero. Remaining health under 1 counts as dead.
		if (health > 0.0)
		{
			if (num >= health)
			{
				num = health;
				health = 0.0;
			}
			this.Delegator(this, Event.HealthChanged, -1.0 * num);
			health -= damage;
			if (health < 1.0)
			{
				health = 0.0;
			}
		}
		// The battle damage total grows even when the zombie had no health left.
		if (damage > 0.0)
		{
			BlSingleton<GameSaveDataManager>.Instance.gnb_battleSceneDamage.Add(damage);
		}
		// A crossed threshold or a kill enters the Attacked state, and a kill always adds
		// knockback. Other hits only show the HP bar.
		if (flag)
		{
			State_Set(State.Attacked);
		}
		else if (health == 0.0)
		{
			knockbackInfoController.Add(knockbackPower, 0.2f);
			State_Set(State.Attacked);
		}
		else
		{
			HPBar_Show();
		}
	}

	/// <summary>
	/// Only the top edge is checked; a zombie at or above it counts as off screen.
	/// </summary>
	public bool InScreen()
	{
		if (zombieTransform.position.y >= BlScreenCoordinate2D.RectWorldCoordinate().Top())
		{
			return false;
		}
		return true;
	}

	public void Weapon_StateLock_Add()
	{
		weaponStateLockCount++;
	}

	public void Weapon_StateLock_Remove()
	{
		weaponStateLockCount--;
	}

	/// <summary>
	/// Pushes up by this frame's summed knockback distance and clamps at the screen top, so a hit
	/// never sends the zombie out of InScreen's range.
	/// </summary>
	private void KnockbackPower_Apply()
	{
		zombieTransform.position = zombieTransform.position.MoveY(knockbackInfoController.currentTotalPower);
		if (!InScreen())
		{
			zombieTransform.position = BlVector3Helper.Create(zombieTransform.position.x, BlScreenCoordinate2D.RectWorldCoordinate().Top(), zombieTransform.position.z);
		}
	}

	/// <summary>
	/// Target check for normal attacks: it also refuses once reserved damage covers the remaining
	/// health.
	/// </summary>
	public bool AttackPossible()
	{
		if (state == State.Generation || state == State.Dead)
		{
			return false;
		}
		if (health <= 0.0)
		{
			return false;
		}
		if (damageReservedTotal >= health)
		{
			return false;
		}
		if (!InScreen())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Same checks as AttackPossible without the reserved-damage test.
	/// </summary>
	public bool AttackImpossibleBecauseOfReservedDamage()
	{
		if (state == State.Generation || state == State.Dead)
		{
			return false;
		}
		if (health <= 0.0)
		{
			return false;
		}
		if (!InScreen())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Unlike AttackPossible, zombies still in Generation count as targets, and reserved damage is
	/// ignored.
	/// </summary>
	public bool AttackPossibleEraser()
	{
		if (state == State.Dead)
		{
			return false;
		}
		if (health <= 0.0)
		{
			return false;
		}
		if (!InScreen())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Only Hit events are handled, and they are ignored once health is gone. The first penetrating
	/// hit counts when one penetration has been used.
	/// </summary>
	public void EffectCapsuleHeroEffectEventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray)
	{
		switch ((WeaponNewController.Event)eventIdentifier)
		{
		case WeaponNewController.Event.Hit:
		{
			if (health <= 0.0)
			{
				break;
			}
			WeaponNewControllerAttackInfo weaponNewControllerAttackInfo = (WeaponNewControllerAttackInfo)dataArray[0];
			if (weaponNewControllerAttackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical)
			{
				BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetCriticalCount(1.0);
			}
			if (weaponNewControllerAttackInfo.penetration && weaponNewControllerAttackInfo.remainingPenetrationCount == weaponNewControllerAttackInfo.initialPenetrationCount - 1)
			{
				BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetPenetratedCount(1.0);
			}
			Attacked(weaponNewControllerAttackInfo.damage, weaponNewControllerAttackInfo.knockbackPower);
			// Removes the landed hit from the reservation that DamageReserved_Add made for it.
			damageReservedTotal -= weaponNewControllerAttackInfo.damage;
			string[] array = ((attribute.grapihcRecord.gender != 0) ? hitSoundFileNameArrayForMale : hitSoundFileNameArrayForFemale);
			BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 3, array[UnityEngine.Random.Range(0, array.Length)], false, 1f);
			if (health <= 0.0)
			{
				if (weaponNewControllerAttackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical)
				{
					bCriticalDead = true;
				}
				else
				{
					bCriticalDead = false;
				}
				if (attribute.zombieType != 0)
				{
					BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 3, "zombie_boss_death.wav", false, 1f);
				}
				else if (BlRandomHelper.RollDice(100) < 50)
				{
					BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 3, "zombie_death01.wav", false, 1f);
				}
				else
				{
					BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 3, "zombie_death02.wav", false, 1f);
				}
			}
			break;
		}
		}
	}

	/// <summary>
	/// Sends a finished particle effect's root object back to its pool.
	/// </summary>
	public void EffectCapsuleActionWatchParticleSystemPlayStateEventHandler_StateChanged(EffectCapsule sender, GameObject rootGameObjectOfParticleSystem, ParticleSystem target)
	{
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(rootGameObjectOfParticleSystem);
	}

	public void DamageReserved_Add(double damageReserved)
	{
		damageReservedTotal += damageReserved;
	}

	/// <summary>
	/// Reads factoryInfo, so factoryInfo must be assigned first.
	/// </summary>
	public void Shadow_Initialize(int zombieGraphicIdentifier)
	{
		shadowTransform.localPosition = factoryInfo.shadowLocalPosition;
		shadowTransform.localScale = factoryInfo.shadowLocalScale;
	}

	public float HPBar_Height()
	{
		return hpBarBackgroundSpriteRenderer.sprite.Size(hpBarBackgroundSpriteRenderer.transform).y;
	}

	public Vector2 HPBar_Position()
	{
		return hpBarTransform.position;
	}

	/// <summary>
	/// Normal zombies get a green bar and other types a red one, each with its own offset and scale
	/// from factoryInfo. The bar starts hidden until a hit shows it.
	/// </summary>
	public void HPBar_Initialize(int zombieGraphicIdentifier)
	{
		hpBarBackgroundSpriteRenderer.color = BlColorHelper.Create(1f, 1f, 1f, 1f);
		if (attribute.zombieType == ZombieAttribute.ZombieType.Normal)
		{
			hpBarForegroundSpriteRenderer.color = BlColorHelper.Create(0f, 14f / 17f, 13f / 51f, 1f);
			hpBarTransform.localPosition = factoryInfo.hpBarLocalPositionNormal;
			hpBarTransform.localScale = factoryInfo.hpBarLocalScaleNormal;
		}
		else
		{
			hpBarForegroundSpriteRenderer.color = BlColorHelper.Create(0.9411765f, 8f / 51f, 0f, 1f);
			hpBarTransform.localPosition = factoryInfo.hpBarLocalPositionBoss;
			hpBarTransform.localScale = factoryInfo.hpBarLocalScaleBoss;
		}
		BlShaderClipRectangle.SetMaterial(hpBarForegroundSpriteRenderer);
		hpBarTransform.gameObject.SetActive(false);
	}

	private void HPBar_Show()
	{
		hpBarRemainingShowTime = 1.2f;
		hpBarTransform.gameObject.SetActive(true);
	}

	/// <summary>
	/// Alpha is twice the remaining time, so the bar stays at full opacity for the first 0.7 s and
	/// fades over the last 0.5 s, e.g. 0.25 s left gives 0.5. The foreground is clipped to health /
	/// TotalHealth.
	/// </summary>
	private void HPBar_Update()
	{
		if (!(hpBarRemainingShowTime > 0f))
		{
			return;
		}
		hpBarRemainingShowTime -= BlMonoBehaviourObjectManager.deltaTime;
		float num = hpBarRemainingShowTime;
		num *= 2f;
		if (num <= 0f)
		{
			hpBarTransform.gameObject.SetActive(false);
			return;
		}
		hpBarBackgroundSpriteRenderer.color = BlColorHelper.Create(1f, 1f, 1f, num);
		hpBarForegroundSpriteRenderer.color = hpBarForegroundSpriteRenderer.color.Clone(num);
		BlShaderClipRectangle.SetClipRectangle(hpBarForegroundSpriteRenderer, 0f, 0f, (float)(health / attribute.TotalHealth()), 1f);
	}

	/// <summary>
	/// Moving to Dead pools the object, and the kill is counted in the statistics, with non-zero
	/// zombie types also counted as boss kills.
	/// </summary>
	private bool CheckDead()
	{
		if (health <= 0.0)
		{
			State_Set(State.Dead);
			BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetKillZombies(1.0);
			if (attribute.zombieType != 0)
			{
				BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetkillBoss(1.0);
			}
			return true;
		}
		return false;
	}
}
