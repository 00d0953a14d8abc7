/*
 * Counts weapon and skill level-ups for five heroes, both per hero in heroesData and as current
 * and total sums across heroes. Each level-up call adds the same amount to the hero's record, the
 * current sum and the total sum, then copies the total into its trophy slot. The stream layout is
 * a version, the five hero records, then the four sums. ReadFrom calls Initialize first so that
 * the five records exist before each reads its own part.
 */
using UnityEngine;

/// <summary>
/// Weapon and skill level-up counters per hero (heroesData index = identifier - 1) and in all.
/// Awaken clears the per-hero levels and the current counters; the totals survive it.
/// </summary>
public class StatisticsDataHero : StatisticsDataInterface
{
    /// <summary>
    /// Each loop here runs to heroCount rather than heroesData.Length, so the array must keep
    /// exactly this many records.
    /// </summary>
    private const int heroCount = 5;

    public StatisticsHeroDataRecord[] heroesData { get; private set; }

    #region 장비 강화 수
    public double currentHeroesWeaponCount { get; private set; }
    public double totalHeroesWeaponCount { get; private set; }
    public void SetHeroesWeaponLevelUp(HeroScriptData.Identifier identifier, int increaseValue)
    {
        // Identifier 1 maps to slot 0. An identifier outside 1 to 5 throws here, before any
        // counter changes.
        heroesData[(int)identifier - 1].weaponLevel += increaseValue;
        // The int increase widens to double. Raising identifier 2's weapon by 3 adds 3 to
        // heroesData[1].weaponLevel and 3 to both sums.
        currentHeroesWeaponCount += increaseValue;
        totalHeroesWeaponCount += increaseValue;
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)TrophyType.WeaponLevelUpCumulative].value = totalHeroesWeaponCount;
    }
    #endregion

    #region 스킬 강화 수
    public double currentHeroesSkillCount { get; private set; }
    public double totalHeroesSkillCount { get; private set; }
    public void SetHeroesSkillLevelUp(HeroScriptData.Identifier identifier, int increaseValue)
    {
        heroesData[(int)identifier - 1].skillLevel += increaseValue;
        currentHeroesSkillCount += increaseValue;
        totalHeroesSkillCount += increaseValue;
        BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)TrophyType.SkillLevelUpCumulative].value = totalHeroesSkillCount;
    }
    #endregion

    private const int latestVersion = 1;
    private int version;

    public void Initialize()
    {
        version = latestVersion;

        heroesData = new StatisticsHeroDataRecord[heroCount];
        for (int i = 0; i < heroCount; i++)
        {
            heroesData[i] = new StatisticsHeroDataRecord();
            heroesData[i].Initialize();
        }
        currentHeroesWeaponCount = System.Convert.ToDouble(0);
        totalHeroesWeaponCount = System.Convert.ToDouble(0);
        currentHeroesSkillCount = System.Convert.ToDouble(0);
        totalHeroesSkillCount = System.Convert.ToDouble(0);
    }

    public void AwakenInitialize()
    {
        version = latestVersion;
        // Needs heroesData from Initialize or ReadFrom, and leaves the totals untouched.
        for (int i = 0; i < heroCount; i++)
        {
            heroesData[i].AwakenInitialize();
        }
        currentHeroesWeaponCount = System.Convert.ToDouble(0);
        currentHeroesSkillCount = System.Convert.ToDouble(0);
    }

    public void WriteTo(BlMemoryStream destination)
    {
        // 데이터의 버전을 써주고
        destination.Write(version);

        // 데이터들을 순서대로 써준다...
        for (int i = 0; i < heroCount; i++)
        {
            heroesData[i].WriteTo(destination);
        }
        destination.Write(currentHeroesWeaponCount);
        destination.Write(totalHeroesWeaponCount);
        destination.Write(currentHeroesSkillCount);
        destination.Write(totalHeroesSkillCount);
    }

    public void ReadFrom(BlMemoryStream source)
    {
        Initialize();

        // 버전을 읽어옴
        int readedVersion = source.ReadInt();
        if (readedVersion >= 1)
        {
            // Records must be read in the same slot order WriteTo used, before the four sums.
            for (int i = 0; i < heroCount; i++)
            {
                heroesData[i].ReadFrom(source);
            }
            currentHeroesWeaponCount = source.ReadDouble();
            totalHeroesWeaponCount = source.ReadDouble();
            currentHeroesSkillCount = source.ReadDouble();
            totalHeroesSkillCount = source.ReadDouble();
        }

        // 데이터 리드에 끝나면 최신버전으로 뒤바꿔줌
        version = latestVersion;
    }
}
