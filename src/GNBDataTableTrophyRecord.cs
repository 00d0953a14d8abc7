/// <summary>
/// One trophy level: the goal as a value and a power of ten, and the crystals it rewards.
/// </summary>
public class GNBDataTableTrophyRecord
{
    public TrophyType category { get; private set; }
    public int level { get; private set; }
    public double value { get; private set; }
    public int exponent { get; private set; }
    public int rewardFactor { get; private set; }   // crystals

    public GNBDataTableTrophyRecord(TrophyType _category, int _level, double _value, int _exponent, int _rewardFactor)
    {
        this.category = _category;
        this.level = _level;
        this.value = _value;
        this.exponent = _exponent;
        this.rewardFactor = _rewardFactor;
    }
}
