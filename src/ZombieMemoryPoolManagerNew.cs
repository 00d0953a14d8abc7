using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 좀비 메모리 풀. 모든 좀비는 하나의 기본 프리팹 (ZombieController, HpBar, Shadow, 충돌체, 애니메이터) 의 클론이고,
/// 꺼낼 때 좀비 그래픽 (ZombieDataTableGraphic) 마다의 팩토리 정보 (애니메이터 컨트롤러, 그림자/체력바 위치, 충돌체) 를 입힌다.
/// 팩토리 정보는 그래픽 프리팹의 ZombieControllerForFactory 에서 만들고, 스테이지를 준비할 때 미리 읽어 둔다.
/// 원본과 클론은 씬이 바뀌어도 남는다 (ScenePlay 의 풀 정리에도 지워지지 않는다).
/// </summary>
public class ZombieMemoryPoolManagerNew : BlSingleton<ZombieMemoryPoolManagerNew>
{
	#region Members
	private const string PoolName = "ZombieBase";

	private Dictionary<int, ZombieControllerFactoryInfo> m_factoryInfoDictionary = new Dictionary<int, ZombieControllerFactoryInfo>();
	#endregion

	#region Functions
	// 기본 프리팹으로 풀 원본을 만든다. 먼지 프리팹은 원본의 자식 (꺼진 채) 으로 붙어 클론마다 하나씩 복제된다.
	public IEnumerator Initialize(GameObject basePrefab, GameObject dustPrefab)
	{
		if (BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(PoolName))
			yield break;

		GameObject originalObject = Object.Instantiate(basePrefab);
		originalObject.name = PoolName;

		ZombieController zombieController = originalObject.GetComponent<ZombieController>();
		if (dustPrefab != null)
		{
			GameObject dustObject = Object.Instantiate(dustPrefab);
			dustObject.transform.SetParent(originalObject.transform, false);
			dustObject.SetActive(false);
			zombieController.dustObject = dustObject;
		}

		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(originalObject, PoolName, true);
		// 원본은 복제에만 쓰이므로 Start (좀비 초기화) 가 불리기 전에 끈다.
		originalObject.SetActive(false);
		yield return null;
	}

	// 새 클론을 count 개 만들어 바로 돌려놓는다. 전투 중에는 만들지 않고 꺼내 쓰게 된다.
	public void IncreaseMemory(int count)
	{
		for (; 0 < count; --count)
		{
			GameObject memoryObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(PoolName, true);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(memoryObject);
		}
	}

	public int CloneCount()
	{
		return BlSingleton<BlGameObjectMemoryPoolManager>.Instance.GetCloneCount(PoolName);
	}

	// 스테이지 (tier) 의 모든 웨이브에 나오는 좀비 그래픽의 팩토리 정보를 미리 읽는다.
	public void PrefabPrepareForStage(int tier)
	{
		List<int> graphicIdentifierList = BlSingleton<ZombieDataTableStage>.Instance.Get(tier).AllZombieGraphicIdentifiers();
		for (int i = 0; i < graphicIdentifierList.Count; ++i)
		{
			FactoryInfo(graphicIdentifierList[i]);
		}
	}

	/// <summary>
	/// 그래픽의 모습을 입힌 좀비를 꺼낸다 (켜진 채). 준비되지 않은 그래픽은 여기서 읽는다.
	/// 꺼낸 쪽이 attribute, health, 위치를 정하고 HPBar_Initialize 와 Initialize 를 부른다.
	/// </summary>
	public ZombieController Request(int zombieGraphicIdentifier)
	{
		ZombieControllerFactoryInfo factoryInfo = FactoryInfo(zombieGraphicIdentifier);

		GameObject zombieObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(PoolName);
		ZombieController zombieController = zombieObject.GetComponent<ZombieController>();
		zombieController.factoryInfo = factoryInfo;
		zombieController.animator.runtimeAnimatorController = factoryInfo.animatorController;
		zombieController._collider2D.radius = factoryInfo.circleColliderRadius;
		zombieController._collider2D.offset = factoryInfo.circleColliderOffset;
		zombieController.Shadow_Initialize(zombieGraphicIdentifier);
		return zombieController;
	}

	public void Return(ZombieController zombieController)
	{
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(zombieController.gameObject);
	}

	private ZombieControllerFactoryInfo FactoryInfo(int zombieGraphicIdentifier)
	{
		ZombieControllerFactoryInfo factoryInfo = null;
		if (m_factoryInfoDictionary.TryGetValue(zombieGraphicIdentifier, out factoryInfo))
			return factoryInfo;

		// 리소스 테이블의 이름은 "<prefabName>.prefab" 이다.
		ZombieDataTableGraphicRecord graphicRecord = BlSingleton<ZombieDataTableGraphic>.Instance.Get(zombieGraphicIdentifier);
		GameObject graphicPrefab = (GameObject)BlResourcesLoader.Instance.Load(graphicRecord.prefabName + ".prefab");
		factoryInfo = graphicPrefab.GetComponent<ZombieControllerForFactory>().CreateFactoryInfo();
		m_factoryInfoDictionary.Add(zombieGraphicIdentifier, factoryInfo);
		return factoryInfo;
	}
	#endregion
}
