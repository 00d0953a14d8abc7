using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 알림 뱃지 (UINotificationTag) 풀. 로딩 씬에서 원본을 만들고, 빌려준 뱃지는 버튼 밑으로 옮겨져 쓰인다.
/// 쉬는 뱃지는 이 매니저 (씬이 바뀌어도 남는다) 밑에 있다. 씬과 함께 지워진 뱃지는 목록에서 빼고 새로 만든다.
/// </summary>
public class UINotificationManager : BlSingleton<UINotificationManager>
{
	#region Members
	private const string PrefabName = "UINotificationTag.prefab";
	// 하단 바 뱃지 6 개와 영웅 탭 뱃지 5 개
	private const int InitialCount = 11;

	private GameObject m_originalObject = null;
	private List<UINotificationTag> m_idleList = new List<UINotificationTag>();
	private List<UINotificationTag> m_usingList = new List<UINotificationTag>();
	#endregion

	#region Functions
	public void Initialize()
	{
		if (m_originalObject != null)
			return;

		m_originalObject = (GameObject)Object.Instantiate(BlResourcesLoader.Instance.Load(PrefabName));
		m_originalObject.name = "UINotificationTag";
		m_originalObject.transform.SetParent(transform, false);
		m_originalObject.SetActive(false);

		for (int i = 0; i < InitialCount; ++i)
		{
			m_idleList.Add(Create());
		}
	}

	// 받은 쪽이 켜고, 버튼 밑으로 옮기고, PlayAnimation 을 부른다.
	public UINotificationTag GetNotificationTag()
	{
		m_idleList.RemoveAll(x => x == null);
		m_usingList.RemoveAll(x => x == null);

		UINotificationTag notificationTag = null;
		if (m_idleList.Count > 0)
		{
			notificationTag = m_idleList[m_idleList.Count - 1];
			m_idleList.RemoveAt(m_idleList.Count - 1);
		}
		else
		{
			notificationTag = Create();
		}
		m_usingList.Add(notificationTag);
		return notificationTag;
	}

	// 돌려받은 뱃지는 사라지는 애니메이션이 끝나면 스스로 꺼진다.
	public void ReturnNotificationTag(UINotificationTag notificationTag)
	{
		if (notificationTag == null)
			return;

		if (m_usingList.Remove(notificationTag))
			m_idleList.Add(notificationTag);
	}

	// 씬을 다시 읽기 전에 모든 뱃지를 돌려받아 이 매니저 밑으로 옮긴다 (버튼과 함께 지워지지 않도록).
	public void ResetAllObject()
	{
		m_idleList.AddRange(m_usingList);
		m_usingList.Clear();
		m_idleList.RemoveAll(x => x == null);

		for (int i = 0; i < m_idleList.Count; ++i)
		{
			m_idleList[i].rectTransform.SetParent(transform, false);
			m_idleList[i].rectTransform.localScale = Vector3.one;
			m_idleList[i].gameObject.SetActive(false);
		}
	}

	private UINotificationTag Create()
	{
		GameObject clone = (GameObject)Object.Instantiate(m_originalObject);
		clone.name = m_originalObject.name;
		clone.transform.SetParent(transform, false);
		clone.SetActive(false);
		return clone.GetComponent<UINotificationTag>();
	}
	#endregion
}
