/// <summary>
/// Crystal price to reset skill cooldowns once the heroes' summed remaining cooldown reaches a number of minutes.
/// </summary>
public class GNBDataTableItemSkillCoolTimePackRecord
{
    public int sumOfHeroesSkillCoolTime { get; private set; }  // minutes
    public int requiredCrystal { get; private set; }

    public GNBDataTableItemSkillCoolTimePackRecord(int _sumOfHeroesSkillCoolTime, int _requiredCrystal)
    {
        this.sumOfHeroesSkillCoolTime = _sumOfHeroesSkillCoolTime;
        this.requiredCrystal = _requiredCrystal;
    }
}
