/*
 * Loads boss spawn patterns of eight columns into a list and serves them by pattern identifier or
 * at random. The random path draws an identifier from 1 to the row count, so it relies on
 * identifiers numbered consecutively from 1, and Get returns null for an identifier that no row
 * has.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieDataTablePatternBoss : DataTableBase<ZombieDataTablePatternBoss>
{
    private List<ZombieDataTablePatternBossRecord> recordList = new List<ZombieDataTablePatternBossRecord>();

    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        // Header row 0 is skipped; the eight Read calls take columns left to right, matching the
        // constructor's parameter order.
        if (data.row >= 1)
        {
            // Retrieve csv element to create record class object, which is identical variable for Stage

            ZombieDataTablePatternBossRecord record = new ZombieDataTablePatternBossRecord(
                data.Read().ToInt32(), // identifier
                data.Read().ToInt32(), // minionType
                data.Read().ToInt32(), // minionCount
                data.Read().ToFloat(), // minionScale

                data.Read().ToFloat(), // bossHpRatio
                data.Read().ToFloat(), // minionHpRatio
                data.Read().ToFloat(), // generationIntervalMin
                data.Read().ToFloat()); // generationIntervalMax
            Add(record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_NewZombie/BossPattern.csv";
    }

    public int Count()
    {
        return recordList.Count;
    }

    public ZombieDataTablePatternBossRecord Get(int patternIdentifier)
    {
        var recordListCount = recordList.Count;
        for (int i = 0; i < recordListCount; i++)
        {
            if (this.recordList[i].patternIdentifier == patternIdentifier)
            {
                return this.recordList[i];
            }
        }

        // Null when no row matches, e.g. when the CSV has a gap in its identifiers.
        return null;
    }

    public ZombieDataTablePatternBossRecord GetRandomRecord()
    {
        var randomIdentifier = GetRandomIdentifier();
        var record = Get(randomIdentifier);
        return record;
    }

    public int GetRandomIdentifier()
    {
        // Unity's integer Random.Range excludes its upper bound: with 4 rows it yields 0 to 3,
        // giving identifiers 1 to 4.
        var randomIdentifier = 1 + UnityEngine.Random.Range(0, Count());
        return randomIdentifier;
    }

    private void Add(ZombieDataTablePatternBossRecord record)
    {
        recordList.Add(record);
    }
}
