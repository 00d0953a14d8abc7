// 연구소 한 레벨: 필요한 골드와 효과 값 (둘 다 값 + 지수).
public class GNBDataTableLabRecord
{
    public double requiredGoldAmount { get; private set; }
    public int requiredGoldAmountExponent { get; private set; }
    public double value { get; private set; }
    public int valueExponent { get; private set; }

    public GNBDataTableLabRecord(double _requiredGoldAmount, int _requiredGoldAmountExponent,
                                 double _value, int _valueExponent)
    {
        requiredGoldAmount = _requiredGoldAmount;
        requiredGoldAmountExponent = _requiredGoldAmountExponent;
        value = _value;
        valueExponent = _valueExponent;
    }

    // 값과 지수를 합친 최종 효과 값 (퍼센트). 예: 2.5, 3 → 2500.
    public double ValueFinal()
    {
        return CurrencyHelper.GetExponentialCurrencyToTotal(value, valueExponent);
    }
}
