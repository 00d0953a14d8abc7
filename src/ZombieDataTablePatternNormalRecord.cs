using UnityEngine;

/// <summary>
/// One normal spawn pattern: an identifier and a spawn interval range.
/// </summary>
public class ZombieDataTablePatternNormalRecord
{
    // Public unique properties retrieved by csv elements from when Preload Start
    public int patternIdentifier { get; private set; }
    public float generationTimeIntervalMin { get; private set; }
    public float generationTimeIntervalMax { get; private set; }

    // Public constructor of record class, which should be accessed from DataTable class only

    public ZombieDataTablePatternNormalRecord(int _identifier,
                                            float _generationIntervalMin,
                                            float _generationIntervalMax)
    {
        patternIdentifier = _identifier;
        generationTimeIntervalMin = _generationIntervalMin;
        generationTimeIntervalMax = _generationIntervalMax;
    }

    // specific public functions
    public void Log()
    {
    }
}
