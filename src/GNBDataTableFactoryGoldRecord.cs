// 금광 한 레벨: 필요한 효소 (값 + 지수).
public class GNBDataTableFactoryGoldRecord
{
    /// <summary>
    /// GNBDataTableFactoryGold.GetUpgradeRequrieCurrency passes this with the exponent to
    /// CurrencyHelper.GetExponentialCurrencyToTotal and sums the results.
    /// </summary>
    public double requiredEnzymeAmount { get; private set; }
    public int requiredEnzymeAmountExponent { get; private set; }

    public GNBDataTableFactoryGoldRecord(double _requiredEnzymeAmount, int _requiredEnzymeAmountExponent)
    {
        requiredEnzymeAmount = _requiredEnzymeAmount;
        requiredEnzymeAmountExponent = _requiredEnzymeAmountExponent;
    }
}
