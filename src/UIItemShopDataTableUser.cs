/*
 * Feeds a BlTable with item shop rows through the BlITableUser callbacks. Awake builds a fixed
 * list of item data objects and registers one equally sized cell per item, stacked downward.
 * PreUpdateCellList removes items whose CheckItemEnable returns false and closes up the order
 * values of the rest. CellDataAtIndex then maps a table index back to an item by matching
 * startItemListIndex plus order, and fills a pooled item-cell visual for it. Awake must run before
 * the table asks for cells, because it fills m_itemData and the size and position lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIItemShopDataTableUser : MonoBehaviour, BlITableUser
{
	public GameObject m_cellItemDataPrefab;
	public GameObject m_cellItemBackgroundPrefab;

	[SerializeField]
	private UIImageList m_itemImageList;

	public int startItemListIndex
	{
		get { return m_startItemListIndex; }
	}

	/// <summary>
	/// Entries are found by their order value, not by list position, and disabled ones are removed
	/// in PreUpdateCellList.
	/// </summary>
	private List<UIItemData> m_itemData;
	/// <summary>
	/// Never assigned in this class, so it stays 0 and item rows start at table index 0.
	/// </summary>
	private int m_startItemListIndex;
	private int m_itemCount;

	/// <summary>
	/// While true, CellDataAtIndex rebuilds a cell even if the cell already shows the requested
	/// index.
	/// </summary>
	private bool m_bForceUpdate;

	private BlTable m_table;
	private List<RectTransform> m_reuseableItemDataList = new List<RectTransform>();

	void Awake()
	{
		// we'll manually add background prefab before last background, so that cell data does not displayed on background.
		m_table = GetComponentInChildren<BlTable>();
		m_itemData = new List<UIItemData>();

		m_itemData.Add(new UIItemEnzymePackData());
		m_itemData.Add(new UIItemGoldPackData());
		m_itemData.Add(new UIItemEraserData());
		m_itemData.Add(new UIItemResetSkillsData());
		m_itemData.Add(new UIItemMagazineData());
		m_itemData.Add(new UIItemAutoTapData());
		m_itemData.Add(new UIItemReloadTimeData());
		m_itemData.Add(new UIItemOfflineEnzymeData());
		m_itemData.Add(new UIItemGoldProductData());
		m_itemData.Add(new UIItemSpecialAmmoData()); // 스페셜 앰물
		m_itemData.Add(new UIItemAwakenWarpData()); // 수정업 워프
		m_itemData.Add(new UIItemLikeRewardData()); // 즐겨찾기 업자보상 늘리기
		m_itemData.Add(new UIItemEnzymeBuffData());
		m_itemCount = m_itemData.Count;
        
		AddItemBackgroundCell();
		InitializeCellInfo();
	}

	private void InitializeCellInfo()
	{
		Vector2 relativePosition = Vector2.zero;
		Vector2 distanceOfBetweenCell = DistanceOfBetweenCell();
		Vector2 cellSize;
		int cellIndex;

		// Each row slot is the prefab size plus the 5-unit vertical gap, e.g. a 600x100 prefab
		// gives a 600x105 slot.
		cellSize = m_cellItemDataPrefab.GetComponent<RectTransform>().sizeDelta + distanceOfBetweenCell;
		cellIndex = 0;
        
		// cellIndex advances with i, and each cell's y offset grows by one slot height, so with
		// 105-high slots the third cell sits at y = 210.
		for (int i = 0; i < m_itemData.Count; ++i, ++cellIndex)
		{
			m_table.AddCellSizeInList(cellSize, cellIndex);
			m_table.AddCellRelativePositionInList(relativePosition, cellIndex);
			relativePosition.y += cellSize.y;
		}
	}

	private void AddItemBackgroundCell()
	{
		BlTable table = GetComponent<BlTable>();
		table.AddBackground(Instantiate(m_cellItemBackgroundPrefab).GetComponent<RectTransform>(), new Vector2(0f, -346f));
	}

	/// <summary>
	/// Item상점 테이블 리스트에 보이는 위치
	/// </summary>
	public Vector3 MaskLayerPosition(BlTable table)
	{
		return new Vector2(0f, -10f);
	}

	/// <summary>
	/// Item상점 테이블 리스트에 보이는 사이즈
	/// </summary>
	public Vector2 MaskLayerSize(BlTable table)
	{
		return new Vector2(600f, 680f);
	}

	public Vector2 DistanceOfBetweenCell()
	{
		return new Vector2(0f, 5f);
	}

	public int NumberOfCellDataInTable(BlTable table)
	{
		return m_itemCount;
	}

	/// <summary>
	/// After each removal, i steps back so the element that shifted into slot i is still checked.
	/// Orders above the removed one drop by one: orders 0..4 with the order-2 item removed become
	/// 0..3.
	/// </summary>
	public void PreUpdateCellList()
	{
		for (int i = 0; i < m_itemData.Count; ++i)
		{
			if (m_itemData[i].CheckItemEnable() == false)
			{
				int order = m_itemData[i].order;

				m_itemData.RemoveAt(i);
				--i;

				for (int j = 0; j < m_itemData.Count; ++j)
				{
					if (m_itemData[j].order > order)
					{
						--m_itemData[j].order;
					}
				}
			}
		}
		m_itemCount = m_itemData.Count;

		// Force update is set whether or not anything was removed, so cells whose index still
		// matches are refreshed with their current content.
		m_bForceUpdate = true;
	}

	public RectTransform CellDataAtIndex(BlTable table, BlTableCell cell, int index)
	{
		// The existing visual is kept only when the cell already holds this index and no refresh
		// is pending.
		if (cell.Index == index && m_bForceUpdate == false)
		{
			return cell.DataTransform;
		}

		RectTransform dataTransform = null;

		// Indices outside the item range get null.
		if (index >= m_startItemListIndex && index <= m_startItemListIndex + m_itemData.Count - 1)
		{
			dataTransform = SetItemCellData(cell, index);
		}

		return dataTransform;
	}

	/// <summary>
	/// A visual without UIItemCellData is hidden and swapped for a pooled one. A cell with no
	/// visual gets a fresh instance, which is recorded in the reuse list.
	/// </summary>
	private RectTransform SetItemCellData(BlTableCell cell, int index)
	{
		RectTransform dataTransform = cell.DataTransform;

		if (dataTransform != null)
		{
			if (dataTransform.GetComponent<UIItemCellData>() == null)
			{
				dataTransform.gameObject.SetActive(false);
				dataTransform = GetUsableNode(m_reuseableItemDataList, m_cellItemDataPrefab);
				dataTransform.gameObject.SetActive(true);
			}
		}
		else if (dataTransform == null) // Just initial
		{
			dataTransform = Instantiate(m_cellItemDataPrefab).GetComponent<RectTransform>();
			m_reuseableItemDataList.Add(dataTransform);
		}

		UIItemCellData cellData = dataTransform.GetComponent<UIItemCellData>();
		int itemCount = m_itemData.Count;

		// If no order maps to this index, the visual keeps the item it showed before.
		for (int i = 0; i < itemCount; ++i)
		{
			if (index == m_startItemListIndex + m_itemData[i].order)
			{
				cellData.SetItemType(m_itemData[i], m_itemImageList);
				break;
			}
		}

		return dataTransform;
	}

	/// <summary>
	/// Returns the first inactive instance in the list, otherwise a new instance. A new instance is
	/// not added to the list here.
	/// </summary>
	private RectTransform GetUsableNode(List<RectTransform> list, GameObject prefab)
	{
		RectTransform returnValue = null;

		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i].gameObject.activeSelf == false)
			{
				returnValue = list[i];
				break;
			}
		}

		if (returnValue == null)
		{
			returnValue = Instantiate(prefab).GetComponent<RectTransform>();
		}

		return returnValue;
	}

	/// <summary>
	/// Returns 0 when no item of that type remains, which is also the first row's index.
	/// </summary>
	public int GetItemListIndex(ItemShopType itemType)
	{
		int index = 0;

		for (int i = 0; i < m_itemData.Count; ++i)
		{
			if (m_itemData[i].itemType == itemType)
			{
				index = m_startItemListIndex + m_itemData[i].order;
				break;
			}
		}

		return index;
	}
}
