// 영웅 스킬 한 레벨. value 의 뜻은 스킬마다 다르다 (Jason: 지속 시간 배수, Amy/Kurt/Ed: 퍼센트, Larry: 추가 효소 배수).
public class HeroDataTableSkillRecord
{
    public int level { get; private set; }
    public int requiredHeroLevel { get; private set; }
    public float value { get; private set; }
    public double requiredEnzymeAmount { get; private set; }
    public int requiredEnzymeExponent { get; private set; }

    public HeroDataTableSkillRecord(int _level, int _requiredHeroLevel, float _value,
                                    double _requiredEnzymeAmount, int _requiredEnzymeExponent)
    {
        level = _level;
        requiredHeroLevel = _requiredHeroLevel;
        value = _value;
        requiredEnzymeAmount = _requiredEnzymeAmount;
        requiredEnzymeExponent = _requiredEnzymeExponent;
    }
}
