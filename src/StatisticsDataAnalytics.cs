/*
 * Keeps running totals of what the player spent and what items returned. These are held in three
 * arrays of spend records and two plain doubles, which the statistics block saves and loads.
 * Initialize sizes the arrays and zeroes everything. ReadFrom runs Initialize before filling those
 * same arrays from the stream, so its loops depend on the array lengths. WriteTo and ReadFrom walk
 * the fields in one fixed order, and AwakenInitialize passes the awaken to each record without
 * touching the two item totals.
 */
using UnityEngine;

/// <summary>
/// What was spent where (enzyme per hero for weapons and skills, gold per lab research) and what
/// items brought in. All of it survives awaken.
/// </summary>
public class StatisticsDataAnalytics : StatisticsDataInterface
{
    /// <summary>
    /// Fixes the length of the weapon and skill arrays, so valid hero identifiers are 1 to 5; any
    /// other value indexes outside the array and throws.
    /// </summary>
    private const int heroCount = 5;

    #region 영웅별 무기, 스킬 강화에 쓴 효소
    public StatisticsSpendDataRecord[] weaponSpendData { get; private set; }
    public StatisticsSpendDataRecord[] skillSpendData { get; private set; }
    public void SetUsedWeaponEnzyme(HeroScriptData.Identifier identifier, double increaseValue)
    {
        // Identifiers start at 1, so identifier 1 lands in slot 0 and identifier 5 in slot 4.
        weaponSpendData[(int)identifier - 1].enzyme += increaseValue;
    }
    public void SetUsedSkillEnzyme(HeroScriptData.Identifier identifier, double increaseValue)
    {
        skillSpendData[(int)identifier - 1].enzyme += increaseValue;
    }
    #endregion

    #region 연구소 연구별로 쓴 골드
    public StatisticsSpendDataRecord[] labSpendData { get; private set; }
    public void SetUsedLabGold(GNBDataTableLab.Type type, double increaseValue)
    {
        // Lab types index directly from 0, unlike heroes, which fits an array sized by
        // GNBDataTableLab.Type.Count.
        labSpendData[(int)type].gold += increaseValue;
    }
    #endregion

    #region 아이템으로 얻은 효소, 골드
    public double totalAcquiredItemEnzyme { get; private set; }
    public void SetAcquiredItemEnzyme(double increaseValue)
    {
        totalAcquiredItemEnzyme += increaseValue;
    }
    public double totalAcquiredItemGold { get; private set; }
    public void SetAcquiredItemGold(double increaseValue)
    {
        totalAcquiredItemGold += increaseValue;
    }
    #endregion

    private const int latestVersion = 1;
    private int version;

    public void Initialize()
    {
        version = latestVersion;

        weaponSpendData = NewRecords(heroCount);
        skillSpendData = NewRecords(heroCount);
        labSpendData = NewRecords((int)GNBDataTableLab.Type.Count);
        totalAcquiredItemEnzyme = System.Convert.ToDouble(0);
        totalAcquiredItemGold = System.Convert.ToDouble(0);
    }

    public void AwakenInitialize()
    {
        // Needs the arrays built by Initialize or ReadFrom first, because before that they are
        // null.
        version = latestVersion;
        // 각 기록의 AwakenInitialize 는 값을 그대로 둔다.
        AwakenInitialize(weaponSpendData);
        AwakenInitialize(skillSpendData);
        AwakenInitialize(labSpendData);
    }

    public void WriteTo(BlMemoryStream destination)
    {
        // 데이터의 버전을 써주고
        destination.Write(version);

        // 데이터들을 순서대로 써준다...
        Write(destination, weaponSpendData);
        Write(destination, skillSpendData);
        Write(destination, labSpendData);
        destination.Write(totalAcquiredItemEnzyme);
        destination.Write(totalAcquiredItemGold);
    }

    public void ReadFrom(BlMemoryStream source)
    {
        // Resets and resizes all arrays first. A stream older than version 1 then leaves zeros,
        // and the Read loops below know how many records to take.
        Initialize();

        // 버전을 읽어옴
        int readedVersion = source.ReadInt();
        if (readedVersion >= 1)
        {
            Read(source, weaponSpendData);
            Read(source, skillSpendData);
            Read(source, labSpendData);
            totalAcquiredItemEnzyme = source.ReadDouble();
            totalAcquiredItemGold = source.ReadDouble();
        }

        // 데이터 리드에 끝나면 최신버전으로 뒤바꿔줌
        version = latestVersion;
    }

    private static StatisticsSpendDataRecord[] NewRecords(int count)
    {
        StatisticsSpendDataRecord[] records = new StatisticsSpendDataRecord[count];
        for (int i = 0; i < count; i++)
        {
            records[i] = new StatisticsSpendDataRecord();
            records[i].Initialize();
        }
        return records;
    }

    private static void AwakenInitialize(StatisticsSpendDataRecord[] records)
    {
        for (int i = 0; i < records.Length; i++)
        {
            records[i].AwakenInitialize();
        }
    }

    private static void Write(BlMemoryStream destination, StatisticsSpendDataRecord[] records)
    {
        for (int i = 0; i < records.Length; i++)
        {
            records[i].WriteTo(destination);
        }
    }

    private static void Read(BlMemoryStream source, StatisticsSpendDataRecord[] records)
    {
        for (int i = 0; i < records.Length; i++)
        {
            records[i].ReadFrom(source);
        }
    }
}
