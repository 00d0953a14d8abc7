/*
 * Runs the item shop screen as a UILayer. On awake it finds the child BlTable and
 * UIItemShopTableUser, fills in the crystal balance and the notice text, and hooks
 * ItemShopCallBack so the layer hides itself once it reports Closed. OnUpdate refreshes the
 * balance about once per second. The table's state is saved to a memory stream when the level is
 * left and loaded back when it is entered. Other code can find an item's cell or button, scroll or
 * jump the table, or play a crystal fly animation that credits crystals.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class UIItemShopLayer : UILayer
{
	public Text m_gemsText;
	private BlTable m_table;
	private UIItemShopTableUser m_tableUser;

	[SerializeField]
	private Text m_explainText; // 아이템 사용 안내 및 주의사항

	/// <summary>
	/// Because m_updateTime starts equal to the latency, the first OnUpdate refreshes at once;
	/// Disable restores this starting state.
	/// </summary>
	private float m_updateLatency  = 1f;
	private float m_updateTime     = 1f;

	public GameObject crystalFlyPrefeb;
	private List<UIMineGoldFlyEffect> m_listCrystalFly = new List<UIMineGoldFlyEffect>();

	public override UILayerController.GNBLayer GNBType()
	{
		return UILayerController.GNBLayer.ItemShop;
	}

	protected override UILayer.SceneAnimation OpenAnimation()
	{
		return UILayer.SceneAnimation.ScaleUp;
	}

	protected override UILayer.SceneAnimation CloseAnimation()
	{
		return UILayer.SceneAnimation.ScaleDown;
	}

	public override void OnLevelEnter(BlMemoryStream memoryStream)
	{
		// The stream is rewound first so the table reads its saved state from the start.
		memoryStream.SeekToBegin();
		m_table.LoadTableAllInfo(memoryStream);
	}

	public override void OnLevelExit(BlMemoryStream memoryStream)
	{
		memoryStream.SeekToBegin();
		// The stream is rewound so the save overwrites from the start rather than appending.
		m_table.SaveTableAllInfo(memoryStream);
	}

	protected override void OnAwake()
	{
		m_table = GetComponentInChildren<BlTable>();
		m_tableUser = GetComponentInChildren<UIItemShopTableUser>();

		RefreshCurrency();
		RefreshExplainText();

		m_callBack += ItemShopCallBack;
	}

	protected override void OnUpdate()
	{
		m_updateTime += Time.deltaTime;
		if (m_updateTime >= m_updateLatency)
		{
			RefreshCurrency();
			// Subtracting instead of zeroing keeps the leftover time, e.g. a 1.02 s total leaves
			// 0.02 s toward the next refresh.
			m_updateTime -= m_updateLatency;
		}
	}

	public void RefreshCurrency()
	{
		if ( null != m_gemsText)
		{
			m_gemsText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get().ToString());
		}
	}

	public void RefreshExplainText()
	{
		if ( null != m_explainText)
		{
			m_explainText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm022"));
		}
	}

	protected override void Disable()
	{
        m_updateTime = m_updateLatency;
	}

	protected void ItemShopCallBack(UILayer layer, EventLayer eventLayer)
	{
		switch (eventLayer)
		{
			case EventLayer.Closed:
			{
				// On Closed, the layer's own object is deactivated.
				m_rectTransform.gameObject.SetActive(false);
			}
			break;
		}
	}

	public RectTransform GetItemDataTransform(ItemShopType itemType)
	{
		RectTransform returnValue = null;

		if(null != m_table)
		{
			// Scans the live table cells and skips any whose visual lacks UIItemCellData. Returns
			// null when no cell currently shows the item.
			List<BlTableCell> cellList = m_table.CellList;
			int cellCount = cellList.Count;

			for (int i = 0; i < cellCount; ++i)
			{
				RectTransform cellTransform = cellList[i].DataTransform;
				UIItemCellData cellData = cellTransform.GetComponent<UIItemCellData>();

				if( null != cellData && cellData.ItemData.itemType == itemType)
				{
					returnValue = cellTransform;
					break;
				}
			}
		}
        
		return returnValue;
	}

	public RectTransform GetButtonTransformAboutItemCell(ItemShopType itemType)
	{
		RectTransform itemCellTransform = GetItemDataTransform(itemType);
		RectTransform buttonTransform = null;

		if (null != itemCellTransform)
		{
			// Uses the first Button found under the cell visual; returns null when the item has no
			// cell.
			buttonTransform = itemCellTransform.GetComponentInChildren<Button>().GetComponent<RectTransform>();
		}

		return buttonTransform;
	}

    public void PlayCrystalFlyEffect( int crystalNum )
    {
        // Ten effect objects are spawned on each call.
        for (int i= 0; i< 10; ++i )
        {
            AddNewEffectObject();
        }
        // The crystals are credited before the animation plays, so a periodic OnUpdate refresh may
        // show the new balance before the effects finish.
        BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InAppBilling, crystalNum);
        StartCoroutine( MoveToBar() );
    }

    private UIMineGoldFlyEffect AddNewEffectObject()
    {
        UIMineGoldFlyEffect effect = GameObject.Instantiate(crystalFlyPrefeb).GetComponent<UIMineGoldFlyEffect>();
        // Each effect is placed under the template's parent, at local origin and unit scale.
        effect.gameObject.transform.SetParent( crystalFlyPrefeb.transform.parent );
        effect.gameObject.transform.localScale = Vector3.one;
        effect.gameObject.transform.localPosition = Vector3.zero;

        m_listCrystalFly.Add( effect );

        return effect;
    }

    /// <summary>
    /// Every effect in the list is activated and sent toward a fixed target from a randomly offset
    /// start. After one second they are all destroyed, the list is emptied, and the balance is
    /// redrawn.
    /// </summary>
    private IEnumerator MoveToBar()
    {
        foreach( var tor in m_listCrystalFly )
        {
            tor.gameObject.SetActive( true );
            tor.SetDynamicCurrency(new Vector3(139,357), new Vector3(tor.transform.localPosition.x + Random.Range(40, -40), tor.transform.localPosition.y + Random.Range(40, -40)), false);            
        }

        yield return new WaitForSeconds(1f);

        foreach (var tor in m_listCrystalFly)
        {
            Destroy(tor.gameObject);
        }
        m_listCrystalFly.Clear();


        RefreshCurrency();
    }

    Vector2 GetItemCellSizeByIndex(int cellIndex)
    {
        // One item-row slot is scaled by the index, e.g. a 600x100 prefab plus the 5-unit gap at
        // index 3 gives (1800, 315). Crystal rows are also measured with the item-row size here.
        Vector2 cellSize = m_tableUser.m_cellItemDataPrefab.GetComponent<RectTransform>().sizeDelta + m_tableUser.DistanceOfBetweenCell();
        cellSize *= cellIndex;
        
        return cellSize;
    }

    public void SetForceOffsetPosition()
    {
        // Jumps the table to the first crystal row, using the item-row slot size to compute the
        // offset.
        int cellIndex = m_tableUser.startCrystalListIndex;

        SetForceOffsetPosition(GetItemCellSizeByIndex(cellIndex));
    }

    public void SetForceOffsetPosition(int cellIndex)
    {
        m_table.SetForceOffsetPosition(cellIndex);
    }

    public void SetForceOffsetPosition(Vector2 offsetPosition)
    {
        m_table.SetForceOffsetPosition(offsetPosition);
    }

    public void SetScrollPosition(Vector2 distance, float velocityMultiply)
    {
        m_table.SetForceScrolling(distance, velocityMultiply);
    }

    public void SetScrollPosition(int cellIndex, float velocityMultiply)
    {
        SetScrollPosition(GetItemCellSizeByIndex(cellIndex), velocityMultiply);
    }
}
