/*
 * Value record describing one hit: source, damage type, damage, knockback, penetration counts, a
 * random hit offset and flags for penetration and special ammo. Generate gives the defaults that
 * WeaponNewController.GenerateAttackInfo then overwrites.
 */
using System;
using UnityEngine;

public struct WeaponNewControllerAttackInfo
{
    /// <summary>
    /// Default penetration count that Generate gives every new record unless the caller overrides
    /// it.
    /// </summary>
    private static int InitialPenetrationCount = 5;

    public enum Source
    {
        Auto,
        Tapping
    }

    public enum DamageType
    {
        Normal,
        Critical
    }
    
    public WeaponNewControllerAttackInfo.Source attackSource;
    
	public WeaponNewControllerAttackInfo.DamageType type;
	
	public int initialPenetrationCount;
    public int remainingPenetrationCount;

    public double damage;
	
	public float knockbackPower;
	
	public Vector2 relativeHitPosition;
    
	public bool penetration;
	
	public bool specialAmmo;
	
	/// <summary>
	/// Starts from an auto, normal hit with zero damage and knockback, five penetrations and no
	/// offset.
	/// </summary>
	public static WeaponNewControllerAttackInfo Generate()
	{
		WeaponNewControllerAttackInfo attackInfo = new WeaponNewControllerAttackInfo();
		attackInfo.attackSource = WeaponNewControllerAttackInfo.Source.Auto;
		attackInfo.type = WeaponNewControllerAttackInfo.DamageType.Normal;
		attackInfo.initialPenetrationCount = InitialPenetrationCount;
		attackInfo.remainingPenetrationCount = attackInfo.initialPenetrationCount;
		attackInfo.penetration = false;
		attackInfo.damage = 0d;
		attackInfo.knockbackPower = 0;
		attackInfo.relativeHitPosition = Vector2.zero;
        attackInfo.specialAmmo = false;
        return attackInfo;
	}

    /// <summary>
    /// Assigning a struct copies every field, so the returned record can change independently.
    /// </summary>
    public static WeaponNewControllerAttackInfo Duplicate(WeaponNewControllerAttackInfo attackInfoOriginal)
    {
        WeaponNewControllerAttackInfo attackInfoClone = attackInfoOriginal;
        return attackInfoClone;
    }

    public void RelocateRelativeHitPosition()
    {
        // Gives a random offset within 0.2 units on each axis.
        this.relativeHitPosition = BlVector2Helper.Create(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f, 0.2f));
    }
}
