/// <summary>
/// Enzyme pack amount for a tier, as a value and a power of ten (value × 10^exponent).
/// </summary>
public class GNBDataTableItemEnzymePackRecord
{
    public int tier { get; private set; }
    public double value { get; private set; }
    public int exponent { get; private set; }

    public GNBDataTableItemEnzymePackRecord(int _tier, double _value, int _exponent)
    {
        this.tier = _tier;
        this.value = _value;
        this.exponent = _exponent;
    }
}
