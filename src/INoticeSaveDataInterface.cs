/// <summary>
/// Notice save contract adding Initialize and Release to stream reading and writing, plus enums for
/// dynamic message states and kinds and for social contexts.
/// </summary>
public interface INoticeSaveDataInterface : BlMemoryStreamHandler
{
	void Initialize();
	void Release();

}


public enum DynamicMessageStatus
{
	Ready,
	Opening,
	Show,
	Closing,
	Finish,
}


public enum DynamicMessageType
{
	Unknown,
	Drone_Enzyme,
	Drone_Gold,
	Drone_Crystal,
	Deeplink_Enzyme,
	Deeplink_Gold,
	Deeplink_Crystal,
	OfflineEnzyme,
	OfflineGold,
	LikeReward,
    AchievementTrophy,
	Gift_Enzyme,
	Gift_Gold,
	Gift_Crystal,
	Drone_Buff,
	Max,
}


// 커뮤니티 소셜에서 사용하는 타입
// 초대, 귀환
public enum UISocialContextType
{
	Gift,
	Invite,
	Return,
	Max,
}
