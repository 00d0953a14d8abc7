/*
 * Loads normal spawn patterns, each an identifier and a spawn interval range, into a list and
 * serves them by identifier or at random. The random path draws from 1 to the row count and looks
 * the result up, so a draw finds a row only when identifiers run consecutively from 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieDataTablePatternNormal : DataTableBase<ZombieDataTablePatternNormal>
{
    private List<ZombieDataTablePatternNormalRecord> recordList = new List<ZombieDataTablePatternNormalRecord>();

    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        // Header row 0 is skipped; columns are read left to right as identifier, minimum and
        // maximum interval.
        if (data.row >= 1)
        {
            // Retrieve csv element to create record class object, which is identical variable for Stage

            ZombieDataTablePatternNormalRecord record = new ZombieDataTablePatternNormalRecord(
                        data.Read().ToInt32(), // identifier
                        data.Read().ToFloat(), // generationIntervalMin
                        data.Read().ToFloat()); // generationIntervalMax
            Add(record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_NewZombie/NormalPattern.csv";
    }

    public int Count()
    {
        return recordList.Count;
    }

    public ZombieDataTablePatternNormalRecord Get(int patternIdentifier)
    {
        var recordListCount = recordList.Count;
        for (int i = 0; i < recordListCount; i++)
        {
            if (this.recordList[i].patternIdentifier == patternIdentifier)
            {
                return this.recordList[i];
            }
        }

        // Null when no row has the identifier.
        return null;
    }

    public ZombieDataTablePatternNormalRecord GetRandomRecord()
    {
        var randomIdentifier = GetRandomIdentifier();
        var record = Get(randomIdentifier);
        return record;
    }

    public int GetRandomIdentifier()
    {
        // With 5 rows, Random.Range(0, 5) returns 0 to 4, so identifiers 1 to 5.
        var randomIdentifier = 1 + UnityEngine.Random.Range(0, Count());
        return randomIdentifier;
    }

    private void Add(ZombieDataTablePatternNormalRecord record)
    {
        recordList.Add(record);
    }
}
