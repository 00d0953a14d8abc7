/*
 * Reads patch rows, each a patch number and a comma-separated list of changed asset bundle names,
 * into an ordered list. The CSV path embeds PatchInfo.EmbededPatchTableNumber, and AssetBundleName
 * reports that same path.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PatchTableDataTable : DataTableBase<PatchTableDataTable>
{
    private List<PatchTableDataTableRecord> recordList = new List<PatchTableDataTableRecord>();

    public PatchTableDataTable () : base()
    {

    }
    protected override bool IsAlwaysDownloadedData()
    {
        return true;
    }

    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data, int sheetCount)
    {
        if (data.row > 0)
        {
            // Any exception in a row, including a non-numeric patch number rejected by
            // Convert.ToInt32, drops only that row and logs an error.
            try
            {
                int patchNumber = System.Convert.ToInt32(data.Read());
                List<string> changedBundles = new List<string>(data.Read().Split(',')); 
                for (int i=0; i< changedBundles.Count; i++)
                {
                    // Quotes are removed per name after splitting: the field text "\"a,b\"" splits
                    // into "\"a" and "b\"", which become a and b.
                    var removeQuatation = changedBundles[i].Replace("\"", string.Empty);
                    changedBundles[i] = removeQuatation;
                }

                PatchTableDataTableRecord record = new PatchTableDataTableRecord(patchNumber, changedBundles);
                Add(record);
            }
            catch (Exception)
            {
                Debug.LogError("VCT table had invalid version entry that could not convert to integer");
            }
        }
    }

    protected override string DataFileName()
    {
        // Plain concatenation, e.g. an embedded number of 3 gives
        // ScriptData/TapZombie_VCT/PatchTable3.csv.
        var dataTableIndex ="ScriptData/TapZombie_VCT/PatchTable"+ PatchInfo.EmbededPatchTableNumber+".csv";
        return dataTableIndex;
    }

    protected override int SheetCount()
    {
        return 1;
    }

    private void Add(PatchTableDataTableRecord record)
    {
        recordList.Add(record);
    }

    public List<PatchTableDataTableRecord> GetRecordList()
    {
        // Returns the table's own list, so changes made by the caller alter the loaded data.
        return recordList;
    }

    public string AssetBundleName
    {
        get { return DataFileName(); }
    }
}
