/*
 * Tracks NPC statistics: a lifetime click count mirrored into trophy save data, enzyme and gold
 * dropped by NPCs as per-awaken and lifetime pairs, a watched-video-ad count, and a player state
 * int. Version 2 added the ad count and player state as a second section after the five version-1
 * doubles, so ReadFrom can take both old and new files.
 */
using UnityEngine;

public class StatisticsDataNPCInfo : StatisticsDataInterface
{
    #region NPC 클릭 누적 횟수
    public double totalNPCClickedCount { get; private set; }
    /// <summary>
    /// Mirrors the new total into the NPCClickCumulative trophy entry. For example, 4 clicks then 1
    /// more stores 5 in both places.
    /// </summary>
    public void SetNPCClickedCount(double increaseValue)
    {
        totalNPCClickedCount += increaseValue;
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)TrophyType.NPCClickCumulative].value = totalNPCClickedCount;
    }
    #endregion

    #region 현재 NPC가 획득한 혈소판 수
    public double currentDroppedNPCEnzyme { get; private set; }
    public double totalDroppedNPCEnzyme { get; private set; }
    /// <summary>
    /// The current and total values grow by the same increase, and AwakenInitialize later zeroes
    /// only the current one.
    /// </summary>
    public void SetDroppedNPCEnzyme(double increaseValue)
    {
        currentDroppedNPCEnzyme += increaseValue;
        totalDroppedNPCEnzyme += increaseValue;
    }
    #endregion

    #region 현재 NPC가 획득한 골드 수
    public double currentDroppedNPCGold { get; private set; }
    public double totalDroppedNPCGold { get; private set; }
    public void SetDroppedNPCGold(double increaseValue)
    {
        currentDroppedNPCGold += increaseValue;
        totalDroppedNPCGold += increaseValue;
    }
    #endregion

    #region 광고 누적 횟수
    public int totalWatchedVideoAds { get; private set; }
    public void SetWatchedVideoAds(int increaseValue)
    {
        totalWatchedVideoAds += increaseValue;
    }
    #endregion

    #region 현재 플레이어 상태(필드, 스카이라운지)
    public int playerState { get; private set; }
    /// <summary>
    /// Replaces the state rather than adding to it.
    /// </summary>
    public void SetPlayerState(int newValue)
    {
        playerState = newValue;
    }
    #endregion

    private const int latestVersion = 2;
    private int version;

    public void Initialize()
    {
        version = latestVersion;

        totalNPCClickedCount = System.Convert.ToDouble(0);
        currentDroppedNPCEnzyme = System.Convert.ToDouble(0);
        totalDroppedNPCEnzyme = System.Convert.ToDouble(0);
        currentDroppedNPCGold = System.Convert.ToDouble(0);
        totalDroppedNPCGold = System.Convert.ToDouble(0);

        totalWatchedVideoAds = System.Convert.ToInt32(0);
        // A new record starts in state None (no video ad watched yet).
        playerState = GameSaveDataNPCInfoStatistics.eNPCInfoStatistics.None;
    }

    /// <summary>
    /// Clicks, lifetime totals, the ad count and the player state all survive an awaken.
    /// </summary>
    public void AwakenInitialize()
    {
        version = latestVersion;
        currentDroppedNPCEnzyme = System.Convert.ToDouble(0);
        currentDroppedNPCGold = System.Convert.ToDouble(0);
    }

    /// <summary>
    /// Writes five doubles, then two ints. The ints must stay last because Version2Read runs after
    /// Version1Read.
    /// </summary>
    public void WriteTo(BlMemoryStream destination)
    {
        // 데이터의 버전을 써주고
        destination.Write(version);

        // 데이터들을 순서대로 써준다...
        destination.Write(totalNPCClickedCount);
        destination.Write(currentDroppedNPCEnzyme);
        destination.Write(totalDroppedNPCEnzyme);
        destination.Write(currentDroppedNPCGold);
        destination.Write(totalDroppedNPCGold);

        destination.Write(totalWatchedVideoAds);
        destination.Write(playerState);
    }

    public void ReadFrom(BlMemoryStream source)
    {
        // 모든데이터를 초기화
        Initialize();
        
        // 버전을 읽어옴
        int readedVersion = source.ReadInt();
        
        // 버전에 따라 메소드를 다르게 호출
        for (int i = 1; i <= readedVersion && i <= latestVersion; i++)
        {
            // A version-1 file runs only Version1Read, so totalWatchedVideoAds stays 0 and
            // playerState stays None from Initialize. A file newer than version 2 has only its
            // known sections read.
            switch (i)
            {
                case 1: Version1Read(source); break;
                case 2: Version2Read(source); break;
            }
        }

        // 데이터 리드에 끝나면 최신버전으로 뒤바꿔줌
        version = latestVersion;
    }

    private void Version1Read(BlMemoryStream source)
    {
        totalNPCClickedCount = source.ReadDouble();
        currentDroppedNPCEnzyme = source.ReadDouble();
        totalDroppedNPCEnzyme = source.ReadDouble();
        currentDroppedNPCGold = source.ReadDouble();
        totalDroppedNPCGold = source.ReadDouble();
    }

    /// <summary>
    /// These are read as ints to match what WriteTo writes. Changing either side alone would
    /// misalign the stream.
    /// </summary>
    private void Version2Read(BlMemoryStream source)
    {
        totalWatchedVideoAds = source.ReadInt();
        playerState = source.ReadInt();
    }
}
