/*
 * Holds one boss pattern: which minions spawn and how many, their scale, hit point ratios for boss
 * and minions, and the range of the spawn interval. Constructor argument names differ from the
 * property names; _generationIntervalMin and _generationIntervalMax fill the
 * generationTimeInterval properties.
 */
using UnityEngine;

public class ZombieDataTablePatternBossRecord
{
    public enum MinionType { None, Big, Small }

    // Public unique properties retrieved by csv elements from when Preload Start
    public int patternIdentifier { get; private set; }
    public MinionType minionType { get; private set; }
    public int minionCount { get; private set; }
    public float minionScale { get; private set; }
    public float bossHpRatio { get; private set; }
    public float minionHpRatio { get; private set; }
    public float generationTimeIntervalMin { get; private set; }
    public float generationTimeIntervalMax { get; private set; }
    // Public constructor of record class, which should be accessed from DataTable class only

    public ZombieDataTablePatternBossRecord(int _identifier,
                                            int _minionType,
                                            int _minionCount,
                                            float _minionScale,
                                            float _bossHpRatio,
                                            float _minionHpRatio,
                                            float _generationIntervalMin,
                                            float _generationIntervalMax)
    {
        // The CSV identifier column becomes patternIdentifier, the key that the boss pattern
        // table's Get compares.
        patternIdentifier = _identifier;
        // The integer maps directly: 0 None, 1 Big, 2 Small; other values are cast without a
        // check.
        minionType = (MinionType)_minionType;
        minionCount = _minionCount;
        minionScale= _minionScale;
        bossHpRatio = _bossHpRatio;
        minionHpRatio = _minionHpRatio;
        generationTimeIntervalMin = _generationIntervalMin;
        generationTimeIntervalMax = _generationIntervalMax;
    }

    // specific public functions
    public void Log()
    {
    }
}
