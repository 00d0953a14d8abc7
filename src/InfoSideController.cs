using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 전투 화면 옆의 알림 버튼 목록 (오프라인 보상, 일일 이벤트, 광고 제거 등). 버튼은 "Canvas/InfoSideController" 아래에
/// 위에서부터 차례로 쌓이고, 빠지면 지워지고 나머지가 다시 쌓인다.
/// </summary>
public class InfoSideController : BlSingleton<InfoSideController>
{
	#region Members
	public float spacing = 10f;

	private Transform m_sideTransform;
	private List<GameObject> m_itemList = new List<GameObject>();
	#endregion

	#region Functions
	// 전투 씬이 열릴 때마다 부른다. 이전 씬의 버튼은 씬과 함께 사라졌다.
	public void Initialize()
	{
		m_itemList.Clear();
		GameObject sideObject = GameObject.Find("Canvas/InfoSideController");
		m_sideTransform = sideObject != null ? sideObject.transform : null;
	}

	public void Add(GameObject item)
	{
		if (m_itemList.Contains(item)) return;

		if (m_sideTransform == null) { Initialize(); }
		if (m_sideTransform != null) { item.transform.SetParent(m_sideTransform, false); }
		m_itemList.Add(item);
		Arrange();
	}

	public void Remove(GameObject item)
	{
		if (item == null) return;

		m_itemList.Remove(item);
		Destroy(item);
		Arrange();
	}

	private void Arrange()
	{
		m_itemList.RemoveAll(x => x == null);

		float positionY = 0f;
		for (int i = 0; i < m_itemList.Count; ++i)
		{
			RectTransform itemTransform = m_itemList[i].GetComponent<RectTransform>();
			if (itemTransform == null) continue;

			itemTransform.anchoredPosition = BlVector2Helper.Create(0f, positionY);
			positionY -= itemTransform.sizeDelta.y + spacing;
		}
	}
	#endregion
}
