/*
 * Abstract base for hero weapon components, covering target choice, damage and chance rolls,
 * attack records, ammunition count and pooled hit effects. Generate creates a weapon on a new
 * GameObject and links it to the hero and zombie manager that every later call reads. Subclasses
 * implement Fire and the effect capsule callback; GenerateAttackInfo rolls critical hits and
 * applies special ammo to build each hit's record. GenerateDamageNumberEffect styles that record's
 * floating numbers. Panels, cartridge shells and particle effects come from the shared memory pool
 * manager and go back to it through the particle-state callback or ReturnEffect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class WeaponNewController : MonoBehaviour, EffectCapsuleActionWatchParticleSystemPlayStateEventHandler
{
    /// <summary>
    /// Colours for damage numbers, indexed by GenerateDamageNumberEffect as 0 for auto attacks, 1
    /// for tapping attacks and 2 for critical hits, so it must hold at least three entries.
    /// </summary>
    public UnityEngine.Color[] numberPanelColorArray;

    public enum Event
    {
        FireEffectFinished,
        BulletEffectFinished,
        TargetEffectFinished,
        Hit,
    }

    public enum EffectLayerOrder
    {
        Fire,
        Bullet,
        Target,
        Event,
    }

    /// <summary>
    /// Reached through the hero's manager, so heroController must be assigned before this is read.
    /// </summary>
    public WeaponEffectManager weaponEffectManager
    {
        get { return heroController.heroManager.weaponeEffectManager; }
    }
    /// <summary>
    /// Set to the full magazine by BulletReload and lowered by BulletUsed, which never lets it go
    /// below zero.
    /// </summary>
    public int remainingBulletCount
    {
        get;
        protected set;
    }
	
	public HeroController heroController;
	public ZombieManager zombieManager;
	
	public bool firing;
	public WeaponNewControllerAttackInfo.Source attackSource;
	
	public virtual void FireNullTarget(Vector2 targetPosition)
	{
	}
	
	public virtual void PlayTappingAttackLoopingBackground()
	{
		// Empty method.
	}
	
	public virtual void StopTappingAttackLoopingBackground()
	{
		// Empty method.
	}
	
	public virtual void StopTappingAttack()
	{
		// Empty method.
	}
	
	public virtual void StopTappingSound()
	{
		// Empty method.
	}
	
	public virtual void PlayTappingFinishSound()
	{
		// Empty method.
	}
	
	/// <summary>
	/// Overridable switch; returning true makes CheckPenetration fail without rolling.
	/// </summary>
	protected virtual bool DoNotProcessPenetration()
	{
		return false;
	}
	
	public virtual void PlayReadySound()
	{
	}
	
	public virtual void StopReadySound()
	{
	}
	
	protected virtual bool SoundActive()
	{
		return true;
	}
	
	public virtual void OnNextWave()
	{
	}
	
	public virtual void PlayImmediateAttackSound()
	{
	}
	
	/// <summary>
	/// Creates a new GameObject named after the concrete weapon type and links the hero and zombie
	/// manager, which target search, damage and effects all read later. The weapon starts with
	/// firing set to false.
	/// </summary>
	public static T Generate<T>(HeroController heroController, ZombieManager zombieManager) where T : WeaponNewController
	{
		var weapon = new GameObject().AddComponent<T>();
		weapon.name = typeof(T).Name;
		weapon.heroController = heroController;
		weapon.zombieManager = zombieManager;
		weapon.firing = false;
		
		return weapon;
	}

    protected string EffectLayerName()
    {
        return "Hero Effect";
    }
	
	protected virtual string EffectObjectTag()
	{
		return "HeroWeaponEffect";
	}
	
	/// <summary>
	/// Overridable default distance for penetration; subclasses may return a different value.
	/// </summary>
	protected virtual float PenetrationMinimumDistance()
	{
		return 0.25f;
	}
	
	/// <summary>
	/// Overridable default angle difference, in degrees, for penetration; subclasses may return a
	/// different value.
	/// </summary>
	protected virtual float PenetrationMinimumAngleDifference()
	{
		return 20f;
	}

    public abstract void Fire(WeaponNewControllerAttackInfo.Source attackSource, ZombieController target);
    public abstract void EffectCapsuleEventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray);

    public virtual bool AttackRangeExists()
    {
        return false;
    }

    /// <summary>
    /// A negative result turns off the screen-height filter in NextTarget; an override returning
    /// zero or more keeps only zombies whose screen y is below it.
    /// </summary>
    public virtual float AttackRangeY()
    {
        return -1;
    }

    /// <summary>
    /// Sorts the zombie list by distance to the hero, then makes two passes and returns the first
    /// zombie found. The first pass takes a zombie that can be attacked now. The second takes one
    /// that is blocked only by damage already reserved against it. Both passes apply the
    /// AttackRangeY filter. The result is null when the list is empty or no zombie passes.
    /// </summary>
    public virtual ZombieController NextTarget()
	{
		if (zombieManager.ZombieList().Count == 0)
			return null;
		
		zombieManager.SortByDistanceToObject(heroController.PositionInMainCamera());
		var zombieList = zombieManager.ZombieList();
		for (int i = 0, zombieListCount = zombieList.Count; i < zombieListCount; i++)
		{
			var zombie = zombieList[i];
			if (zombie.AttackPossible() == false)
				continue;

            if (AttackRangeY() >= 0)
            {
                if (zombie.zombieTransform.position.ToVector2().ToScreenCoordinatePosition().y >= AttackRangeY())
                    continue;
            }
			
			return zombie;
		}
		
		// Reached only when no zombie is attackable now, so the nearest zombie that pending hits
		// already cover is targeted instead of none.
		var zombieListForSecondSearch = zombieManager.ZombieList();
		for (int i = 0, zombieListCount = zombieListForSecondSearch.Count; i < zombieListCount; i++)
		{
			var zombie = zombieListForSecondSearch[i];
			if (zombie.AttackImpossibleBecauseOfReservedDamage() == false)
				continue;

            if (AttackRangeY() >= 0)
            {
                if (zombie.zombieTransform.position.ToVector2().ToScreenCoordinatePosition().y >= AttackRangeY())
                    continue;
            }

            return zombie;
		}

		return null;
	}
	
	public HeroDataTableCharactersRecord ScriptDataRecord()
	{
		// Looks up the weapon table by the hero's identifier cast to int, so the table must have
		// an entry at that index.
		return BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)heroController.scriptData.identifier].data;
	}
	
	public static HeroDataTableCharactersRecord ScriptDataRecord(HeroScriptData.Identifier heroIdentifier)
	{
		return BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)heroIdentifier].data;
	}
	
	public static double GetDamageNormal(HeroScriptData.Identifier heroIdentifier)
	{
		var baseDamage = ScriptDataRecord(heroIdentifier).AttackDamage();

		return GetDamageNormal(baseDamage);
	}

    public static double GetDamageNormal(double amount, int exponent)
    {
        return GetDamageNormal(CurrencyHelper.GetExponentialCurrencyToTotal(amount, exponent));
    }

	/// <summary>
	/// Scales the base damage in a fixed order: lab upgrade 0 as a percentage, the implant
	/// multiplier, then the attack skill as a percentage. With ammo above zero it then multiplies
	/// by 1.3, and it applies the item damage skill as a fraction when that skill exists. For
	/// example, 100 base with lab value 20, implant 1 and no skill gives 120, and ammo makes it
	/// 156. Each of the last two steps adds 1 more when it changed the value by less than 1, so
	/// base 2 becomes 2.6 and then 3.6.
	/// </summary>
	public static double GetDamageNormal(double baseDamage)
	{
		var labUpgradeLevel = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[0];
		if (labUpgradeLevel > 0)
		{
			var researchData = BlSingleton<GNBDataManager>.Instance.labData[0].data;
			
			baseDamage *= (1 + researchData.ValueFinal() / 100f);
		}
		
		baseDamage *= BlSingleton<GameSaveDataManager>.Instance.gnb_implant.AttackMultiplier();
		
		baseDamage *= 1 + BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.IncreaseHeroAttackDamageMultiplier) / 100f;

        // Checks ammo only to boost damage; GenerateAttackInfo is what spends a unit of it.
        if (BlSingleton<GameSaveDataManager>.Instance.resource.ammo > 0)
        {
            var baseDamageBeforeExtendingByAmmo = baseDamage;

            baseDamage = baseDamageBeforeExtendingByAmmo * 1.30f;
            if (Math.Abs(baseDamage - baseDamageBeforeExtendingByAmmo) < 1)
            {
                baseDamage += 1;
            }
        }

        if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseAttackDamage))
        {
            var baseDamageBeforeExtending = baseDamage;
            baseDamage = baseDamageBeforeExtending * (1 + BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_IncreaseAttackDamage));

            if (Math.Abs(baseDamage - baseDamageBeforeExtending) < 1)
            {
                baseDamage += 1;
            }
        }
			
		return baseDamage;
	}
	
	public double GetDamageNormal()
	{
		return GetDamageNormal(heroController.scriptData.identifier);
	}
	
	/// <summary>
	/// Starts from the full normal damage and applies lab upgrade 2 as a percentage, the implant
	/// critical-damage fraction, and a random multiplier between the system table's minimum and
	/// maximum. For example, 100 with lab value 50 and implant 0.2 gives 180 before the random
	/// factor. If the result differs from the normal damage by less than 1, 1 is added so a
	/// critical always shows a higher number.
	/// </summary>
	public double GetDamageCritical()
	{
		var normalDamage = GetDamageNormal();
	
		var damage = normalDamage;
		var labUpgradeLevel = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[2];
		if (labUpgradeLevel > 0)
		{
			var researchData = BlSingleton<GNBDataManager>.Instance.labData[2].data;
			
			damage *= (1 + researchData.ValueFinal() / 100f);
		}
		
		damage *= 1 + BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.Critical_Damage);
		
		damage *= UnityEngine.Random.Range((float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.CriticalDamageMultiplierMin).value, (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.CriticalDamageMultiplierMax).value);
		
		if (Math.Abs(normalDamage - damage) < 1)
		{
			damage += 1;
		}
		
		return damage;
	}
	
	private float GetKnockbackPower()
	{
        return 2.5f;
	}
	
	/// <summary>
	/// Adds the penetration chance from the hero definition and the skill bonus, in percent. For
	/// the Amy hero it also adds 10 times the natural log of how far normal damage exceeds the
	/// target's total health. The roll, bounded by 10000, must fall below probability times 100, so
	/// 15 passes on rolls under 1500.
	/// </summary>
	protected bool CheckPenetration(double targetTotalHealth)
	{
        if (DoNotProcessPenetration())
	    {
	        return false;
	    }

        var probability = heroController.scriptData.definitionRecord.penetration;
        probability += (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.IncreaseHeroPenetrationChance);
	
		if (heroController.scriptData.identifier == HeroScriptData.Identifier.Amy)
		{
			var heroDamage = GetDamageNormal();
	
			// When damage equals health, the log of zero is negative infinity; when it is below
			// health, the log is NaN. Both give no bonus below. A surplus of 100 gives about 4.6,
			// which adds 46 points.
			var gap = Math.Log(heroDamage - targetTotalHealth);
			
			float amyAttackProbability;
			
			if (Double.IsNaN(gap) || gap < 0)
			{
				amyAttackProbability = 0;
			}
			else 
			{
				amyAttackProbability = 10 * (float)gap;
			}
		
			probability += amyAttackProbability;
		}
		
		var random = BlRandomHelper.RollDice(10000);
		if (random < probability * 100)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Adds the critical chance from the definition, lab upgrade 1, the implant critical
	/// probability scaled by 100, and the skill bonus. For the Kurt hero it also adds
	/// CriticalMultiplier times the log of the damage surplus over target health. It rolls against
	/// the 10000 bound the same way as CheckPenetration.
	/// </summary>
	private bool CheckCriticalAttack(double targetTotalHealth)
	{
		var probability = heroController.scriptData.definitionRecord.critical;
	
		var labUpgradeLevel = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[1];
		if (labUpgradeLevel > 0)
		{
			var researchData = BlSingleton<GNBDataManager>.Instance.labData[1].data;
			
			probability += (float)(researchData.ValueFinal() / 100);
		}
		
		probability += (float)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.Critical_Probability) * 100;

        probability += (float)BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.IncreaseHeroCriticalChance);
		
		if (heroController.scriptData.identifier == HeroScriptData.Identifier.Kurt)
		{
			var heroDamage = GetDamageNormal();
	
			var gap = Math.Log(heroDamage - targetTotalHealth);
			
			float probabilityCalculated;
			
			if (Double.IsNaN(gap) || gap < 0)
			{
				probabilityCalculated = 0;
			}
			else
			{
				probabilityCalculated = heroController.scriptData.definitionRecord.CriticalMultiplier * (float)gap;
			}
		
			probability += probabilityCalculated;
		}
		
		var random = BlRandomHelper.RollDice(10000);
		if (random < probability * 100)
			return true;
				
		return false;
	}
	
	/// <summary>
	/// Fills the magazine to the definition's bulletAmount, scaled by one plus the skill board
	/// value for the three max-bullet item levels and truncated. For example, 10 with 0.5 gives 15.
	/// It then calls StopTappingAttack.
	/// </summary>
	public void BulletReload()
	{
		remainingBulletCount = (int)(heroController.scriptData.definitionRecord.bulletAmount * (1 + BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_IncreaseMaxBullet_Level1, HeroSkill.Type.Item_IncreaseMaxBullet_Level2, HeroSkill.Type.Item_IncreaseMaxBullet_Level3)));

        StopTappingAttack();
	}
	
	public void BulletUsed()
	{
		remainingBulletCount--;
		if (remainingBulletCount < 0)
			remainingBulletCount = 0;
	}

    /// <summary>
    /// Chooses colour, scale and drift speed for the hit's number. A critical hit takes precedence
    /// over the attack source, so a critical tap uses the critical style. GenerateNumberPanel then
    /// adds an extra icon panel for criticals and penetrations.
    /// </summary>
    public void GenerateDamageNumberEffect(EffectCapsule effectCapsule, int commandGroupIdentifier, float playTime, ZombieController zombieController, WeaponNewControllerAttackInfo attackInfo)
    {
        var panelColor = BlColorHelper.Create(1, 0, 0);
        var beginScale = 1f;
        var endScale = 0.3f;
        var moveSpeed = 2f;

        if (attackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical)
        {
            panelColor = numberPanelColorArray[2];
            beginScale = 0.6f;
            endScale = beginScale;
            moveSpeed = 4f;
        }
        else if (attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Auto)
        {
            panelColor = numberPanelColorArray[0];
            beginScale = 0.4f;
            endScale = beginScale;
            moveSpeed = 2f;
        }
        else if (attackInfo.attackSource == WeaponNewControllerAttackInfo.Source.Tapping)
        {
            panelColor = numberPanelColorArray[1];
            beginScale = 0.5f;
            endScale = beginScale;
            moveSpeed = 3f;
        }

        GenerateNumberPanel(effectCapsule, commandGroupIdentifier, playTime, EffectObjectTag(), heroController, zombieController, attackInfo.damage, beginScale, endScale, panelColor, moveSpeed, attackInfo.type == WeaponNewControllerAttackInfo.DamageType.Critical, attackInfo.penetration);
    }

    /// <summary>
    /// Critical hits are rolled only for tapping attacks; auto attacks always deal normal damage.
    /// Damage is computed before ammo is spent, so the unit used by this attack still grants
    /// GetDamageNormal's 1.3 boost.
    /// </summary>
    protected WeaponNewControllerAttackInfo GenerateAttackInfo(WeaponNewControllerAttackInfo.Source source, double targetTotalHealth)
	{
		var attackInfo = WeaponNewControllerAttackInfo.Generate();
		attackInfo.attackSource = source;
		
		if (source == WeaponNewControllerAttackInfo.Source.Tapping && CheckCriticalAttack(targetTotalHealth))
		{
			attackInfo.type = WeaponNewControllerAttackInfo.DamageType.Critical;
			attackInfo.damage = GetDamageCritical();
		}
		
		else
		{
			attackInfo.type = WeaponNewControllerAttackInfo.DamageType.Normal;
			attackInfo.damage = GetDamageNormal();
		}
		
		if (BlSingleton<GameSaveDataManager>.Instance.resource.ammo > 0)
		{
			attackInfo.specialAmmo = true;
			
			// Each generated attack record uses one unit of special ammo and records it in the
			// factory statistics.
			BlSingleton<GameSaveDataManager>.Instance.resource.ammo--;
			BlSingleton<StatisticsDataManager>.Instance.factoryStatistics.SetUsedAmmo(1);
		}
	
		attackInfo.knockbackPower = GetKnockbackPower();
        attackInfo.RelocateRelativeHitPosition();

        // For the Amy hero, replaces the default penetration count with PenetrationTargetCountMin
        // plus the whole part of the log of the damage surplus, capped at
        // PenetrationTargetCountMax. For example, min 2 and max 5 with a surplus of 100 gives 2 +
        // 4, capped to 5.
        if (heroController.scriptData.identifier == HeroScriptData.Identifier.Amy)
        {
            var baseCount = (int)heroController.scriptData.definitionRecord.PenetrationTargetCountMin;
            var limit = (int)heroController.scriptData.definitionRecord.PenetrationTargetCountMax;

            var heroDamage = GetDamageNormal();
            var damageGap = Math.Log(heroDamage - targetTotalHealth);

            int bonus;
            if (Double.IsNaN(damageGap) || damageGap < 0)
                bonus = 0;
            else
                bonus = (int)damageGap;

            int count = Math.Min(limit, baseCount + bonus);

            attackInfo.initialPenetrationCount = count;
            attackInfo.remainingPenetrationCount = count;
        }

        return attackInfo;
	}
	
	protected void GenerateEmptyCartridge ()
	{
		GenerateEmptyCartridge(heroController.modelTransform);
	}
	
	protected Vector2 GetRandomHitPosition(float minX, float maxX, float minY, float maxY)
	{
		return BlVector2Helper.Create(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY));
	}
	
	#region == Memory Pool ==
	
	/// <summary>
	/// Runs only when the pool has no panel entry yet. It registers an instantiated panel prefab,
	/// then requests 100 panels and returns them all so the pool is filled before use. Finally it
	/// deactivates the registered prefab copy.
	/// </summary>
	public static void InitializeMemoryPool()
    {
        if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists("ObbenorUI_SpriteStringPanel.prefab"))
        {
            var prefab = (GameObject)UnityEngine.Object.Instantiate((GameObject)BlResourcesLoader.Instance.Load("ObbenorUI_SpriteStringPanel.prefab"));
            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, "ObbenorUI_SpriteStringPanel.prefab", true);

            var list = new List<GameObject>();
            for (int i = 100; i > 0; i--)
            {
                var one = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(prefab);
                list.Add(one);
            }

            for (int i = 0, loopCount = list.Count; i < loopCount; i++)
            {
                BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(list[i]);
            }

            prefab.SetActive(false);
        }
    }

    #endregion

    #region == EffectCapsuleActionWatchParticleSystemPlayStateEventHandler ==

    /// <summary>
    /// Called by the capsule action set up in GenerateEmptyCartridge; it hands the watched object
    /// back to the pool.
    /// </summary>
    public void EffectCapsuleActionWatchParticleSystemPlayStateEventHandler_StateChanged(EffectCapsule sender, GameObject rootGameObjectOfParticleSystem, ParticleSystem target)
    {
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(rootGameObjectOfParticleSystem);
    }

    #endregion

    #region == Generation Operaion ==

    /// <summary>
    /// Registers the shell prefab with the pool on first use and then takes a shell from the pool
    /// at the given position. An effect capsule watches its particle system so the callback above
    /// returns the shell to the pool.
    /// </summary>
    private void GenerateEmptyCartridge(Transform transform)
    {
        if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists("bullet01"))
        {
            var prefab = (GameObject)Instantiate(Resources.Load("bullet01"), transform.position, Quaternion.identity);
            prefab.SetActive(false);
            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(prefab, "bullet01", false);
        }

        var gameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request("bullet01");
        gameObject.transform.position = transform.position;
        gameObject.SetActive(true);

        var effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate();
        effectCapsule.CommandAdd(0).AttachActionData<EffectCapsuleActionWatchParticleSystemPlayState>().Initialize(gameObject, this, gameObject.GetComponentInChildren<ParticleSystem>());
    }

    /// <summary>
    /// Takes a panel from the pool, filling the pool if the request returns null. It places the
    /// panel centred above the zombie's HP bar: HP bar y plus half its height plus half the panel's
    /// height. Capsule commands in the given group then move it, fade it from 0.9 to 0.1 opacity
    /// and scale it over playTime.
    /// </summary>
    public void GenerateNumberPanel(EffectCapsule effectCapsule, int commandGroupIdentifier, float playTime, string numberPanelObjectTag, HeroController heroController, ZombieController zombieController, double damage, float beginScale, float endScale, UnityEngine.Color textColor, float moveSpeed, bool attackCritical, bool attackPenetration)
    {
        var gameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request("ObbenorUI_SpriteStringPanel.prefab");
        if (gameObject == null)
        {
            InitializeMemoryPool();
            gameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request("ObbenorUI_SpriteStringPanel.prefab");
        }

        var vectorToZombie = (zombieController.zombieTransform.position.ToVector2() - heroController.PositionInMainCamera().ToVector2()).normalized;
        // Drift direction points from the hero toward the zombie, turned by a random angle between
        // -5 and 5 degrees so stacked numbers spread apart.
        vectorToZombie = BlMath.RotatedDirectionVector(vectorToZombie, UnityEngine.Random.Range(-5f, 5f));

        var script = gameObject.GetComponent<BlUISpriteStringPanel>();
        script.color = textColor;
        script.spriteSortingLayer = EffectLayerName();
        script.spriteSortingOrder = 50;
        script.intervalBetweenSprites = BlVector2Helper.Create(-0.1f, 0);
        script.alignmentHorizontal = BlUISpriteStringPanel.AlignmentHorizontal.Center;
        script.data = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(damage);
        script.tag = numberPanelObjectTag;
        script.panelTransform.localScale = BlVector2Helper.Create(beginScale, beginScale);
        script.panelTransform.position = BlVector2Helper.Create(zombieController.zombieTransform.position.x, zombieController.HPBar_Position().y + zombieController.HPBar_Height() / 2 + script.Height() / 2);

        // Process data.
        script.data = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(damage);

        // Insert additional command.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveWithVelocity>(commandGroupIdentifier).Initialize(playTime, script.panelTransform, vectorToZombie * moveSpeed, zombieController.zombieTransform, BlVector2Helper.Create(0, 0.5f));
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionChangeOpacity>(commandGroupIdentifier).Initialize(playTime, script.panelTransform, 0.9f, 0.1f);
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionScaleTo>(commandGroupIdentifier).Initialize(playTime, script.panelTransform, BlVector2Helper.Create(beginScale, beginScale), BlVector2Helper.Create(endScale, endScale));

        // Criticals and penetrations get a second icon panel. It is drawn at sorting order 60
        // above the number's 50, lasts three times as long and starts at twice the scale. When
        // both apply, the critical icon is used.
        if (attackCritical || attackPenetration)
        {
            playTime *= 3;

            gameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request("ObbenorUI_SpriteStringPanel.prefab");
            if (gameObject == null)
            {
                InitializeMemoryPool();
                gameObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request("ObbenorUI_SpriteStringPanel.prefab");
            }

            script = gameObject.GetComponent<BlUISpriteStringPanel>();
            if (attackPenetration)
                script.color = BlColorHelper.Create();
            else
                script.color = textColor;
            script.spriteSortingLayer = EffectLayerName();
            script.spriteSortingOrder = 60;
            script.intervalBetweenSprites = BlVector2Helper.Create(-0.1f, 0);
            script.alignmentHorizontal = BlUISpriteStringPanel.AlignmentHorizontal.Center;

            var speicalStringData = "" + BlUISpriteStringPanel.GetSpecialChar(attackCritical ? BlUISpriteStringPanel.SpeicalCharEnum.CriticalAttack : BlUISpriteStringPanel.SpeicalCharEnum.Lightening);
            script.data = speicalStringData;
            script.tag = numberPanelObjectTag;
            script.panelTransform.localScale = BlVector2Helper.Create(beginScale, beginScale);
            script.panelTransform.position = BlVector2Helper.Create(zombieController.zombieTransform.position.x, zombieController.HPBar_Position().y + zombieController.HPBar_Height() / 2 + script.Height() / 2);

            // Process data.
            script.data = speicalStringData;

            // Insert additional command.
            effectCapsule.CommandGenerator_Add<EffectCapsuleActionMoveWithVelocity>(commandGroupIdentifier).Initialize(playTime, script.panelTransform, vectorToZombie * moveSpeed, zombieController.zombieTransform, BlVector2Helper.Create(0, 0.5f));
            effectCapsule.CommandGenerator_Add<EffectCapsuleActionChangeOpacity>(commandGroupIdentifier).Initialize(playTime, script.panelTransform, 0.9f, 0.1f);
            effectCapsule.CommandGenerator_Add<EffectCapsuleActionScaleTo>(commandGroupIdentifier).Initialize(playTime, script.panelTransform, BlVector2Helper.Create(beginScale * 2, beginScale * 2), BlVector2Helper.Create(endScale, endScale));
        }
    }

    #endregion
    
	/// <summary>
	/// Sends every pooled number panel back by name and every effect carrying this weapon's tag
	/// back by tag.
	/// </summary>
	public void ReturnEffect()
	{
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithName("ObbenorUI_SpriteStringPanel.prefab");
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithTag(EffectObjectTag());
	}
}
