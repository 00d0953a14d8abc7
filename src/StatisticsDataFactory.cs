/*
 * Counts gold gained and ammo used in current and total pairs, and awaken zeroes only the current
 * values. SetGainedGold mirrors its total into the GoldGainCumulative trophy slot, while
 * SetUsedAmmo only updates the counters. The stream layout is a version int followed by four
 * doubles, which Version1Read reads back in the same order after Initialize has zeroed everything.
 */
using UnityEngine;

/// <summary>
/// Gold gained and ammo used; the current counters are cleared on awaken.
/// </summary>
public class StatisticsDataFactory : StatisticsDataInterface
{
    #region 기어(골드) 수익
    public double currentGainedGold { get; private set; }
    public double totalGainedGold { get; private set; }
    public void SetGainedGold(double increaseValue)
    {
        currentGainedGold += increaseValue;
        totalGainedGold += increaseValue;
        // Copies the total rather than adding to the slot, so after each call the slot equals
        // totalGainedGold.
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)TrophyType.GoldGainCumulative].value = totalGainedGold;
    }
    #endregion
    #region 사용한 탄약 수
    public double currentUsedAmmo { get; private set; }
    public double totalUsedAmmo { get; private set; }
    public void SetUsedAmmo(double increaseValue)
    {
        currentUsedAmmo += increaseValue;
        totalUsedAmmo += increaseValue;
    }
    #endregion

    private const int latestVersion = 1;
    private int version;

    public void Initialize()
    {
        version = latestVersion;

        currentGainedGold = System.Convert.ToDouble(0);
        totalGainedGold = System.Convert.ToDouble(0);
        currentUsedAmmo = System.Convert.ToDouble(0);
        totalUsedAmmo = System.Convert.ToDouble(0);
    }

    public void AwakenInitialize()
    {
        version = latestVersion;
        currentGainedGold = System.Convert.ToDouble(0);
        currentUsedAmmo = System.Convert.ToDouble(0);
    }

    public void WriteTo(BlMemoryStream destination)
    {
        // 데이터의 버전을 써주고
        destination.Write(version);

        // 데이터들을 순서대로 써준다...
        destination.Write(currentGainedGold);
        destination.Write(totalGainedGold);
        destination.Write(currentUsedAmmo);
        destination.Write(totalUsedAmmo);
    }

    public void ReadFrom(BlMemoryStream source)
    {
        // Zeroing first means a stream whose version is below 1 leaves all four counters at 0.
        Initialize();

        // 버전을 읽어옴
        int readedVersion = source.ReadInt();
        if (readedVersion >= 1)
        {
            Version1Read(source);
        }

        // 데이터 리드에 끝나면 최신버전으로 뒤바꿔줌
        version = latestVersion;
    }

    /// <summary>
    /// The order must mirror WriteTo: current gold, total gold, current ammo, total ammo.
    /// </summary>
    private void Version1Read(BlMemoryStream source)
    {
        currentGainedGold = source.ReadDouble();
        totalGainedGold = source.ReadDouble();
        currentUsedAmmo = source.ReadDouble();
        totalUsedAmmo = source.ReadDouble();
    }
}
