/// <summary>
/// Amy's sniper rifle: a very fast bullet. Its hits pierce more than the others, since
/// WeaponNewController gives Amy a penetration bonus and two to five targets from the damage
/// margin.
/// </summary>
public class WeaponNewSniperRifle : WeaponNewBulletController
{
	protected override float BulletSpeed()
	{
		return 60f;
	}

	protected override string BulletEffectPrefabName()
	{
		return "WeaponNewGatlingBulletEffect.prefab";
	}

	protected override string BulletEffectSpecialAmmoPrefabName()
	{
		return "WeaponNewGatlingSpecialBulletEffect.prefab";
	}

	protected override string FireSoundFileName()
	{
		return "sniper_fire.wav";
	}
}
