/*
 * Tracks combat counters in pairs: a current value that awaken clears and a total that only grows.
 * It also holds the latest tap damage, the heroes' combined DPS and three tier figures. Each
 * counter's Set method adds the same amount to both members of its pair, then copies the new total
 * into the matching trophy slot of the save data, so trophies follow the totals without a separate
 * update. WriteTo and Version1Read must list the seventeen values in the same order, fourteen
 * doubles then three ints, or each later statistics section in the stream is read from the wrong
 * position.
 */
using UnityEngine;

/// <summary>
/// Battle counters (current ones are cleared on awaken, totals survive it), the latest DPS and the tier figures.
/// </summary>
public class StatisticsDataBattleScene : StatisticsDataInterface
{
    #region 처리한 좀비 수
    public double currentKillZombies { get; private set; }
    public double totalKillZombies { get; private set; }
    public void SetKillZombies(double increaseValue)
    {
        // Example: with current 2 and total 10, SetKillZombies(3) leaves current 5, total 13 and
        // the trophy slot 13.
        currentKillZombies += increaseValue;
        totalKillZombies += increaseValue;
        // Overwrites the slot with the whole total rather than adding to it, so repeated calls
        // never count twice in the trophy.
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)TrophyType.ZombieKillCumulative].value = totalKillZombies;
    }
    #endregion
    #region 보스 처치 수
    public double currentKillBoss { get; private set; }
    public double totalKillBoss { get; private set; }
    public void SetkillBoss(double increaseValue)
    {
        currentKillBoss += increaseValue;
        totalKillBoss += increaseValue;
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)TrophyType.BossKillCumulative].value = totalKillBoss;
    }
    #endregion
    #region 효소 습득량
    public double currentAcquiredEnzyme { get; private set; }
    public double totalAcquiredEnzyme { get; private set; }
    public void SetAcquiredEnzyme(double increaseValue)
    {
        currentAcquiredEnzyme += increaseValue;
        totalAcquiredEnzyme += increaseValue;
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)TrophyType.EnzymeAcquireCumulative].value = totalAcquiredEnzyme;
    }
    #endregion
    #region 터치 수
    public double currentTappingCount { get; private set; }
    public double totalTappingCount { get; private set; }
    public void SetTappingCount(double increaseValue)
    {
        currentTappingCount += increaseValue;
        totalTappingCount += increaseValue;
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)TrophyType.TappingCumulative].value = totalTappingCount;
    }
    #endregion
    #region 크리티컬 수
    public double currentCriticalCount { get; private set; }
    public double totalCriticalCount { get; private set; }
    public void SetCriticalCount(double increaseValue)
    {
        currentCriticalCount += increaseValue;
        totalCriticalCount += increaseValue;
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)TrophyType.CriticalCumulative].value = totalCriticalCount;
    }
    #endregion
    #region 패널트레이션 수
    public double currentPenetratedCount { get; private set; }
    public double totalPenetratedCount { get; private set; }
    public void SetPenetratedCount(double increaseValue)
    {
        currentPenetratedCount += increaseValue;
        totalPenetratedCount += increaseValue;
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)TrophyType.PenetrationCumulative].value = totalPenetratedCount;
    }
    #endregion
    #region 터치 데미지, 총 DPS
    public double currentTapDamage { get; private set; }
    public double heroesAllDPS { get; private set; }
    public void SetTapDamage(double value)
    {
        // Tap damage and DPS are snapshots: each call replaces the value instead of adding to it.
        currentTapDamage = value;
    }
    public void SetHeroesAllDPS(double value)
    {
        heroesAllDPS = value;
    }
    #endregion

    #region 현재 티어, 누적 스테이지, 최고 도달 티어
    /// <summary>
    /// tier starts at 1 on both Initialize and awaken, while accumulatedStages and
    /// totalMaxReachedTier survive awaken.
    /// </summary>
    public int tier { get; private set; }
    public void SetTier(int value)
    {
        tier = value;
    }
    public int accumulatedStages { get; private set; }
    public void SetAccumulateStages(int value)
    {
        accumulatedStages = value;
    }
    public int totalMaxReachedTier { get; private set; }
    public void SetMaxReachedTier(int value)
    {
        // Stores the value as passed, with no comparison to the previous one, then mirrors it to
        // the MaxReachedTier trophy slot.
        totalMaxReachedTier = value;
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)TrophyType.MaxReachedTier].value = totalMaxReachedTier;
    }
    #endregion

    private const int latestVersion = 1;
    private int version;

    public void Initialize()
    {
        // Zeroes every counter, totals included; used for a fresh file and, through ReadFrom,
        // before loading.
        version = latestVersion;

        currentKillZombies = System.Convert.ToDouble(0);
        totalKillZombies = System.Convert.ToDouble(0);
        currentKillBoss = System.Convert.ToDouble(0);
        totalKillBoss = System.Convert.ToDouble(0);
        currentAcquiredEnzyme = System.Convert.ToDouble(0);
        totalAcquiredEnzyme = System.Convert.ToDouble(0);
        currentTappingCount = System.Convert.ToDouble(0);
        totalTappingCount = System.Convert.ToDouble(0);
        currentCriticalCount = System.Convert.ToDouble(0);
        totalCriticalCount = System.Convert.ToDouble(0);
        currentPenetratedCount = System.Convert.ToDouble(0);
        totalPenetratedCount = System.Convert.ToDouble(0);
        currentTapDamage = System.Convert.ToDouble(0);
        heroesAllDPS = System.Convert.ToDouble(0);
        tier = 1;
        accumulatedStages = 0;
        totalMaxReachedTier = 0;
    }

    public void AwakenInitialize()
    {
        // Clears only the current counters, the tap damage and the tier. The totals, heroesAllDPS,
        // accumulatedStages and totalMaxReachedTier keep their values across awaken.
        version = latestVersion;
        currentKillZombies = System.Convert.ToDouble(0);
        currentKillBoss = System.Convert.ToDouble(0);
        currentAcquiredEnzyme = System.Convert.ToDouble(0);
        currentTappingCount = System.Convert.ToDouble(0);
        currentCriticalCount = System.Convert.ToDouble(0);
        currentPenetratedCount = System.Convert.ToDouble(0);
        currentTapDamage = System.Convert.ToDouble(0);
        tier = 1;
    }

    public void WriteTo(BlMemoryStream destination)
    {
        // 데이터의 버전을 써주고
        destination.Write(version);

        // 데이터들을 순서대로 써준다...
        destination.Write(currentKillZombies);
        destination.Write(totalKillZombies);
        destination.Write(currentKillBoss);
        destination.Write(totalKillBoss);
        destination.Write(currentAcquiredEnzyme);
        destination.Write(totalAcquiredEnzyme);
        destination.Write(currentTappingCount);
        destination.Write(totalTappingCount);
        destination.Write(currentCriticalCount);
        destination.Write(totalCriticalCount);
        destination.Write(currentPenetratedCount);
        destination.Write(totalPenetratedCount);
        destination.Write(currentTapDamage);
        destination.Write(heroesAllDPS);
        // The three ints come last in the layout, after all fourteen doubles, and the reader takes
        // them with ReadInt in this same order.
        destination.Write(tier);
        destination.Write(accumulatedStages);
        destination.Write(totalMaxReachedTier);
    }

    public void ReadFrom(BlMemoryStream source)
    {
        // Initialize runs first, so a stream whose version is below 1 leaves each value at its
        // starting state: tier 1 and zeros.
        Initialize();

        // 버전을 읽어옴
        int readedVersion = source.ReadInt();
        // Versions above 1 are also read with the version 1 layout.
        if (readedVersion >= 1)
        {
            Version1Read(source);
        }

        // 데이터 리드에 끝나면 최신버전으로 뒤바꿔줌
        version = latestVersion;
    }

    /// <summary>
    /// Reads the fields in exactly the order WriteTo writes them. ReadDouble and ReadInt must match
    /// the written types, since tier and the two stage figures are ints.
    /// </summary>
    private void Version1Read(BlMemoryStream source)
    {
        currentKillZombies = source.ReadDouble();
        totalKillZombies = source.ReadDouble();
        currentKillBoss = source.ReadDouble();
        totalKillBoss = source.ReadDouble();
        currentAcquiredEnzyme = source.ReadDouble();
        totalAcquiredEnzyme = source.ReadDouble();
        currentTappingCount = source.ReadDouble();
        totalTappingCount = source.ReadDouble();
        currentCriticalCount = source.ReadDouble();
        totalCriticalCount = source.ReadDouble();
        currentPenetratedCount = source.ReadDouble();
        totalPenetratedCount = source.ReadDouble();
        currentTapDamage = source.ReadDouble();
        heroesAllDPS = source.ReadDouble();
        tier = source.ReadInt();
        accumulatedStages = source.ReadInt();
        totalMaxReachedTier = source.ReadInt();
    }
}
