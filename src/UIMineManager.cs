using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 금광: 골드 공장 레벨에 따라 골드를 캐서 resource.gold 에 바로 쌓는다.
/// 곡괭이질(탭) 한 번이 TapInterval 초마다 generateTotalGoldPerTap 을 캐고, 보유 골드는 maxGoldNum 을 넘지 않는다.
/// 생산량은 레벨 1 에서 초당 BaseGoldPerSecond, 레벨마다 GoldGrowthPerLevel 배; 최대치는 기본 생산량으로 MaxStorageSeconds 초치.
/// 골드 채굴 아이템 (Item_IncreaseGoldMining) 은 생산량만 올린다.
/// </summary>
public class UIMineManager
{
    #region Members
    private const double BaseGoldPerSecond = 1.0;
    private const double GoldGrowthPerLevel = 1.15;
    private const double MaxStorageSeconds = 2.0 * 60.0 * 60.0;
    private const float TapInterval = 5.0f;

    private double m_baseGoldPerSecond = BaseGoldPerSecond;
    private float m_tapTimer = 0.0f;

    public ObscuredDouble maxGoldNum = BaseGoldPerSecond * MaxStorageSeconds;
    #endregion

    #region Properties
    // 아이템 효과는 걸리고 풀리는 즉시 반영되도록 매번 읽는다.
    public double generateTotalGoldPerSecond
    {
        get { return m_baseGoldPerSecond * (1.0 + BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_IncreaseGoldMining)); }
    }

    public double generateTotalGoldPerTap
    {
        get { return generateTotalGoldPerSecond * TapInterval; }
    }
    #endregion

    #region Public Interface
    /// <summary>
    /// 저장된 골드 공장 레벨로 생산량과 최대치를 다시 계산한다. 레벨업, 각성, 데이터 리셋 뒤에 부른다.
    /// </summary>
    public void Initialize()
    {
        int level = Mathf.Max(1, BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel);
        m_baseGoldPerSecond = BaseGoldPerSecond * System.Math.Pow(GoldGrowthPerLevel, level - 1);
        maxGoldNum = m_baseGoldPerSecond * MaxStorageSeconds;
    }

    // 매 프레임 (UIMineFactoryManager.Update)
    public void OnUpdate()
    {
        m_tapTimer += Time.deltaTime;
        while (m_tapTimer >= TapInterval)
        {
            m_tapTimer -= TapInterval;
            AddGold(generateTotalGoldPerTap);
        }
    }

    // 꺼져 있던 시간(초) 만큼 캔 골드를 최대치까지 더한다.
    public void CaculateGenerateGoldAboutOfflineTime(double deltaTime)
    {
        if (deltaTime <= 0.0)
        {
            return;
        }
        AddGold(generateTotalGoldPerSecond * deltaTime);
    }
    #endregion

    #region Functions
    private void AddGold(double amount)
    {
        GameSaveDataResource resource = BlSingleton<GameSaveDataManager>.Instance.resource;
        double room = maxGoldNum - (double)resource.gold;
        if (amount > room)
        {
            amount = room;
        }
        if (amount <= 0.0)
        {
            return;
        }

        resource.gold += amount;
        BlSingleton<StatisticsDataManager>.Instance.factoryStatistics.SetGainedGold(amount);
    }
    #endregion
}
