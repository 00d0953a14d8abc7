/*
 * Popup layer that lists item-shop entries in a BlTable and shows the player's data resource
 * balance and a fixed explanation text. OnAwake finds the table and its table user among the
 * children, fills both texts and registers a callback that hides the layer's object once it has
 * closed. OnLevelEnter and OnLevelExit load and save the table's state through a memory stream
 * rewound to its start. Helpers find a cell's transform or button by item type and forward offset
 * and scroll requests to the table. PlayCrystalFlyEffect credits crystals, then animates ten
 * temporary fly objects for one second before destroying them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIItemShopDataLayer : UILayer
{
    public Text m_gemsText;
    private BlTable m_table;
    private UIItemShopDataTableUser m_tableUser;

    [SerializeField]
    private Text m_explainText;
    public GameObject crystalFlyPrefeb;

    /// <summary>
    /// Seconds between balance refreshes. m_updateTime collects frame time and starts equal to the
    /// latency, so the first OnUpdate refreshes at once.
    /// </summary>
    private float m_updateLatency = 1.0f;
    private float m_updateTime = 1.0f;
    private List<UIMineGoldFlyEffect> m_listCrystalFly = new List<UIMineGoldFlyEffect>();

    /// <summary>
    /// Current Layer Type.
    /// </summary>
    public override UILayerController.GNBLayer GNBType()
    {
        return UILayerController.GNBLayer.ItemShopData;
    }
    /// <summary>
    /// Open animation.
    /// </summary>

    protected override SceneAnimation OpenAnimation()
    {
        return SceneAnimation.ScaleUp;
    }

    /// <summary>
    /// Close animation.
    /// </summary>
    protected override SceneAnimation CloseAnimation()
    {
        return SceneAnimation.ScaleDown;
    }

    /// <summary>
    /// Call When Level Enter
    /// </summary>
    /// <param name="memoryStream"></param>
    public override void OnLevelEnter(BlMemoryStream memoryStream)
    {
        // Rewinding first makes the table read from the start of the stream, whatever position
        // earlier users left it at.
        memoryStream.SeekToBegin();
        m_table.LoadTableAllInfo(memoryStream);
    }

    /// <summary>
    /// Call When Level Exit
    /// </summary>
    /// <param name="memoryStream"></param>
    public override void OnLevelExit(BlMemoryStream memoryStream)
    {
        memoryStream.SeekToBegin();
        m_table.SaveTableAllInfo(memoryStream);
    }

    /// <summary>
    /// It is called when playing the game first.
    /// </summary>
    protected override void OnAwake()
    {
        m_table = GetComponentInChildren<BlTable>();
        m_tableUser = GetComponentInChildren<UIItemShopDataTableUser>();

        RefreshCurrency();
        RefreshExplainText();

        // ItemShopCallBack runs on layer events and acts only on the Closed event.
        m_callBack += ItemShopCallBack;
    }

    /// <summary>
    /// Called every frame; refreshes the currency text once per latency interval.
    /// </summary>
    protected override void OnUpdate()
    {
        m_updateTime += UnityEngine.Time.deltaTime;
        if (m_updateTime >= m_updateLatency)
        {
            RefreshCurrency();
            // Subtracting the latency keeps any overshoot instead of dropping it. For example,
            // 1.02 becomes 0.02, so refreshes stay about one second apart on average.
            m_updateTime -= m_updateLatency;
        }
    }

    /// <summary>
    /// 유료재화 갱신
    /// </summary>
    public void RefreshCurrency()
    {
        if (m_gemsText != null)
        {
            // The label shows resource.data rather than the crystal count, converted to a string
            // by concatenation.
            m_gemsText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, (BlSingleton<GameSaveDataManager>.Instance.resource.data) + "");
        }
    }

    public void RefreshExplainText()
    {
        if (m_explainText != null)
        {
            m_explainText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm022"));
        }
    }

    /// <summary>
    /// Called when we deacivate
    /// </summary>
    protected override void Disable()
    {
        // Resetting to the latency makes the first update after the layer becomes active again
        // refresh the balance straight away.
        m_updateTime = m_updateLatency;
    }

    /// <summary>
    /// Called by anuimation event.
    /// </summary>
    protected void ItemShopCallBack(UILayer layer, UILayer.EventLayer eventLayer)
    {
        if (eventLayer == EventLayer.Closed)
        {
            // The object is deactivated only after the close event, so the close animation can
            // finish first.
            m_rectTransform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Gets the item data transform.
    /// </summary>
    public RectTransform GetItemDataTransform(ItemShopType itemType)
    {
        // Returns the first cell whose UIItemCellData has the given item type. It returns null
        // when there is no table or no cell matches, and cells without that component are skipped.
        RectTransform result = null;
        if (m_table != null)
        {
            List<BlTableCell> cellList = m_table.CellList;
            for (int index = 0, count = cellList.Count; index < count; ++index)
            {
                RectTransform dataTransform = cellList[index].DataTransform;
                UIItemCellData cellData = dataTransform.GetComponent<UIItemCellData>();
                if (cellData != null && cellData.ItemData.itemType == itemType)
                {
                    result = dataTransform;
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Gets the button transform about item cell.
    /// </summary>
    public RectTransform GetButtonTransformAboutItemCell(ItemShopType itemType)
    {
        // Returns null when no cell matches the item type. Otherwise it returns the RectTransform
        // of the first Button under that cell.
        RectTransform itemDataTransform = GetItemDataTransform(itemType);
        RectTransform result = null;
        if (itemDataTransform != null)
        {
            result = itemDataTransform.GetComponentInChildren<Button>().GetComponent<RectTransform>();
        }
        return result;
    }

    public void PlayCrystalFlyEffect(int crystalNum)
    {
        // Each call appends ten new effect objects to m_listCrystalFly, and MoveToBar later shows
        // and destroys them.
        for (int i = 0; i < 10; i++)
        {
            AddNewEffectObject();
        }
        // The crystals are credited before the animation starts, with InAppBilling recorded as
        // their source.
        BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InAppBilling, crystalNum);
        StartCoroutine(MoveToBar());
    }

    private UIMineGoldFlyEffect AddNewEffectObject()
    {
        GameObject newObject = Instantiate(crystalFlyPrefeb) as GameObject;
        UIMineGoldFlyEffect mineFlyEffect = newObject.GetComponent<UIMineGoldFlyEffect>();
        mineFlyEffect.gameObject.transform.SetParent(crystalFlyPrefeb.transform.parent);
        mineFlyEffect.gameObject.transform.localScale = Vector3.one;
        mineFlyEffect.gameObject.transform.localPosition = Vector3.zero;
        m_listCrystalFly.Add(mineFlyEffect);
        return mineFlyEffect;
    }

    private IEnumerator MoveToBar()
    {
        foreach (UIMineGoldFlyEffect flyEffect in m_listCrystalFly)
        {
            flyEffect.gameObject.SetActive(true);

            // Each effect gets the fixed point (139, 357) and its own local position moved by a
            // random integer offset on each axis.
            flyEffect.SetDynamicCurrency(new Vector3(139, 357),  new Vector3(flyEffect.transform.localPosition.x + Random.Range(40, -40), flyEffect.transform.localPosition.y + Random.Range(40, -40)));
        }
        // After one second every object in the list is destroyed and the list is cleared. The
        // balance text is refreshed at the end.
        yield return new WaitForSeconds(1.0f);
        foreach (UIMineGoldFlyEffect flyEffect in m_listCrystalFly)
        {
            Destroy(flyEffect.gameObject);
        }
        m_listCrystalFly.Clear();
        RefreshCurrency();
    }

    private Vector2 GetItemCellSizeByIndex(int cellIndex)
    {
        // One cell step is the prefab size plus the gap between cells, scaled by the index. For
        // example, a size of (200, 100), a gap of (0, 10) and index 3 give (600, 330).
        Vector2 size = m_tableUser.m_cellItemDataPrefab.GetComponent<RectTransform>().sizeDelta + m_tableUser.DistanceOfBetweenCell();
        size *= cellIndex;
        return size;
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
        // The cell index is turned into a scroll distance with GetItemCellSizeByIndex, and the
        // table then scrolls by that distance.
        SetScrollPosition(GetItemCellSizeByIndex(cellIndex), velocityMultiply);
    }
}
