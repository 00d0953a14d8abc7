/*
 * Holds one stage's zombie count range and up to three wave infos, one per wave type, and derives
 * rewards and graphic identifiers from them. Wave infos are found by type with a linear scan, so
 * their order in the list does not affect lookups.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieDataTableStageRecord
{
    // Public unique properties retrieved by csv elements from when Preload Start
    public int stageIdentifier { get; private set; }
    public int minimumZombieCount { get; private set; }
    public int maximumZombieCount { get; private set; }
    public List<ZombieDataTableStageRecordWaveInfo> waveInfoList { get; private set; }

    // Public constructor of record class, which should be accessed from DataTable class only

    public ZombieDataTableStageRecord(int _stageIdentifier,
                                        int _minimumZombieCount,
                                        int _maximumZombieCount)
    {
        this.waveInfoList = new List<ZombieDataTableStageRecordWaveInfo>();
        this.stageIdentifier = _stageIdentifier;
        this.minimumZombieCount = _minimumZombieCount;
        this.maximumZombieCount = _maximumZombieCount;
    }

    // specific interface
    public void AddWaveInfo(ZombieDataTableStageRecordWaveInfo waveInfo)
    {
        // Caps the list at WaveType.Max (3) entries; extra calls log an error and are dropped.
        if (this.waveInfoList.Count >= (int)(ZombieDataTableStageRecordWaveInfo.WaveType.Max))
        {
            Debug.LogError("ZombieDataTableStageRecord.AddWaveInfo( ZombieDataTableStageRecordWaveInfo waveInfo ), overflow! ");
            return;
        }

        this.waveInfoList.Add(waveInfo);
    }

    public ZombieDataTableStageRecordWaveInfo WaveInfo(ZombieDataTableStageRecordWaveInfo.WaveType waveType)
    {
        var waveInfoListCount = this.waveInfoList.Count;
        for (int i = 0; i < waveInfoListCount; i++)
        {
            if (this.waveInfoList[i].waveType == waveType)
            {
                return this.waveInfoList[i];
            }
        }

        // Null when no wave of that type was added.
        return null;
    }

    public List<int> AllZombieGraphicIdentifiers()
    {
        List<int> allIdentifiers = new List<int>();
        var waveInfoListCount = this.waveInfoList.Count;
        for (int i = 0; i < waveInfoListCount; i++)
        {
            // Merges each wave's identifier list into one list through AddIfDoesNotContain.
            allIdentifiers.AddIfDoesNotContain(this.waveInfoList[i].zombieIdentifierList);
        }

        return allIdentifiers;
    }

    public void Log()
    {
    }

    public double MinimumZombieReward(ZombieDataTableStageRecordWaveInfo.WaveType waveType)
    {
        // Divides the Normal wave's total reward by the average zombie count, e.g. 2000 with 4 and
        // 5 zombies: (4 + 5) / 2f = 4.5, so about 444.4 per zombie; the float divisor keeps the
        // average from being truncated to 4.
        return this.WaveInfo(ZombieDataTableStageRecordWaveInfo.WaveType.Normal).TotalRewardEnzyme()
            / ((this.minimumZombieCount + this.maximumZombieCount) / 2f);
    }

    public double TotalEnzymeReward(int waveIdentifier)
    {
        return this.WaveInfo(ZombieDataTableStageRecordWaveInfo.GetWaveType(waveIdentifier)).TotalRewardEnzyme();
    }
}
