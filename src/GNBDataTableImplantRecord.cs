// 임플란트 한 레벨: 이 레벨로 올리는 데 드는 바이오칩과 효과 값.
// value 는 비율(0.05 = 5%)이고, Wave_DecreaseNormalWaveInTier 만 건너뛰는 웨이브 수다.
public class GNBDataTableImplantRecord
{
    public int requiredBioChips { get; private set; }
    public double value { get; private set; }

    public GNBDataTableImplantRecord(int _requiredBioChips, double _value)
    {
        requiredBioChips = _requiredBioChips;
        value = _value;
    }
}
