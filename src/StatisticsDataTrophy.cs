/*
 * Holds one running total of trophy achievement levels. It is zeroed both on first initialization
 * and on awaken, and stored as a version int followed by a single int.
 */
using UnityEngine;

public class StatisticsDataTrophy : StatisticsDataInterface
{
    #region 트로피 레벨 누적
    public int totalTrophyAchievementLevel { get; private set; }
    public void SetTrophyAchievementLevel(int increaseValue)
    {
        totalTrophyAchievementLevel += increaseValue;
    }
    #endregion


    private const int latestVersion = 1;
    private int version;

    public void Initialize()
    {
        version = latestVersion;

        totalTrophyAchievementLevel = 0;
    }

    public void AwakenInitialize()
    {
        version = latestVersion;
        totalTrophyAchievementLevel = 0;
    }

    public void WriteTo(BlMemoryStream destination)
    {
        // 데이터의 버전을 써주고
        destination.Write(version);

        // 데이터들을 순서대로 써준다...
        destination.Write(totalTrophyAchievementLevel);
    }
    
    public void ReadFrom(BlMemoryStream source)
    {
        // Initialize zeroes the total first, so a file whose version is below 1 leaves it at 0.
        Initialize();
        
        // 버전을 읽어옴
        int readedVersion = source.ReadInt();
        
        // 버전에 따라 메소드를 다르게 호출
        for (int i = 1; i <= readedVersion && i <= latestVersion; i++)
        {
            switch (i)
            {
                case 1: Version1Read(source); break;
            }
        }
        
        // 데이터 리드에 끝나면 최신버전으로 뒤바꿔줌
        version = latestVersion;
    }

    private void Version1Read(BlMemoryStream source)
    {
        totalTrophyAchievementLevel = source.ReadInt();
    }
    
}
