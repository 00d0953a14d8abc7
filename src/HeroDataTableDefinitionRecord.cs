// 영웅 한 명의 기본 능력치. 시간은 초, critical/penetration 은 퍼센트.
public class HeroDataTableDefinitionRecord
{
    /// <summary>
    /// Two separate attack intervals, one for tapping and one for auto fire.
    /// </summary>
    public float attackIntervalTapping { get; private set; }
    public float attackIntervalAutoFire { get; private set; }
    public int bulletAmount { get; private set; }
    public float reloadingTime { get; private set; }
    public float delayTimeForFirstTappingAttack { get; private set; }
    /// <summary>
    /// Holds a percentage, per the class comment, and is paired with CriticalMultiplier.
    /// </summary>
    public float critical { get; private set; }
    public float CriticalMultiplier { get; private set; }
    public float penetration { get; private set; }
    /// <summary>
    /// The minimum and maximum counts of targets hit when penetration applies, as read from the
    /// CSV.
    /// </summary>
    public int PenetrationTargetCountMin { get; private set; }
    public int PenetrationTargetCountMax { get; private set; }
    public float SplashDistance { get; private set; }
    public int SplashMaxCount { get; private set; }

    /// <summary>
    /// The parameter order must match the order in which HeroDataTableDefinition reads the CSV
    /// columns. Many parameters share the float type, so swapping two of them still compiles and
    /// loads the wrong stat.
    /// </summary>
    public HeroDataTableDefinitionRecord(float _attackIntervalTapping, float _attackIntervalAutoFire, int _bulletAmount,
                                         float _reloadingTime, float _delayTimeForFirstTappingAttack,
                                         float _critical, float _criticalMultiplier, float _penetration,
                                         int _penetrationTargetCountMin, int _penetrationTargetCountMax,
                                         float _splashDistance, int _splashMaxCount)
    {
        attackIntervalTapping = _attackIntervalTapping;
        attackIntervalAutoFire = _attackIntervalAutoFire;
        bulletAmount = _bulletAmount;
        reloadingTime = _reloadingTime;
        delayTimeForFirstTappingAttack = _delayTimeForFirstTappingAttack;
        critical = _critical;
        // The lowercase parameter fills the property named with a capital C.
        CriticalMultiplier = _criticalMultiplier;
        penetration = _penetration;
        PenetrationTargetCountMin = _penetrationTargetCountMin;
        PenetrationTargetCountMax = _penetrationTargetCountMax;
        SplashDistance = _splashDistance;
        SplashMaxCount = _splashMaxCount;
    }
}
