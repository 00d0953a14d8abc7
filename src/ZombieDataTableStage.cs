/*
 * Holds per-stage zombie wave data keyed by stage identifier and walks the tier and wave
 * progression. Each CSV row gives the stage's zombie count range followed by one five-column group
 * per wave type, which becomes the record's wave info list. The largest identifier seen during
 * loading caps progression in GetNextWave, which moves through ten waves per tier and then on to
 * the next tier.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ZombieDataTableStage : DataTableBase<ZombieDataTableStage>
{
    private Dictionary<int, ZombieDataTableStageRecord> recordDictionary = new Dictionary<int, ZombieDataTableStageRecord>();
    /// <summary>
    /// Stays -1 until a row is added.
    /// </summary>
    private int maxStageIdentifier = -1;

    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            // Retrieve csv element to create record class object, which is identical variable for Stage

            ZombieDataTableStageRecord record = new ZombieDataTableStageRecord(
                        data.Read().ToInt32(), // stageIdentifier
                        data.Read().ToInt32(), // minimumZombieCount
                        data.Read().ToInt32()); // maximumZombieCount

            int waveIndex = 0;
            // WaveType.Max is 3, so each row carries 3 + 3 × 5 = 18 columns, with the groups in
            // Normal, Boss, MiddleBoss order.
            int maxWaveCount = (int)ZombieDataTableStageRecordWaveInfo.WaveType.Max;
            for (int i = waveIndex; i < maxWaveCount; i++)
            {
                // waveInfo
                ZombieDataTableStageRecordWaveInfo waveInfo = new ZombieDataTableStageRecordWaveInfo(
                        (ZombieDataTableStageRecordWaveInfo.WaveType)i,
                        data.Read(),
                        data.Read().ToFloat(),
                        data.Read().ToInt32(),
                        data.Read().ToFloat(),
                        data.Read().ToInt32());

                record.AddWaveInfo(waveInfo);
            }

            Add(record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_NewZombie/ZombieWaves.csv";
    }

    // ------------------------------ Public Interface ------------------------------
    public int Count()
    {
        return this.recordDictionary.Count;
    }

    public ZombieDataTableStageRecord Get(int stageIdentifier)
    {
        // The dictionary indexer throws KeyNotFoundException for an unknown stage.
        var record = this.recordDictionary[stageIdentifier];
        return record;
    }

    public ZombieDataTableStageRecord GetRandom()
    {
        // Draws 1 to Count, e.g. 20 stages give 1 to 20; this finds a stage only when identifiers
        // run without gaps from 1.
        var randomIndex = UnityEngine.Random.Range(0, this.Count()) + 1;
        var stageRecord = this.Get(randomIndex);
        return stageRecord;
    }

    private void Add(ZombieDataTableStageRecord record)
    {
        // A repeated stage identifier makes Dictionary.Add throw ArgumentException before the
        // maximum is updated.
        this.recordDictionary.Add(record.stageIdentifier, record);
        if (this.maxStageIdentifier < record.stageIdentifier)
        {
            maxStageIdentifier = record.stageIdentifier;
        }
    }

    public int MaxStageIdentifier()
    {
        return maxStageIdentifier;
    }

    public int WaveCount(int stageIdentifier)
    {
        // The stage argument is ignored; every tier has ten waves.
        return 10; // always fixed
    }

    public int MaxWaveIdentifier(int stageIdentifier)
    {
        return 10; // always fixed
    }

    public ZombieDataTableWaveTierInfo GetTierInfo(int currentTierIdentifier)
    {
        ZombieDataTableWaveTierInfo waveTierInfo = new ZombieDataTableWaveTierInfo();
        waveTierInfo.maxWaveIdentifier = this.WaveCount(currentTierIdentifier);
        waveTierInfo.tierIdentifier = currentTierIdentifier;
        waveTierInfo.currentWaveIdentifier = 0; // should be set 0 to get normal wave record

        return waveTierInfo;
    }

    public ZombieDataTableWaveTierInfo GetNextWave(int currentTierIdentifier, int currentWaveIdentifier)
    {
        // Example with 50 stages: tier 2 wave 4 gives wave 5; tier 2 wave 10 gives tier 3 wave 1;
        // tier 50 wave 10 gives tier 3000 wave 1, and from tier 3000 wave 10 the step lands on
        // tier 3000 wave 1 again, since 3001 also exceeds the maximum.
        if (currentWaveIdentifier == this.MaxWaveIdentifier(currentTierIdentifier))
        {
            currentTierIdentifier += 1;
            currentWaveIdentifier = 1;

            var maxStageIdentifier = this.MaxStageIdentifier();
            if (currentTierIdentifier > maxStageIdentifier)
            {
                currentTierIdentifier = 3000;
                currentWaveIdentifier = 1;
            }
        }
        else
        {
            currentWaveIdentifier += 1;
        }


        ZombieDataTableWaveTierInfo waveTierInfo = new ZombieDataTableWaveTierInfo();
        waveTierInfo.maxWaveIdentifier = this.MaxWaveIdentifier(currentTierIdentifier);
        waveTierInfo.tierIdentifier = currentTierIdentifier;
        waveTierInfo.currentWaveIdentifier = currentWaveIdentifier;

        return waveTierInfo;
    }

    public double TotalEnzymeReward(int stageIdentifier, int waveIdentifier)
    {
        // Wave 5 maps to MiddleBoss, 10 to Boss and any other number to Normal; throws when the
        // stage is unknown.
        return this.Get(stageIdentifier).WaveInfo(
                    ZombieDataTableStageRecordWaveInfo.GetWaveType(waveIdentifier)).TotalRewardEnzyme();
    }
}
