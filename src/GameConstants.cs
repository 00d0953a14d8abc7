/*
 * Compile-time settings for the store build: ad and social service identifiers, reward scene keys,
 * gift and friend limits, mode flags, and the embedded patch numbers and server location used for
 * patching.
 */
using UnityEngine;

public class GameConstants
{
	// Store
	public const string StoreName = "Google";
	// AD
	public const string UnityAds_AppId = "YOUR_UNITYADS_APP_ID";
	public const string Vungle_AppId = "YOUR_VUNGLE_APP_ID";
	public const string AdColony_AppId = "YOUR_ADCOLONY_APP_ID";


	// Center Ad
	public const string AdmobInterstitial_placementId = "YOUR_ADMOB_INTERSTITIAL_PLACEMENT_ID";
	public const string AdColony_placementId = "YOUR_ADCOLONY_PLACEMENT_ID";

	public const string Tapjoy_AppId = "YOUR_TAPJOY_APP_ID";

	public const Market GamePlatform = Market.Google;
	/// <summary>
	/// Four 8-bit channels per pixel.
	/// </summary>
	public const TextureFormat textureFormat = TextureFormat.RGBA32;

	// tune Reward Table
	public const string OfflineRewardScene = "YOUR_OFFLINE_REWARD_SCENE_ID";
	public const string DroneADRewardScene = "YOUR_DRONE_AD_REWARD_SCENE_ID";
	public const string EnzymeBuffScene = "YOUR_ENZYME_BUFF_SCENE_ID";
	public const string Every3waveintoad = "YOUR_EVERY_3_WAVE_AD_SCENE_ID";

	public const string MAT_AdsId = "YOUR_MAT_ADS_ID";
	public const string MAT_ConversionId = "YOUR_MAT_CONVERSION_KEY";
	public const int MaxReceiveGift = 10;
	public const int MaxSendableFriendsCount = 50;

	public const string FacebookPageAppId = "YOUR_FACEBOOK_PAGE_ID";
	public const string FacebookAppId = "YOUR_FACEBOOK_APP_ID";

	/// <summary>
	/// Marker text that tags logs from a release build.
	/// </summary>
	public const string LOG_MSG = "############## MK: RELEASE MODE ################";
	public const string BundleVersion = "1.0.6";
	public const int EmbededPatchFolderNumber = 1;
	/// <summary>
	/// Folder and table numbers with a trailing dot, ready for a patch number to be appended. For
	/// folder 1 and table 0 this gives "1.0.".
	/// </summary>
	public static string EmbededPatchID
	{
		get
		{
			return EmbededPatchFolderNumber.ToString() +
				"." + EmbededPatchTableNumber.ToString() + ".";
		}
	}
	/// <summary>
	/// The full dotted version; with the values below it reads "1.0.18".
	/// </summary>
	public static string EmbededPatchVersion
	{
		get
		{
			return EmbededPatchFolderNumber.ToString() +
				"." + EmbededPatchTableNumber.ToString() + "." + EmbededPatchNumber.ToString();
		}
	}
	public const int EmbededPatchTableNumber = 0;
	public const int EmbededPatchNumber = 18;
	public const string PatchServerURL = "http://patch-server.example/patch";
	public const bool isDebugMode = false;

	public const string ParseApplicationId = "YOUR_PARSE_APPLICATION_ID";
	public const string ParseDotNetKey = "YOUR_PARSE_DOTNET_KEY";

	/// <summary>
	/// Both mode flags are false in this build.
	/// </summary>
	public const bool isCheatMode = false;

	public const string AppLink = "https://play.google.com/store/apps/details?id=com.example.zap";
	public const float MaxResponseWaitingTime = 3.0f;
}
