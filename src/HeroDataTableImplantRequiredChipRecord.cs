// 임플란트 하나를 여는 데 드는 바이오칩 수.
public class HeroDataTableImplantRequiredChipRecord
{
    public int requiredChipAmount { get; private set; }

    public HeroDataTableImplantRequiredChipRecord(int _requiredChipAmount)
    {
        requiredChipAmount = _requiredChipAmount;
    }
}
