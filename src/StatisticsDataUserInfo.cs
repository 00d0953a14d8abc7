/*
 * Accumulates play, offline and tap-play time, and derives idle time as total play minus tap time.
 * Fields were added one version at a time, so each VersionNRead reads only the field or fields
 * that version introduced, and WriteTo writes them in that same order. An awaken clears only the
 * per-awaken play time.
 */
using UnityEngine;

public class StatisticsDataUserInfo : StatisticsDataInterface
{
    #region 플레이 시간 계산
    public double currentPlayTime { get; private set; }
    public double totalPlayTime { get; private set; }
    /// <summary>
    /// WriteTo does not write this, and ReadFrom's Initialize zeroes it, so it counts only since
    /// the last load or initialize.
    /// </summary>
    public double totalPlayThisTime;
    public void SetPlayTime(double increaseValue)
    {
        currentPlayTime += increaseValue;
        totalPlayTime += increaseValue;
        totalPlayThisTime += increaseValue;
    }
    #endregion

    #region 오프라인 시간 계산
    public double totalOfflineTime { get; private set; }
    public void SetOfflineTime(double increaseValue)
    {
        totalOfflineTime += increaseValue;
    }
    #endregion

    #region 기본이 터치로 플레이하는 시간 계산
    public double totalTapPlayTime { get; private set; }
    public void SetTapPlayTime(double increaseValue)
    {
        totalTapPlayTime += increaseValue;
    }
    #endregion

    #region 자동으로 플레이가 진행되는 시간
    /// <summary>
    /// Derived rather than stored. For example, 100 total play and 30 tap play gives 70.
    /// </summary>
    public double totalIdlePlayTime
    {
        get { return totalPlayTime - totalTapPlayTime; }
    }
    #endregion

    private const int latestVersion = 3;
    private int version;

    public void Initialize()
    {
        version = latestVersion;

        currentPlayTime = System.Convert.ToDouble(0);
        totalPlayTime = System.Convert.ToDouble(0);
        totalOfflineTime = System.Convert.ToDouble(0);
        totalTapPlayTime = System.Convert.ToDouble(0);
        totalPlayThisTime = System.Convert.ToDouble(0);
    }

    public void AwakenInitialize()
    {
        version = latestVersion;
        currentPlayTime = System.Convert.ToDouble(0);
    }

    public void WriteTo(BlMemoryStream destination)
    {
        // 데이터의 버전을 써주고
        destination.Write(version);

        // 데이터들을 순서대로 써준다...
        destination.Write(currentPlayTime);
        destination.Write(totalPlayTime);
        destination.Write(totalOfflineTime);
        destination.Write(totalTapPlayTime);
    }
    
    /// <summary>
    /// A version-2 file runs Version1Read and Version2Read and leaves totalTapPlayTime at 0. The
    /// next save then writes it as version 3 with four doubles.
    /// </summary>
    public void ReadFrom(BlMemoryStream source)
    {
        Initialize();
        
        // 버전을 읽어옴
        int readedVersion = source.ReadInt();
        
        // 버전에 따라 메소드를 다르게 호출
        for (int i = 1; i <= readedVersion && i <= latestVersion; i++)
        {
            switch (i)
            {
                case 1: Version1Read(source); break;
                case 2: Version2Read(source); break;
                case 3: Version3Read(source); break;
            }
        }

        // 데이터 리드에 끝나면 최신버전으로 뒤바꿔줌
        version = latestVersion;
    }

    private void Version1Read(BlMemoryStream source)
    {
        currentPlayTime = source.ReadDouble();
        totalPlayTime = source.ReadDouble();
    }
    private void Version2Read(BlMemoryStream source)
    {
        totalOfflineTime = source.ReadDouble();
    }
    private void Version3Read(BlMemoryStream source)
    {
        totalTapPlayTime = source.ReadDouble();
    }
}
