/// <summary>
/// Drone ad reward kinds, whose Max is 9, and asset load locations.
/// </summary>
public enum DroneAdRewardType
{
	Enzyme,
	Gold,
	Crystal,
	AutoTap,
    Reload,
    Eraser,
    CooldownReset,
	OfflineEnzyme,
	GoldProduct,
	Max,
}

public enum BlAssetsLocation
{
	ResourcesFolder,
	StreamingFolder,
	AssetsBundle,

}
