/*
 * Tracks crystals acquired and used as running totals. They are saved as a version int followed by
 * the two doubles and read back through the same versioned loop as the other statistics blocks.
 */
using UnityEngine;

public class StatisticsDataItem : StatisticsDataInterface
{
    #region 획득한 크리스탈
    public double totalAcquiredCrystal { get; private set; }
    public void SetAcquiredCrystal(double increaseValue)
    {
        totalAcquiredCrystal += increaseValue;
    }
    #endregion

    #region 소모한 크리스탈
    public double totalUsedCrystal { get; private set; }
    public void SetUsedCrystal(double increaseValue)
    {
        totalUsedCrystal += increaseValue;
    }
    #endregion

    private const int latestVersion = 1;
    private int version;

    public void Initialize()
    {
        version = latestVersion;

        totalAcquiredCrystal = System.Convert.ToDouble(0);
        totalUsedCrystal = System.Convert.ToDouble(0);
    }

    /// <summary>
    /// Both crystal totals are kept across an awaken, and only the version is reset.
    /// </summary>
    public void AwakenInitialize()
    {
        version = latestVersion;
    }

    public void WriteTo(BlMemoryStream destination)
    {
        // 데이터의 버전을 써주고
        destination.Write(version);

        // 데이터들을 순서대로 써준다...
        destination.Write(totalAcquiredCrystal);
        destination.Write(totalUsedCrystal);
    }

    /// <summary>
    /// Initialize runs first, so any field missing from an older file stays zero rather than
    /// keeping stale values.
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
            }
        }
        
        // 데이터 리드에 끝나면 최신버전으로 뒤바꿔줌
        version = latestVersion;
    }

    private void Version1Read(BlMemoryStream source)
    {
        totalAcquiredCrystal = source.ReadDouble();
        totalUsedCrystal = source.ReadDouble();
    }
}
