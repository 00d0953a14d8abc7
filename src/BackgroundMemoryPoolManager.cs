using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 전투 배경 메모리 풀. 배경 프리팹마다 BlGameObjectMemoryPoolManager 에 씬 항목 ("Background_" + 이름) 을 두고 꺼내 쓴다.
/// 싱글톤은 씬을 넘어 살아남으므로 ScenePlay 가 시작할 때마다 CallAwake 로 새로 시작한다 (이전 씬의 풀은 그때 지워져 있다).
/// </summary>
public class BackgroundMemoryPoolManager : BlSingleton<BackgroundMemoryPoolManager>
{
	#region Members
	private List<GameObject> m_usingList = new List<GameObject>();
	#endregion

	#region Functions
	public void CallAwake()
	{
		m_usingList.Clear();
	}

	public GameObject Request(GameObject backgroundPrefab)
	{
		string poolName = "Background_" + backgroundPrefab.name;
		if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(poolName))
		{
			GameObject originalObject = GameObject.Instantiate(backgroundPrefab);
			originalObject.SetActive(false);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(originalObject, poolName);
		}

		GameObject background = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(poolName);
		background.SetActive(true);
		m_usingList.Add(background);
		return background;
	}

	public void Return(GameObject background)
	{
		m_usingList.Remove(background);
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(background);
	}

	// 쓰고 있는 배경을 모두 돌려놓는다.
	public void Return()
	{
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(m_usingList);
		m_usingList.Clear();
	}
	#endregion
}
