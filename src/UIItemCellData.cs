/*
 * Unity component for one shop row that links a UIItemData object to its icon, name text,
 * explanation text and double-text button. SetItemType must run first to assign the data. After
 * that, Update refreshes the data, texts and button layout every half second and the button's
 * enabled state every frame. OnUseButtonClick checks the tutorial and the item's own usability
 * check, uses the item, and then saves both data managers.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIItemCellData : MonoBehaviour
{
    public UIItemData ItemData { get => m_itemData; }

    private Image m_cellIcon;
    
    public UIDoubleTextButton m_cellButton;
    public UIImageList m_buttonCurrencyIcon;

    private Text m_cellNameText;
    private Text m_cellExplainText;

    private UIImageList m_itemImageList;

    private UIItemData m_itemData;

    private float m_updateInfoTimer = 0.0f;

    /// <summary>
    /// Shared buffer for every text the item builds; the item methods shown clear it before each
    /// use.
    /// </summary>
    private StringBuilder m_strBuilder = new StringBuilder();

    /// <summary>
    /// Passed to the item on every refresh. The item receives Vector2 copies, so these stored
    /// values stay unchanged.
    /// </summary>
    private Vector3 m_buttonValuePosition = new Vector3(5.0f, -9.0f, 0.0f);
    private Vector3 m_buttonTitlePosition = new Vector3(0.0f, 22.0f, 0.0f);

    private float m_updateInfoLatency = 0.5f;
    
    private void Awake()
    {
        // Takes the second Image and the first two Text components in hierarchy order, so the
        // prefab must keep that order.
        m_cellIcon = GetComponentsInChildren<Image>()[1];

        Text[] texts = GetComponentsInChildren<Text>();
        m_cellNameText = texts[0];
        m_cellExplainText = texts[1];

        return;
    }

    private void Update()
    {
        // Example: two frames of 0.3 s bring the timer to 0.6, which triggers a refresh and leaves
        // 0.1, so the remainder carries over. m_itemData must be set by SetItemType before the
        // first refresh runs.
        m_updateInfoTimer += Time.deltaTime;
        if (m_updateInfoTimer >= m_updateInfoLatency)
        {
            RefreshData();
            RefreshAllText();
            RefreshButtonState();
            m_updateInfoTimer -= m_updateInfoLatency;
        }
        CheckButtonState();
        return;
    }

    private void OnDisable()
    {
        // Pre-filling the timer makes the first Update after re-enabling refresh straight away.
        m_updateInfoTimer = m_updateInfoLatency;
    }

    private void OnApplicationPause(bool pauseState)
    {
        if (m_itemData != null)
        {
            m_itemData.OnApplicationPause(pauseState);
        }

        return;
    }

    public void SetItemType(UIItemData data, UIImageList iconImage)
    {
        m_itemData = data;
        m_itemImageList = iconImage;

        RefreshData();
        CheckButtonState();
        RefreshAllText();

        m_itemData.SetItemIconImage(m_cellIcon, m_itemImageList);

        RefreshButtonState();

        return;
    }

    public void OnUseButtonClick()
    {
        if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.SelectShopTableItem, m_itemData.itemType) == false)
        {
            return;
        }

        if (m_itemData.CheckItemUseable() == false)
        {
            return;
        }
        
        // The usage counter is sent only when no free ticket covers this use.
        if (m_itemData.TicketCount <= 0)
        {
            System.Collections.Generic.Dictionary<string, string> s = new System.Collections.Generic.Dictionary<string, string>();
            s.Add("item_type", m_itemData.itemType.ToString());
            Together.TGSDK.SendCounter("use_item", XUPorterJSON.MiniJsonExtensions.toJson(s));
            UnityEngine.Debug.Log("tgsdk send item counter");
        }

        m_itemData.UseItem();

        // Read again at once so the button shows the spent currency or ticket before the next
        // timed refresh; both managers then save the change.
        m_itemData.RefreshData();
        RefreshButtonState();

        BlSingleton<GameSaveDataManager>.Instance.FileSave();
        BlSingleton<StatisticsDataManager>.Instance.FileSave();

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1.0f, false, 1.0f);
        CheckButtonState();
        return;
    }

    private void RefreshData()
    {
        ItemShopType type = m_itemData.itemType;

        m_itemData.RefreshData();

        // The icon is swapped only when RefreshData changed the shop type, as the awaken warp item
        // does when its level rises.
        if (type != m_itemData.itemType)
        {
            m_itemData.SetItemIconImage(m_cellIcon, m_itemImageList);
        }

        return;
    }

    private void CheckButtonState()
    {
        if (m_itemData != null)
        {
            m_itemData.CheckButtonState(m_cellButton);
        }

        return;
    }

    private void RefreshAllText()
    {
        RefreshNameText();
        RefreshExplainText();

        return;
    }
    private void RefreshNameText()
    {
        m_cellNameText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, m_itemData.ItemName(m_strBuilder));

        return;
    }

    private void RefreshExplainText()
    {
        m_cellExplainText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_B, m_itemData.ItemExplain(m_strBuilder));

        return;
    }

    private void RefreshButtonState()
    {
        m_itemData.RefreshButtonText(m_strBuilder, m_cellButton);
        m_itemData.RefreshButtonState(m_buttonCurrencyIcon, m_cellButton, m_buttonValuePosition, m_buttonTitlePosition);
    }
}
