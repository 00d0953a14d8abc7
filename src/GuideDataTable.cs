/*
 * Maps guide names to text for the saved language, loaded from one CSV sheet whose path includes
 * that language setting. Reload empties the list, clears Initialized and waits for the base Init
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GuideDataTable : DataTableBase<GuideDataTable>
{
    private List<GuideDataTableRecord> recordList = new List<GuideDataTableRecord>();

    private void Awake()
    {
    }

    // ------------------------------ Reload ------------------------------
    public IEnumerator Reload()
    {
        // Cleared before Init runs so none of the earlier rows remain alongside the newly parsed
        // ones.
        recordList.Clear();

        Initialized = false;
        yield return StartCoroutine(Init());
    }
    // ------------------------------ CSV Data Parser ------------------------------
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row > 0)
        {
            // Columns are name then text, read in argument order; header row 0 is skipped.
            GuideDataTableRecord record = new GuideDataTableRecord(
                    data.Read(), data.Read());
            Add(record);
        }
    }

    protected override string DataFileName()
    {
        string dataTableIndex = @"ScriptData/TapZombie_Guide/Guide";
        // The language setting is part of the file name, so each language needs its own guide CSV.
        dataTableIndex = dataTableIndex.Append(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.language);
        dataTableIndex = dataTableIndex.Append(".csv");

        return dataTableIndex;
    }

    protected override int SheetCount()
    {
        return 1; //primitive for single sheet - application
    }

    // ------------------------------ Public Interface ------------------------------
    private void Add(GuideDataTableRecord record)
    {
        recordList.Add(record);
    }

    public string Get(string name)
    {
        IEnumerable<GuideDataTableRecord> findTables = recordList.Where(record => record.name == name);
        // First throws InvalidOperationException if no row has the name; a duplicate name resolves
        // to the earliest row.
        return findTables.First().text;
    }
}
