using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gold pack amount by stage tier. Rows are kept in tier order; a tier between rows (or past the
/// last, such as tier 3000) takes the row of the nearest lower tier.
/// </summary>
public class GNBDataTableItemGoldPack : DataTableBase<GNBDataTableItemGoldPack>
{
    #region Members
    private List<GNBDataTableItemGoldPackRecord> recordList = new List<GNBDataTableItemGoldPackRecord>();
    #endregion

    #region Data Parsing
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            GNBDataTableItemGoldPackRecord record = new GNBDataTableItemGoldPackRecord(
                    data.Read().ToInt32(),      // tier
                    data.Read().ToDouble(),     // value
                    data.Read().ToInt32());     // exponent
            Add(record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_GNB/ItemGoldPack.csv";
    }
    #endregion

    #region Public Interface
    // A tier below the first row takes the first row; an empty table throws.
    public GNBDataTableItemGoldPackRecord Get(int tier)
    {
        GNBDataTableItemGoldPackRecord found = recordList[0];
        int count = recordList.Count;
        for (int i = 1; i < count && recordList[i].tier <= tier; i++)
        {
            found = recordList[i];
        }
        return found;
    }
    #endregion

    #region Functions
    private void Add(GNBDataTableItemGoldPackRecord record)
    {
        int index = recordList.FindIndex(item => item.tier > record.tier);
        recordList.Insert(index < 0 ? recordList.Count : index, record);
    }
    #endregion
}
