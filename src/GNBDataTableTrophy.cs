using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trophy goals and crystal rewards by trophy (TrophyType) and level (levels start at 1). The trophy
/// value indexes the trophy save arrays.
/// </summary>
public class GNBDataTableTrophy : DataTableBase<GNBDataTableTrophy>
{
    #region Members
    private Dictionary<TrophyType, Dictionary<int, GNBDataTableTrophyRecord>> recordDictionary = new Dictionary<TrophyType, Dictionary<int, GNBDataTableTrophyRecord>>();
    #endregion

    #region Data Parsing
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            GNBDataTableTrophyRecord record = new GNBDataTableTrophyRecord(
                    (TrophyType)System.Enum.Parse(typeof(TrophyType), data.Read()),  // category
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
    public GNBDataTableTrophyRecord Get(TrophyType category, int level)
    {
        int maxLevel = GetMaxUpgradeLevel(category);
        if (level > maxLevel)
        {
            level = maxLevel;
        }
        return recordDictionary[category][level];
    }

    public int GetMaxUpgradeLevel(TrophyType category)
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
