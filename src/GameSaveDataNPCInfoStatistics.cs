/// <summary>
/// StatisticsDataNPCInfo.playerState 값. 광고를 본 적이 없으면 None, 본 적이 있으면 WatchedVideoAD 이며
/// ScenePlayManager 가 전면 광고 빈도를 이 값으로 정한다.
/// </summary>
public class GameSaveDataNPCInfoStatistics
{
	public static class eNPCInfoStatistics
	{
		public const int None = 0;
		public const int WatchedVideoAD = 1;
	}
}
