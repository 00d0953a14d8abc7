/*
 * Loads zombie graphic rows (identifier, prefab, gender, icon, speed range, knockback) into a list
 * in file order and finds them by identifier with a linear scan. Each new row is checked against
 * the rows already loaded, and a duplicate identifier is logged but still added, so Get keeps
 * returning the earlier row.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieDataTableGraphic : DataTableBase<ZombieDataTableGraphic>
{
    private List<ZombieDataTableGraphicRecord> recordList = new List<ZombieDataTableGraphicRecord>();

    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            ZombieDataTableGraphicRecord record = new ZombieDataTableGraphicRecord(
                    data.Read().ToInt32(), data.Read(), data.Read().ToInt32(),
                    data.Read(), data.Read().ToFloat(), data.Read().ToFloat(),
                    data.Read().ToFloat());
            // Runs before Add, so the new row cannot match itself.
            DebugDuplicatedIdentifier(record.identifier);

            Add(record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_NewZombie/ZombieGraphic.csv";
    }

    public int Count()
    {
        return recordList.Count;
    }

    public ZombieDataTableGraphicRecord this[int recordIndex]
    {
        get
        {
            return this.recordList[recordIndex];
        }
        set
        {
            // Setting inserts at the index instead of replacing, shifting later rows up by one and
            // growing Count.
            this.recordList.Insert(recordIndex, value);
        }
    }

    public ZombieDataTableGraphicRecord Get(int identifier)
    {
        var recordListCount = recordList.Count;
        for (int i = 0; i < recordListCount; i++)
        {
            if (this.recordList[i].identifier == identifier)
            {
                return this.recordList[i];
            }
        }

        // Null when no row has the identifier.
        return null;
    }

    public void Add(ZombieDataTableGraphicRecord record)
    {
        this.recordList.Add(record);
    }

    private void DebugDuplicatedIdentifier(int identifier)
    {
        if (this.Get(identifier) != null)
        {
            Debug.LogError("Obbenor Error!!! , " + DataFileName() + " : duplicated zombie graphic identifier ( " + identifier + " )");
        }
    }
}
