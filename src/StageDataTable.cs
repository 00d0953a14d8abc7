using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stage entries: stage identifier and background index.
/// Loaded with the other tables at start; no code reads its rows yet, so they are kept as parsed
/// cells (header row skipped).
/// </summary>
public class StageDataTable : DataTableBase<StageDataTable>
{
    #region Members
    private List<string[]> rowList = new List<string[]>();
    #endregion

    #region Data Parsing
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            rowList.Add(data.dataArray);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_Stage/Stage.csv";
    }
    #endregion
}
