using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reset-skills prices by the heroes' summed remaining cooldown in whole minutes, in ascending order.
/// </summary>
public class GNBDataTableItemSkillCoolTimePack : DataTableBase<GNBDataTableItemSkillCoolTimePack>
{
    #region Members
    private List<GNBDataTableItemSkillCoolTimePackRecord> recordList = new List<GNBDataTableItemSkillCoolTimePackRecord>();
    #endregion

    #region Data Parsing
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            GNBDataTableItemSkillCoolTimePackRecord record = new GNBDataTableItemSkillCoolTimePackRecord(
                    data.Read().ToInt32(),      // sumOfHeroesSkillCoolTime (minutes)
                    data.Read().ToInt32());     // requiredCrystal
            Add(record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_GNB/ItemSkillCoolTimePack.csv";
    }
    #endregion

    #region Public Interface
    // The row with the largest minutes not above the sum, e.g. rows 0, 5, 10 and a sum of 7 give row 5.
    // A sum below the first row takes the first row; an empty table throws.
    public GNBDataTableItemSkillCoolTimePackRecord GetWithSumOfHeroesSkillCoolTime(int sumOfHeroesSkillCoolTime)
    {
        GNBDataTableItemSkillCoolTimePackRecord found = recordList[0];
        int count = recordList.Count;
        for (int i = 1; i < count && recordList[i].sumOfHeroesSkillCoolTime <= sumOfHeroesSkillCoolTime; i++)
        {
            found = recordList[i];
        }
        return found;
    }
    #endregion

    #region Functions
    private void Add(GNBDataTableItemSkillCoolTimePackRecord record)
    {
        int index = recordList.FindIndex(item => item.sumOfHeroesSkillCoolTime > record.sumOfHeroesSkillCoolTime);
        recordList.Insert(index < 0 ? recordList.Count : index, record);
    }
    #endregion
}
