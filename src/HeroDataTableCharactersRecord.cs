// 영웅 무기 한 레벨: 공격력과 이 레벨에 드는 효소 (값 + 지수).
public class HeroDataTableCharactersRecord
{
    /// <summary>
    /// Used as the inner dictionary key in HeroDataTableCharacters, so it must be unique for each
    /// hero.
    /// </summary>
    public int level { get; private set; }
    public double attackRelativeDamage { get; private set; }
    public int attackExponent { get; private set; }
    /// <summary>
    /// This level's own enzyme cost: GetUpgradeRequrieCurrency adds this row in when summing from
    /// this level upward.
    /// </summary>
    public double requiredEnzymeAmount { get; private set; }
    public int requiredEnzymeExponent { get; private set; }

    public HeroDataTableCharactersRecord(int _level, double _attackRelativeDamage, int _attackExponent,
                                         double _requiredEnzymeAmount, int _requiredEnzymeExponent)
    {
        level = _level;
        attackRelativeDamage = _attackRelativeDamage;
        attackExponent = _attackExponent;
        requiredEnzymeAmount = _requiredEnzymeAmount;
        requiredEnzymeExponent = _requiredEnzymeExponent;
    }

    // 값과 지수를 합친 기본 공격력. 예: 1.5, 3 → 1500.
    public double AttackDamage()
    {
        return CurrencyHelper.GetExponentialCurrencyToTotal(attackRelativeDamage, attackExponent);
    }
}
