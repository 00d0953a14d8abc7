/// <summary>
/// Kurt's crossbow: a slow bolt with no muzzle flash and no cartridge. HeroController gives Kurt
/// unlimited bolts; his strength is the critical hit (WeaponNewController adds Kurt's critical
/// bonus from the damage margin).
/// </summary>
public class WeaponNewCrossbowController : WeaponNewBulletController
{
	protected override float BulletSpeed()
	{
		return 15f;
	}

	protected override string BulletEffectPrefabName()
	{
		return "CrossbowBolt.prefab";
	}

	protected override string BulletEffectSpecialAmmoPrefabName()
	{
		return "CrossbowBolt.prefab";
	}

	protected override string FireSoundFileName()
	{
		return "crossbow_fire.wav";
	}

	protected override string FireEffectAutoPrefabName()
	{
		return null;
	}

	protected override string FireEffectTappingPrefabName()
	{
		return null;
	}

	protected override bool EjectsCartridge()
	{
		return false;
	}
}
