/// <summary>
/// Jason's machine gun. HeroController gives Jason an immediate attack on every tap, unlimited
/// bullets and no auto fire, so every tap is one shot (FireNullTarget when no zombie is on screen).
/// HeroSkillTypeAttackAllTargetsInScreen and ItemEraserController hand their capsules to this
/// weapon's EffectCapsuleSystemEventHandler and TargetEffectFinished event.
/// </summary>
public class WeaponNewMachinegunController : WeaponNewBulletController
{
	protected override float BulletSpeed()
	{
		return 25f;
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
		return "machinegun_fire.wav";
	}
}
