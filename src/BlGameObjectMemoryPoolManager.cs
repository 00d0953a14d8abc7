using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 게임 오브젝트 메모리 풀
/// 이름마다 원본 하나와 그 클론들을 가진다. Request 는 쉬고 있는 클론을 활성화해서 돌려주고 (없으면 원본을 복제한다), Return 은 비활성화해서 풀로 되돌린다.
/// 다시 쓰이는 클론의 BlGameObjectMemoryPoolInterface 컴포넌트는 AwakeFromGameObjectMemoryPool 을 받는다.
/// Add 의 dontDestroyOnLoad 가 true 인 항목은 원본과 클론이 씬을 넘어 살아남고 Clear 에서도 지워지지 않는다.
/// </summary>
public class BlGameObjectMemoryPoolManager : BlSingleton<BlGameObjectMemoryPoolManager>
{
	private class Pool
	{
		public string name;
		public GameObject originalObject;
		public bool dontDestroyOnLoad;
		public readonly List<GameObject> idleList = new List<GameObject>();
		public readonly List<GameObject> usingList = new List<GameObject>();

		// 씬 전환이나 Destroy 로 사라진 클론을 목록에서 뺀다.
		public void RemoveDestroyed()
		{
			idleList.RemoveAll(x => x == null);
			usingList.RemoveAll(x => x == null);
		}
	}

	#region Members
	private readonly Dictionary<string, Pool> m_poolDictionary = new Dictionary<string, Pool>();
	#endregion

	#region Functions
	public void Add(GameObject originalObject, string name)
	{
		Add(originalObject, name, false);
	}

	// 같은 이름이 이미 있으면 원본만 바꾸고 그 동안의 클론은 그대로 둔다.
	public void Add(GameObject originalObject, string name, bool dontDestroyOnLoad)
	{
		Pool pool;
		if (!m_poolDictionary.TryGetValue(name, out pool))
		{
			pool = new Pool();
			pool.name = name;
			m_poolDictionary.Add(name, pool);
		}
		pool.originalObject = originalObject;
		pool.dontDestroyOnLoad = dontDestroyOnLoad;
		if (dontDestroyOnLoad) DontDestroyOnLoad(originalObject);
	}

	public bool Exists(string name)
	{
		Pool pool;
		return m_poolDictionary.TryGetValue(name, out pool) && pool.originalObject != null;
	}

	public GameObject GetOriginalObject(string name)
	{
		Pool pool;
		return m_poolDictionary.TryGetValue(name, out pool) ? pool.originalObject : null;
	}

	public int GetCloneCount(string name)
	{
		Pool pool;
		if (!m_poolDictionary.TryGetValue(name, out pool)) return 0;
		pool.RemoveDestroyed();
		return pool.idleList.Count + pool.usingList.Count;
	}

	// 없는 이름이면 null
	public GameObject Request(string name)
	{
		return Request(name, false);
	}

	// createNew 가 true 면 쉬고 있는 클론이 있어도 새 클론을 만든다 (풀을 미리 채울 때).
	public GameObject Request(string name, bool createNew)
	{
		Pool pool;
		if (!m_poolDictionary.TryGetValue(name, out pool)) return null;
		return Request(pool, createNew);
	}

	// 원본으로 요청하면 언제나 새 클론을 만든다 (풀을 미리 채울 때).
	public GameObject Request(GameObject originalObject)
	{
		foreach (Pool pool in m_poolDictionary.Values)
		{
			if (pool.originalObject == originalObject) return Request(pool, true);
		}
		return null;
	}

	public void Return(GameObject target)
	{
		if (target == null) return;
		foreach (Pool pool in m_poolDictionary.Values)
		{
			if (pool.usingList.Remove(target))
			{
				target.SetActive(false);
				pool.idleList.Add(target);
				return;
			}
		}
	}

	public void Return(List<GameObject> targetList)
	{
		if (targetList == null) return;
		for (int i = 0; i < targetList.Count; ++i)
		{
			Return(targetList[i]);
		}
	}

	// 쓰고 있는 모든 클론을 돌려받는다.
	public void Return()
	{
		foreach (Pool pool in m_poolDictionary.Values)
		{
			ReturnAll(pool, null);
		}
	}

	public void ReturnWithName(string name)
	{
		Pool pool;
		if (m_poolDictionary.TryGetValue(name, out pool)) ReturnAll(pool, null);
	}

	public void ReturnWithTag(string tag)
	{
		foreach (Pool pool in m_poolDictionary.Values)
		{
			ReturnAll(pool, tag);
		}
	}

	// 씬에 딸린 항목 (dontDestroyOnLoad 가 false) 을 원본, 클론과 함께 지운다.
	public void Clear()
	{
		List<string> removeList = new List<string>();
		foreach (Pool pool in m_poolDictionary.Values)
		{
			pool.RemoveDestroyed();
			if (pool.dontDestroyOnLoad) continue;
			for (int i = 0; i < pool.idleList.Count; ++i) Destroy(pool.idleList[i]);
			for (int i = 0; i < pool.usingList.Count; ++i) Destroy(pool.usingList[i]);
			if (pool.originalObject != null) Destroy(pool.originalObject);
			removeList.Add(pool.name);
		}
		for (int i = 0; i < removeList.Count; ++i)
		{
			m_poolDictionary.Remove(removeList[i]);
		}
	}

	private GameObject Request(Pool pool, bool createNew)
	{
		pool.RemoveDestroyed();
		GameObject target = null;
		bool reused = false;
		if (!createNew && pool.idleList.Count > 0)
		{
			target = pool.idleList[pool.idleList.Count - 1];
			pool.idleList.RemoveAt(pool.idleList.Count - 1);
			reused = true;
		}
		else
		{
			if (pool.originalObject == null) return null;
			target = Instantiate(pool.originalObject);
			if (pool.dontDestroyOnLoad) DontDestroyOnLoad(target);
		}
		pool.usingList.Add(target);
		target.SetActive(true);

		if (reused)
		{
			BlGameObjectMemoryPoolInterface[] handlerArray = target.GetComponentsInChildren<BlGameObjectMemoryPoolInterface>();
			for (int i = 0; i < handlerArray.Length; ++i)
			{
				handlerArray[i].AwakeFromGameObjectMemoryPool();
			}
		}
		return target;
	}

	private void ReturnAll(Pool pool, string tag)
	{
		pool.RemoveDestroyed();
		for (int i = pool.usingList.Count - 1; i >= 0; --i)
		{
			GameObject target = pool.usingList[i];
			if (tag != null && !target.CompareTag(tag)) continue;
			pool.usingList.RemoveAt(i);
			target.SetActive(false);
			pool.idleList.Add(target);
		}
	}
	#endregion
}
