/*
 * Feeds a BlTable with two stacked sections, item rows followed by crystal purchase rows, through
 * the BlITableUser callbacks. Awake builds both data lists and then lays all cells out top to
 * bottom. The starter pack row is included only when its PlayerPrefs flag is 0, and the remove-ad
 * row only when save data shows no payment for ad removal. PreUpdateCellList prunes disabled
 * items, closes up their orders and moves the crystal section to start right after the remaining
 * items. CellDataAtIndex picks a section by index range and fills a pooled visual from that
 * section's prefab and reuse list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIItemShopTableUser : MonoBehaviour, BlITableUser
{
	public GameObject m_cellItemDataPrefab;
	public GameObject m_cellGemDataPrefab;
	public GameObject m_cellItemBackgroundPrefab;

	[SerializeField]
	private UIImageList m_itemImageList;
	[SerializeField]
	private UIImageList m_crystalImageList;

	public int startItemListIndex
	{
		get { return m_startItemListIndex; }
	}

	public int startCrystalListIndex
	{
		get { return m_startCrystalListIndex; }
	}

	private List<UIItemData> m_itemData;
	/// <summary>
	/// Never assigned, so item rows occupy indices from 0.
	/// </summary>
	private int m_startItemListIndex;
	private int m_itemCount;

	private int m_crystalCount;
	private List<UIGemsData> m_crystalData;
	/// <summary>
	/// Table index of the first crystal row. Both GetCrystalListIndex and the layer's offset jump
	/// depend on it.
	/// </summary>
	private int m_startCrystalListIndex;

	private bool m_bForceUpdate;

	private BlTable m_table;
	private List<RectTransform> m_reuseableItemDataList = new List<RectTransform>();
	private List<RectTransform> m_reuseableGemDataList = new List<RectTransform>();
    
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
        m_itemData.Add(new UIItemLikeRewardData()); // 즐겨찾기 업자보상
		m_itemData.Add(new UIItemEnzymeBuffData());
        m_itemCount = m_itemData.Count;
		// Set here to one below the item count; PreUpdateCellList later sets it to the item count
		// itself.
		m_startCrystalListIndex = m_itemCount - 1;

		m_crystalData = new List<UIGemsData>();

		// PlayerPrefs.GetInt returns 0 for a missing key, so the starter pack row shows until the
		// flag is stored as nonzero.
		if (PlayerPrefs.GetInt("StarterPackBought") == 0)
		{
			m_crystalData.Add(new UIGemsData(CrystalType.Crystal_1, -1));
		}
		m_crystalData.Add(new UIGemsData(CrystalType.Crystal_6, -1));
		m_crystalData.Add(new UIGemsData(CrystalType.Crystal_18, -1));
		m_crystalData.Add(new UIGemsData(CrystalType.Crystal_30, -1));
		m_crystalData.Add(new UIGemsData(CrystalType.Crystal_98, -1));
		m_crystalData.Add(new UIGemsData(CrystalType.Crystal_328, -1));
		m_crystalData.Add(new UIGemsData(CrystalType.Crystal_648, -1));
		m_crystalData.Add(new UIGemsData(CrystalType.Crystal_month, -1));

		bool bIgnorePayment = BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasPayForRemoveAd;

		// The remove-ad row is added only when the save data shows no payment for ad removal.
		if ( false == bIgnorePayment)
		{
			m_crystalData.Add(new UIGemsData(CrystalType.Crystal_removead, -1));
		}
			

		m_crystalCount = m_crystalData.Count;

		AddItemBackgroundCell();
		InitializeCellInfo();
	}

	private void InitializeCellInfo()
	{
		Vector2 relativePosition = Vector2.zero;
		Vector2 distanceOfBetweenCell = DistanceOfBetweenCell();
		Vector2 cellSize;
		int cellIndex;

		cellSize = m_cellItemDataPrefab.GetComponent<RectTransform>().sizeDelta + distanceOfBetweenCell;
		cellIndex = 0;
        
		// cellIndex and relativePosition carry over into the crystal loop, so crystal rows
		// continue directly below the last item row.
		for (int i = 0; i < m_itemData.Count; ++i, ++cellIndex)
		{
			m_table.AddCellSizeInList(cellSize, cellIndex);
			m_table.AddCellRelativePositionInList(relativePosition, cellIndex);
			relativePosition.y += cellSize.y;
		}
   
		// Crystal rows use the gem prefab's size plus the same 5-unit gap, which can differ from
		// the item row height.
		cellSize = m_cellGemDataPrefab.GetComponent<RectTransform>().sizeDelta + distanceOfBetweenCell;

		for (int i = 0; i < m_crystalData.Count; ++i, ++cellIndex)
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
		// With all 13 items and 9 crystal rows, the table holds 22 cells.
		return m_itemCount + m_crystalCount;
	}

	public void PreUpdateCellList()
	{
		// Counts are captured before pruning so they can be compared afterward.
		int itemCount = m_itemCount;
		int crystalCount = m_crystalCount;

		// i steps back after each removal so the shifted element is still checked. Orders above
		// the removed one drop by one.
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

		// Crystals now begin right after the remaining items, e.g. 13 items with one removed puts
		// the first crystal row at index 12.
		m_startCrystalListIndex = m_itemCount;
		m_crystalCount = m_crystalData.Count;

		// Force update is off only when both counts changed. m_crystalData is not modified after
		// Awake, so the crystal counts compare equal and force update is set on each call.
		if (itemCount == m_itemCount || crystalCount == m_crystalCount)
		{
			m_bForceUpdate = true;
		}
		else
		{
			m_bForceUpdate = false;
		}
	}

	public RectTransform CellDataAtIndex(BlTable table, BlTableCell cell, int index)
	{
		if (cell.Index == index && m_bForceUpdate == false)
		{
			return cell.DataTransform;
		}

		RectTransform dataTransform = null;

		// The item range is tested first and the crystal range second. An index in neither range
		// gets null.
		if (index >= m_startItemListIndex && index <= m_startItemListIndex + m_itemData.Count - 1)
		{
			dataTransform = SetItemCellData(cell, index);
		}
		else if (index >= m_startCrystalListIndex && index <= m_startCrystalListIndex + m_crystalData.Count - 1)
		{
			dataTransform = SetGemCellData(cell, index);
		}

		return dataTransform;
	}

	private RectTransform SetItemCellData(BlTableCell cell, int index)
	{
		RectTransform dataTransform = cell.DataTransform;


		// A visual of the wrong type is hidden and replaced from the item pool. A cell with no
		// visual gets a new instance that is recorded for reuse.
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

		for (int i = 0; i < itemCount; ++i)
		{
			// The row is matched by start index plus order; if nothing matches, the visual keeps
			// its previous item.
			if (index == m_startItemListIndex + m_itemData[i].order)
			{
				cellData.SetItemType(m_itemData[i], m_itemImageList);
				break;
			}
		}

		return dataTransform;
	}

	/// <summary>
	/// Uses the same pooling as SetItemCellData, but with UIGemsCellData and the gem pool.
	/// </summary>
	private RectTransform SetGemCellData(BlTableCell cell, int index)
	{
		RectTransform dataTransform = cell.DataTransform;

		if (dataTransform != null)
		{
			if (dataTransform.GetComponent<UIGemsCellData>() == null)
			{
				dataTransform.gameObject.SetActive(false);
				dataTransform = GetUsableNode(m_reuseableGemDataList, m_cellGemDataPrefab);
				dataTransform.gameObject.SetActive(true);
			}
		}
		else if (dataTransform == null) // Just initial
		{
			dataTransform = Instantiate(m_cellGemDataPrefab).GetComponent<RectTransform>();
			m_reuseableGemDataList.Add(dataTransform);
		}

		UIGemsCellData cellData = dataTransform.GetComponent<UIGemsCellData>();
		int gemCount = m_crystalData.Count;

		// Crystal entries are picked by list position, not by order, e.g. index 14 with crystals
		// starting at 12 picks entry 2.
		cellData.SetItemType(m_crystalImageList, m_crystalData[(index - m_startCrystalListIndex)]);

		return dataTransform;
	}

	/// <summary>
	/// Returns the first inactive pooled instance. Otherwise it instantiates one and adds it to the
	/// list so later calls can reuse it.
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
			list.Add(returnValue);
		}

		return returnValue;
	}

	/// <summary>
	/// Returns 0 when the item type is no longer in the list.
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

	/// <summary>
	/// Uses each entry's order instead of its list position, and returns 0 when the crystal type is
	/// absent.
	/// </summary>
	public int GetCrystalListIndex(CrystalType crystalType)
	{
		int index = 0;

		for (int i = 0; i < m_crystalData.Count; ++i)
		{
			if (m_crystalData[i].crystalType == crystalType)
			{
				index = m_startCrystalListIndex + m_crystalData[i].order;
				break;
			}
		}

		return index;
	}
}
