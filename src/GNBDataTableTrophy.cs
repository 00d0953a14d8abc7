using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trophy goals and crystal rewards by category and level (levels start at 1). The category value
/// is the trophy id that indexes the trophy save arrays; the order is TrophyType's.
/// </summary>
public class GNBDataTableTrophy : DataTableBase<GNBDataTableTrophy>
{
    public enum Category
    {
        ZombieKillCumulative,
        BossKillCumulative,
        MaxReachedTier,
        EnzymeAcquireCumulative,
        TappingCumulative,
        CriticalCumulative,
        PenetrationCumulative,
        WeaponLevelUpCumulative,
        SkillLevelUpCumulative,
        GoldGainCumulative,
        LabLevelUpCumulative,
        NPCClickCumulative,
        AwakenCountCumulative,
        BiochipOwnCumulative,
        ImplantLevelUpCumulative,
    }

    #region Members
    private Dictionary<Category, Dictionary<int, GNBDataTableTrophyRecord>> recordDictionary = new Dictionary<Category, Dictionary<int, GNBDataTableTrophyRecord>>();
    #endregion

    #region Data Parsing
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            GNBDataTableTrophyRecord record = new GNBDataTableTrophyRecord(
                    (Category)System.Enum.Parse(typeof(Category), data.Read()),  // category
                    data.Read().ToInt32(),                                      // level
                    data.Read().ToDouble(),                                     // value
                    data.Read().ToInt32(),                                      // exponent
                    data.Read().ToInt32());                                     // rewardFactor
            Add(record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_GNB/Trophy.csv";
    }
    #endregion

    #region Public Interface
    // A level past the last one gives the last level's row (the trophy stays on its final goal once
    // every level is rewarded); an unknown level below it throws KeyNotFoundException.
    public GNBDataTableTrophyRecord Get(Category category, int level)
    {
        int maxLevel = GetMaxUpgradeLevel(category);
        if (level > maxLevel)
        {
            level = maxLevel;
        }
        return recordDictionary[category][level];
    }

    public int GetMaxUpgradeLevel(Category category)
    {
        int maxLevel = 0;
        foreach (int level in recordDictionary[category].Keys)
        {
            if (maxLevel < level)
            {
                maxLevel = level;
            }
        }
        return maxLevel;
    }
    #endregion

    #region Functions
    private void Add(GNBDataTableTrophyRecord record)
    {
        if (recordDictionary.ContainsKey(record.category) == false)
        {
            recordDictionary.Add(record.category, new Dictionary<int, GNBDataTableTrophyRecord>());
        }
        recordDictionary[record.category].Add(record.level, record);
    }
    #endregion
}
