using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 전투 씬의 좀비들: 웨이브 매니저가 내보내는 좀비를 풀에서 꺼내 배치하고, 살아 있는 좀비 목록 (무기의 목표),
/// 웨이브 클리어 판정, 일괄 해제를 맡는다. ScenePlayManager 의 자식 오브젝트에 붙는다.
/// </summary>
public class ZombieManager : MonoBehaviour
{
	#region Members
	[HideInInspector] public HeroManager heroManager;

	// 좀비가 이 높이 (월드 y) 까지 내려오면 바리케이드에 닿은 것이다. 없으면 검사하지 않는다.
	public Transform barricade;

	// 좀비가 땅에서 올라오는 영역 (화면 비율, 왼쪽 아래 0,0)
	public Vector2 generationAreaMin = new Vector2(0.1f, 0.6f);
	public Vector2 generationAreaMax = new Vector2(0.9f, 0.85f);

	private ZombieWaveManagerController m_waveManager;
	private ZombieControllerList m_zombieList = new ZombieControllerList();
	// 바리케이드에 이미 닿은 좀비 (좀비마다 한 번만 알린다)
	private HashSet<ZombieController> m_barricadeReached = new HashSet<ZombieController>();
	private bool m_prepared;
	private int m_preparedTier = -1;
	#endregion

	#region Properties
	public ZombieWaveManagerController waveManager
	{
		get
		{
			if (m_waveManager == null)
			{
				m_waveManager = GetComponent<ZombieWaveManagerController>();
				if (m_waveManager == null) { m_waveManager = gameObject.AddComponent<ZombieWaveManagerController>(); }
			}
			return m_waveManager;
		}
	}
	#endregion

	#region Unity Messages
	private void Update()
	{
		if (barricade == null) return;

		for (int i = 0; i < m_zombieList.Count; ++i)
		{
			if (m_zombieList[i].zombieTransform.position.y <= barricade.position.y && m_barricadeReached.Add(m_zombieList[i]))
			{
				// 보스 웨이브일 때만 피버 모드가 시작되고, 닿는 좀비마다 레벨이 오른다 (FeverModeController 가 판단).
				TZSceneHelper.Scene().feverModeController.TouchedBarricade();
			}
		}
	}
	#endregion

	#region Wave
	// 저장된 티어/웨이브로 새 웨이브를 준비한다.
	public void Prepare()
	{
		GameSaveDataStage stage = BlSingleton<GameSaveDataManager>.Instance.stage;
		int tierIdentifier = (int)stage.currentTier;
		if (m_preparedTier != tierIdentifier)
		{
			BlSingleton<ZombieMemoryPoolManagerNew>.Instance.PrefabPrepareForStage(tierIdentifier);
			m_preparedTier = tierIdentifier;
		}

		m_zombieList = new ZombieControllerList();
		waveManager.Prepare(tierIdentifier, (int)stage.currentWave);
		m_zombieList.maxCount = waveManager.ReadyZombieCount();
		m_prepared = true;
	}

	// 웨이브의 좀비가 모두 생성되었고 모두 사라졌다.
	public bool Cleared()
	{
		return m_prepared && waveManager.AllZombiesCreated() && m_zombieList.Count == 0;
	}

	public void EnableZombieSpawn(bool enable)
	{
		waveManager.EnableSpawn(enable);
	}

	public void ReleaseAllReadyStateZombies()
	{
		waveManager.ReleaseReadyZombies();
	}

	public void ReleaseAllZombies()
	{
		waveManager.ReleaseReadyZombies();

		// Dead 상태가 ReleaseMe 로 목록에서 빠지고 풀로 돌아가므로 복사본을 돈다.
		ZombieController[] zombieArray = m_zombieList.ToArray();
		for (int i = 0; i < zombieArray.Length; ++i)
		{
			if (zombieArray[i].State_Get() != ZombieController.State.Dead) { zombieArray[i].State_Set(ZombieController.State.Dead); }
		}
	}

	// 웨이브에 남은 체력 (살아 있는 좀비 + 아직 생성되지 않은 좀비)
	public double HealthRemaining()
	{
		return m_zombieList.healthCurrent + waveManager.ReadyZombiesHealth();
	}

	public void Generate(ZombieAttribute attribute)
	{
		ZombieController zombieController = BlSingleton<ZombieMemoryPoolManagerNew>.Instance.Request(attribute.zombieGraphicIdentifier);
		zombieController.attribute = attribute;
		zombieController.initialHealth = attribute.health;
		zombieController.health = attribute.health;

		Transform zombieTransform = zombieController.transform;
		BlRect2D screenRect = BlScreenCoordinate2D.RectWorldCoordinate();
		zombieTransform.position = BlVector3Helper.Create(
			screenRect.Left() + screenRect.size.x * Random.Range(generationAreaMin.x, generationAreaMax.x),
			screenRect.Bottom() + screenRect.size.y * Random.Range(generationAreaMin.y, generationAreaMax.y), 0f);
		zombieTransform.localScale = BlVector3Helper.Create(attribute.scale, attribute.scale, 1f);
		m_barricadeReached.Remove(zombieController);

		zombieController.HPBar_Initialize(attribute.zombieGraphicIdentifier);
		// 체력은 목록에 넣을 때 더해지고, 목록이 ReleaseMe 를 받아야 죽을 수 있다.
		m_zombieList.AddZombie(zombieController);
		zombieController.Initialize();
	}
	#endregion

	#region Zombie List
	public List<ZombieController> ZombieList()
	{
		return m_zombieList;
	}

	// 살아 있는 좀비 목록을 position 에서 가까운 순으로 정렬한다.
	public void SortByDistanceToObject(Vector3 position)
	{
		SortByDistance(m_zombieList, position);
	}

	// 정렬된 복사본 (목록 자체는 그대로)
	public List<ZombieController> SortedZombieControllerList(Vector3 position)
	{
		List<ZombieController> sortedList = new List<ZombieController>(m_zombieList);
		SortByDistance(sortedList, position);
		return sortedList;
	}

	private static void SortByDistance(List<ZombieController> zombieList, Vector2 target)
	{
		zombieList.Sort(delegate(ZombieController a, ZombieController b)
		{
			return ((Vector2)a.zombieTransform.position - target).sqrMagnitude.CompareTo(((Vector2)b.zombieTransform.position - target).sqrMagnitude);
		});
	}
	#endregion
}
