/*
 * Keeps cumulative implant-related counters and stores them in a versioned binary layout. Three of
 * the setters copy the new value into the matching trophy entry of GameSaveDataManager, so trophy
 * progress tracks these counters. ReadFrom zeroes everything, reads each section the file's
 * version has, and then marks the data as the latest version.
 */
using UnityEngine;

public class StatisticsDataImplant : StatisticsDataInterface
{
    public double totalAwakenCount { get; private set; }
    /// <summary>
    /// Adds the increase and mirrors the total. For example, 3 then 2 stores 5 here and in the
    /// AwakenCountCumulative trophy entry.
    /// </summary>
    public void SetAwakenCount(double increaseValue)
    {
        totalAwakenCount += increaseValue;
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)TrophyType.AwakenCountCumulative].value = totalAwakenCount;
    }

    public double totalAcquiredBiochip { get; private set; }
    public void SetAcquiredBiochip(double increaseValue)
    {
        totalAcquiredBiochip += increaseValue;
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)TrophyType.BiochipOwnCumulative].value = totalAcquiredBiochip;
    }

    public double totalAcquiredImplant { get; private set; }
    /// <summary>
    /// Unlike the other setters, this replaces the stored value instead of adding to it, then
    /// mirrors it into the ImplantLevelUpCumulative entry.
    /// </summary>
    public void SetAcquiredImplant(double value)
    {
        totalAcquiredImplant = value;
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)TrophyType.ImplantLevelUpCumulative].value = totalAcquiredImplant;
    }

    public double totalImplantLevelUpCount { get; private set; }
    /// <summary>
    /// Not mirrored to any trophy entry.
    /// </summary>
    public void SetImplantLevelUpCount(double increaseValue)
    {
        totalImplantLevelUpCount += increaseValue;
    }

    private const int latestVersion = 1;
    private int version;

    public void Initialize()
    {
        version = latestVersion;

        totalAwakenCount = System.Convert.ToDouble(0);
        totalAcquiredBiochip = System.Convert.ToDouble(0);
        totalAcquiredImplant = System.Convert.ToDouble(0);
        totalImplantLevelUpCount = System.Convert.ToDouble(0);
    }

    /// <summary>
    /// An awaken resets only the version, and all counters survive.
    /// </summary>
    public void AwakenInitialize()
    {
        version = latestVersion;
    }

    /// <summary>
    /// The field order must match Version1Read, because the stream carries no field names.
    /// </summary>
    public void WriteTo(BlMemoryStream destination)
    {
        // 데이터의 버전을 써주고
        destination.Write(version);

        // 데이터들을 순서대로 써준다...
        destination.Write(totalAwakenCount);
        destination.Write(totalAcquiredBiochip);
        destination.Write(totalAcquiredImplant);
        destination.Write(totalImplantLevelUpCount);
    }
    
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
        totalAwakenCount = source.ReadDouble();
        totalAcquiredBiochip = source.ReadDouble();
        totalAcquiredImplant = source.ReadDouble();
        totalImplantLevelUpCount = source.ReadDouble();
    }
    
}
