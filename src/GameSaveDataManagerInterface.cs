/// <summary>
/// Item shop kinds, splitting awaken warp into five levels with MAX at 19, and a save manager
/// contract adding lifecycle calls to stream reading and writing.
/// </summary>
public enum ItemShopType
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
	AwakenWarpLv1,
	AwakenWarpLv2,
	AwakenWarpLv3,
	AwakenWarpLv4,
	AwakenWarpLv5,
	LikeReward,
	EnzymeBuffWithAd,
	MAX,
}

public interface GameSaveDataManagerInterface : BlMemoryStreamHandler
{
	void Initialize();

	void OnSuspend();
	void OnResume();
}
