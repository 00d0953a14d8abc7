using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 웨이브 하나의 좀비를 준비하고 (ZombieWaves + 일반/보스 패턴) 생성 간격에 맞춰 ZombieManager 로 내보낸다.
/// 웨이브 체력 = ExpMarkDataTable.GetValue(값, 지수), 웨이브 보상 = 값 × 10^지수를 좀비 수나 체력 비율로 나눈다.
/// 보스 웨이브 (5, 10) 는 BossEngagingPlayTime 안에 깨지 못하면 도망 (Flee) 상태가 된다.
/// </summary>
public class ZombieWaveManagerController : MonoBehaviour
{
	#region Members
	[HideInInspector] public bool stopUpdate;

	// 이번 웨이브가 보스/중간 보스 웨이브인지. 다음 Prepare 까지 유지된다 (클리어 판정에서 읽는다).
	[HideInInspector] public bool bossWave;

	// 스테이지의 좀비 한 마리 최소 보상 (값 + 지수). 드론, 오프라인 보상, 래리 스킬 등이 기준으로 쓴다.
	[HideInInspector] public float minimumRewardEnzymeValue;
	[HideInInspector] public int minimumRewardExponent;

	public ZombieDataTableStageRecordWaveInfo.WaveType waveType { get; private set; }
	public double waveHealthTotal { get; private set; }
	public float bossEngagingTime { get; private set; }
	public float bossRemainingTime { get; private set; }

	private ZombieManager m_zombieManager;
	// 아직 생성되지 않은 (준비 상태) 좀비들, 생성 순서대로
	private List<ZombieAttribute> m_readyList = new List<ZombieAttribute>();
	private float m_generationIntervalMin;
	private float m_generationIntervalMax;
	private float m_generationRemainingTime;
	private bool m_spawnEnabled = true;
	#endregion

	#region Static
	public static double TotalRewardEnzyme(int tierIdentifier, int waveIdentifier)
	{
		return BlSingleton<ZombieDataTableStage>.Instance.TotalEnzymeReward(tierIdentifier, waveIdentifier);
	}
	#endregion

	#region Unity Messages
	private void Update()
	{
		if (stopUpdate) return;

		// 팝업이 열려 있으면 0, 피버 모드에서는 빨라진다.
		float deltaTime = BlMonoBehaviourObjectManager.deltaTime;

		if (m_spawnEnabled && m_readyList.Count > 0)
		{
			m_generationRemainingTime -= deltaTime;
			if (m_generationRemainingTime <= 0f)
			{
				ZombieAttribute attribute = m_readyList[0];
				m_readyList.RemoveAt(0);
				ZombieManager_Get().Generate(attribute);
				m_generationRemainingTime = UnityEngine.Random.Range(m_generationIntervalMin, m_generationIntervalMax);
			}
		}

		if (bossWave && bossEngagingTime > 0f && bossRemainingTime > 0f && !ZombieManager_Get().Cleared())
		{
			bossRemainingTime -= deltaTime;
			if (bossRemainingTime <= 0f)
			{
				bossRemainingTime = 0f;
				BossFlee();
			}
		}
	}
	#endregion

	#region Wave
	public void Prepare(int tierIdentifier, int waveIdentifier)
	{
		ZombieDataTableStageRecord stageRecord = BlSingleton<ZombieDataTableStage>.Instance.Get(tierIdentifier);
		waveType = ZombieDataTableStageRecordWaveInfo.GetWaveType(waveIdentifier);
		bossWave = waveType != ZombieDataTableStageRecordWaveInfo.WaveType.Normal;

		double minimumRewardValue;
		CurrencyHelper.GetTotalCurrencyToExponential(stageRecord.MinimumZombieReward(waveType), out minimumRewardValue, out minimumRewardExponent);
		minimumRewardEnzymeValue = (float)minimumRewardValue;

		m_readyList.Clear();
		if (bossWave) { ReadyBossWave(stageRecord); }
		else { ReadyNormalWave(stageRecord); }

		waveHealthTotal = 0.0;
		for (int i = 0; i < m_readyList.Count; ++i) { waveHealthTotal += m_readyList[i].health; }

		// 첫 좀비는 바로 나온다.
		m_generationRemainingTime = 0f;
		bossEngagingTime = bossWave ? (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.BossEngagingPlayTime).value : 0f;
		bossRemainingTime = bossEngagingTime;

		if (bossWave) { TZSceneHelper.Scene().RequestBossWarningAnimation(); }
	}

	// 일반 웨이브: 최소~최대 마리를 웨이브 체력과 보상을 똑같이 나눠 가진다.
	private void ReadyNormalWave(ZombieDataTableStageRecord stageRecord)
	{
		ZombieDataTableStageRecordWaveInfo waveInfo = stageRecord.WaveInfo(waveType);
		ZombieDataTablePatternNormalRecord pattern = BlSingleton<ZombieDataTablePatternNormal>.Instance.GetRandomRecord();
		m_generationIntervalMin = pattern.generationTimeIntervalMin;
		m_generationIntervalMax = pattern.generationTimeIntervalMax;

		int count = UnityEngine.Random.Range(stageRecord.minimumZombieCount, Math.Max(stageRecord.minimumZombieCount, stageRecord.maximumZombieCount) + 1);
		count = Math.Max(1, count);
		List<int> graphicIdentifierList = GraphicIdentifiersForWave(waveInfo.zombieIdentifierList);
		for (int i = 0; i < count; ++i)
		{
			m_readyList.Add(CreateAttribute(ZombieAttribute.ZombieType.Normal, RandomItem(graphicIdentifierList),
				waveInfo.TotalHealth() / count, waveInfo.TotalRewardEnzyme() / count, 1f));
		}
	}

	// 보스 웨이브: 보스 한 마리와 부하들이 웨이브 체력과 보상을 패턴의 체력 비율대로 나눠 가진다. 보스가 먼저 나온다.
	private void ReadyBossWave(ZombieDataTableStageRecord stageRecord)
	{
		ZombieDataTableStageRecordWaveInfo waveInfo = stageRecord.WaveInfo(waveType);
		ZombieDataTablePatternBossRecord pattern = BlSingleton<ZombieDataTablePatternBoss>.Instance.GetRandomRecord();
		m_generationIntervalMin = pattern.generationTimeIntervalMin;
		m_generationIntervalMax = pattern.generationTimeIntervalMax;

		int minionCount = pattern.minionType == ZombieDataTablePatternBossRecord.MinionType.None ? 0 : Math.Max(0, pattern.minionCount);
		double bossRatio = pattern.bossHpRatio > 0f ? pattern.bossHpRatio : 1.0;
		double minionRatio = Math.Max(0f, pattern.minionHpRatio);
		double ratioTotal = bossRatio + minionRatio * minionCount;

		ZombieAttribute.ZombieType bossType = waveType == ZombieDataTableStageRecordWaveInfo.WaveType.MiddleBoss ? ZombieAttribute.ZombieType.MiddleBoss : ZombieAttribute.ZombieType.Boss;
		m_readyList.Add(CreateAttribute(bossType, RandomItem(waveInfo.zombieIdentifierList),
			waveInfo.TotalHealth() * bossRatio / ratioTotal, waveInfo.TotalRewardEnzyme() * bossRatio / ratioTotal, 1f));

		// 부하는 스테이지의 일반 좀비들 중에서 패턴의 크기로 나온다.
		List<int> minionGraphicIdentifierList = GraphicIdentifiersForWave(stageRecord.WaveInfo(ZombieDataTableStageRecordWaveInfo.WaveType.Normal).zombieIdentifierList);
		for (int i = 0; i < minionCount; ++i)
		{
			m_readyList.Add(CreateAttribute(ZombieAttribute.ZombieType.Normal, RandomItem(minionGraphicIdentifierList),
				waveInfo.TotalHealth() * minionRatio / ratioTotal, waveInfo.TotalRewardEnzyme() * minionRatio / ratioTotal, pattern.minionScale > 0f ? pattern.minionScale : 1f));
		}
	}

	// 한 웨이브에 나오는 좀비 그래픽 종류는 ZombieMaxTypeCountInWave 가지까지 (0 이하면 제한 없음).
	private List<int> GraphicIdentifiersForWave(List<int> zombieIdentifierList)
	{
		List<int> graphicIdentifierList = new List<int>();
		graphicIdentifierList.AddIfDoesNotContain(zombieIdentifierList);
		int maxTypeCount = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.ZombieMaxTypeCountInWave).value;
		while (maxTypeCount > 0 && graphicIdentifierList.Count > maxTypeCount)
		{
			graphicIdentifierList.RemoveAt(UnityEngine.Random.Range(0, graphicIdentifierList.Count));
		}
		return graphicIdentifierList;
	}

	private ZombieAttribute CreateAttribute(ZombieAttribute.ZombieType zombieType, int graphicIdentifier, double health, double rewardEnzyme, float scale)
	{
		ZombieAttribute attribute = new ZombieAttribute();
		attribute.zombieType = zombieType;
		attribute.zombieGraphicIdentifier = graphicIdentifier;
		attribute.grapihcRecord = BlSingleton<ZombieDataTableGraphic>.Instance.Get(graphicIdentifier);
		attribute.moveSpeed = attribute.grapihcRecord.RandomSpeed();
		attribute.scale = scale;
		// 체력 1 미만은 죽은 것으로 치므로 (ZombieController.Attacked) 한 마리는 적어도 1 을 가진다.
		attribute.health = Math.Max(1.0, health);
		CurrencyHelper.GetTotalCurrencyToExponential(rewardEnzyme, out attribute.rewardEnzymeValue, out attribute.rewardEnzymeExponent);
		return attribute;
	}

	private static int RandomItem(List<int> list)
	{
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	public void EnableSpawn(bool enable)
	{
		m_spawnEnabled = enable;
	}

	public bool AllZombiesCreated()
	{
		return m_readyList.Count == 0;
	}

	public int ReadyZombieCount()
	{
		return m_readyList.Count;
	}

	public double ReadyZombiesHealth()
	{
		double health = 0.0;
		for (int i = 0; i < m_readyList.Count; ++i) { health += m_readyList[i].health; }
		return health;
	}

	// 아직 생성되지 않은 좀비를 버린다.
	public void ReleaseReadyZombies()
	{
		m_readyList.Clear();
	}
	#endregion

	#region Boss
	// 보스를 피한다: 보스 웨이브를 기억해 두고 일반 웨이브를 되풀이한다 (ScenePlayManager.PrepareNextWave 의 Flee).
	public void BossFlee()
	{
		GameSaveDataStage stage = BlSingleton<GameSaveDataManager>.Instance.stage;
		if (!bossWave || stage.bossState != GameSaveDataStage.BossState.Normal) return;

		stage.bossState = GameSaveDataStage.BossState.Flee;
		stage.bossFleeWave = stage.currentWave;

		ScenePlayManager scenePlayManager = TZSceneHelper.Scene();
		scenePlayManager.feverModeController.EndFeverMode();
		scenePlayManager.PrepareNextWave(true);
	}

	// 피했던 보스 웨이브로 돌아간다 (ScenePlayManager.PrepareNextWave 의 RetryBossStage).
	public void BossRetry()
	{
		GameSaveDataStage stage = BlSingleton<GameSaveDataManager>.Instance.stage;
		if (stage.bossState != GameSaveDataStage.BossState.Flee) return;

		stage.bossState = GameSaveDataStage.BossState.RetryBossStage;
		TZSceneHelper.Scene().PrepareNextWave(true);
	}
	#endregion

	private ZombieManager ZombieManager_Get()
	{
		if (m_zombieManager == null) { m_zombieManager = GetComponent<ZombieManager>(); }
		return m_zombieManager;
	}
}
