/*
 * Gathers shared definitions: market, font size and tag animation enums, string IDs for
 * achievements and leaderboards, tutorial step identifiers, a notice popup payload, the stream
 * read/write contract, sound kinds and UIItemData. UIItemData is what an item exposes to the UI:
 * it fills its name, explanation and button text through a StringBuilder the caller passes in,
 * sets icon and button state, checks whether it can be used, and is used.
 */
using System.Text;

/// <summary>
/// Max is 2, the count of markets declared before it.
/// </summary>
public enum Market
{
	Apple,
	Google,
	Max,
}

public enum FontSizeType
{
	Big_A,
	Big_B,
	Mid_A,
	Mid_B,
	Small_A,
	Small_B,
	Max,
}

public enum GNBTagAnimationType
{
	None,
	Scale,
	AlphaColor,
}


/// <summary>
/// These are const fields, so each value is copied into the compiled code that uses it, and a
/// change needs that code rebuilt.
/// </summary>
public static class ZapGPGSData
{
	// AchievementUI
	public const string achievement_time_to_awake		= "ZAP_GPGS_ACHIEVEMENT_ID_PLACEHOLDER_01";
	public const string achievement_united_human_being	= "ZAP_GPGS_ACHIEVEMENT_ID_PLACEHOLDER_02";
	public const string achievement_milestone_of_hundred		= "ZAP_GPGS_ACHIEVEMENT_ID_PLACEHOLDER_03";
	public const string achievement_losing_mind_jason		= "ZAP_GPGS_ACHIEVEMENT_ID_PLACEHOLDER_05";
	public const string achievement_milestone_of_thousand		= "ZAP_GPGS_ACHIEVEMENT_ID_PLACEHOLDER_04";

	// Leaderboard
	public const string leaderboard_accumulated_stage = "ZAP_GPGS_LEADERBOARD_ID_PLACEHOLDER_01";
	public const string leaderboard_highest_stage = "ZAP_GPGS_LEADERBOARD_ID_PLACEHOLDER_02";
}

public static class GPGSData
{
	// AchievementUI
	public const string achievement_achievement_01               = "GPGS_ACHIEVEMENT_ID_PLACEHOLDER_01";
	public const string achievement_achievement_03               = "GPGS_ACHIEVEMENT_ID_PLACEHOLDER_03";
	public const string achievement_achievement_02               = "GPGS_ACHIEVEMENT_ID_PLACEHOLDER_02";
	public const string achievement_achievement_04               = "GPGS_ACHIEVEMENT_ID_PLACEHOLDER_04";
	public const string achievement_achievement_05               = "GPGS_ACHIEVEMENT_ID_PLACEHOLDER_05";

	// Leaderboard
	public const string leaderboard_highest_stage = "GPGS_LEADERBOARD_ID_PLACEHOLDER_01";

	// package_name
	public const string package_name = "com.alnodex.zap";
}

/// <summary>
/// Values run from None = 0 to Max = 18 in declared order, so inserting a member shifts every later
/// number.
/// </summary>
public enum TutorialIdentifier
{
	None,
	GuideBattle,
	GuideBattle_FadeIn,
	GuideBattle_WaitingTap,
	GuideBattle_NextWave,
	GuideGNB_SURVIVORS,
	GuideBattle_AmySkill,
	GuideGNB_GoldMine,
	GuideGNB_Lab,
	GuideBattle_RetryButton,
	GuideGNB_SURVIVORS_Levelup,
	GuideGNB_ItemShop,
	Guide_Battle_Boss,
	Guide_Battle_Boss_Success,
	Guide_Battle_Boss_Retry,
	Guide_Battle_Boss_Retry_Success,
	Guide_Battle_Boss_Retry_Fail, 
	GuideGNB_Implant,
	Max,
}


/// <summary>
/// Copying this struct copies the fileData array reference, not the bytes, so the copies share one
/// buffer.
/// </summary>
public struct NoticePopupInfo
{
	public byte[] fileData;
	public int popupSize;
	public int buttonType;
}


/// <summary>
/// WriteTo has no result while ReadFrom returns a bool; the save and notice data contracts inherit
/// both.
/// </summary>
public interface BlMemoryStreamHandler
{
	void WriteTo(BlMemoryStream memoryStream);

	bool ReadFrom(BlMemoryStream memoryStream);
}

public enum TZSoundType
{
	Shot,
	Hit,
	Skill,
	Grunt,
	Stage,
	Drone,
	Coin,
	BossDie,
}

// UI에 표시하기 위해 필요한 정보 
public interface UIItemData
{
	void OnApplicationPause(bool pauseState);

	double AmountCurrency { get; set; }
	int ExponentCurrentcy { get; set; }
	int RequireGems { get; }
	int RequireData { get; }
	ItemShopType itemType { get; }
	int TicketCount { get; }
	bool IsEnable { get; set; }
	int order { get; set; }

	/// <summary>
	/// Each text method gets a StringBuilder from the caller and returns a string.
	/// </summary>
	string ItemName(StringBuilder strBuilder);
	string ItemExplain(StringBuilder strBuilder);
	string ItemButtonContextText(StringBuilder strBuilder);
	void SetItemIconImage(UnityEngine.UI.Image iconImage, UIImageList iconList);

	void RefreshData();
	
	void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button);
	void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button
							, UnityEngine.Vector2 buttonTextPosition, UnityEngine.Vector2 buttonTitlePosition);


	bool CheckItemUseable();
	bool CheckItemEnable();

	void CheckButtonState(UIDoubleTextButton button);

	void UseItem();
}
