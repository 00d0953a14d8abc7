/// <summary>
/// Item kinds for analytics; awaken warp is one value here, not five levels.
/// </summary>
public enum AnalyticsItemType
{
	EnzymePack,
	GoldPack,
	Eraser,
	ResetSkills,
	IncreaseMagazineLv1,
	IncreaseMagazineLv2,
	IncreaseMagazineLv3,
	AutoTap,
	DecreaseReloadTime,
	IncreaseOfflineEnzyme,
	IncreaseGoldProduct,
	SpecialAmmo,
	AwakenWarp,
	SuperAwaken,
}
