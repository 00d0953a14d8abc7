/*
 * Holds the shop state for the awaken warp item, which is bought level by level. The static
 * helpers check which saved using-item entries from 14 to 18 are present and map the highest one
 * to a level from 1 to 5. RefreshData turns the current level into the next purchase by setting
 * the next skill, its table value, the shop type and the cost, so one object shows level 1, then
 * level 2, and so on. UseItem charges crystals, or the data resource under shopID 1, and then
 * closes the current layer with SendEffectEvent as the callback. SendEffectEvent restores input
 * and activates the chosen level. At level 5 the cost becomes zero, and CheckItemUseable reports
 * false under shopID 0 or 1.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIItemAwakenWarpData : UIItemData
{
    public UIItemAwakenWarpData()
        : base()
    {
        // Field initializers run first, so the order comes from the level 1 record (enum value
        // plus one). RefreshData does not update it when it moves to a later level.
        m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)(m_itemType + 1)).order - 1;
    }

    public double AmountCurrency { get => m_amountCurrency; set => m_amountCurrency = value; }
    public int ExponentCurrentcy { get => m_exponentCurrency; set => m_exponentCurrency = value; }
    public int RequireGems { get => m_requireGems; }
    public int RequireData { get => m_requireData; }
    public ItemShopType itemType { get => m_itemType; }
    /// <summary>
    /// Always zero: this item has no free tickets.
    /// </summary>
    public int TicketCount { get => 0; }
    public bool IsEnable
    {
        get
        {
            bool checkEnable;

            checkEnable = true;

            return checkEnable;
        }
        set
        {
            ;
        }
    }
    public int order { get => m_order; set => m_order = value;  }

    /// <summary>
    /// Level 1 defaults until RefreshData reads the price table.
    /// </summary>
    private int m_requireGems = 250;
    private int m_requireData = 62500;
    private ItemShopType m_itemType = ItemShopType.AwakenWarpLv1;
    
    private double m_amountCurrency;
    private int m_exponentCurrency;
    
    private int m_order;
    /// <summary>
    /// Table value of the level about to be bought; it fills the name and explanation strings.
    /// </summary>
    private double m_awakenData;
    /// <summary>
    /// Skill that SendEffectEvent activates. RefreshData keeps it one level above the current one,
    /// up to level 5.
    /// </summary>
    private HeroSkill.Type m_nextItem;

    private bool m_bButtonInteraction = true;

    public static int getCurrentAwakenWarpLev()
    {
        int currentlevel = 0;
        // Checks from the highest id down, so the highest present entry wins: with entries 14 and
        // 16 present, the level is 3. The last branch is reached only when 14 is absent, which
        // gives 0.
        if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(18) != null) { currentlevel = 5; }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(17) != null) { currentlevel = 4; }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(16) != null) { currentlevel = 3; }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(15) != null) { currentlevel = 2; }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(14) != null) { currentlevel = 1; }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(14) == null) { currentlevel = 0; }
        
        return currentlevel;
    }
    public static int getCurrentAwakenWarpValue()
    {
        int currentlevel = 0;
        if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(18) != null)
        {
            // Checks in the same order as getCurrentAwakenWarpLev and returns that level's
            // SystemDataTable value cast to int, or 0 when no level is held.
            currentlevel = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv5).value;
        }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(17) != null)
        {
            currentlevel = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv4).value;
        }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(16) != null)
        {
            currentlevel = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv3).value;
        }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(15) != null)
        {
            currentlevel = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv2).value;
        }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(14) != null)
        {
            currentlevel = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv1).value;
        }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(14) == null)
        { currentlevel = 0; }

        return currentlevel;
    }
    public static int getCurrentAwakenWarpType()
    {
        int currentitemtype = 0;
        // Returns the id of the highest present entry, from 14 to 18, or 0 when none is present.
        if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(18) != null) { currentitemtype = 18; }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(17) != null) { currentitemtype = 17; }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(16) != null) { currentitemtype = 16; }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(15) != null) { currentitemtype = 15; }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(14) != null) { currentitemtype = 14; }
        else if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(14) == null) { currentitemtype = 0; }

        return currentitemtype;
    }
    public string ItemName(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        // Shows the default 0 until RefreshData has stored the next level's value.
        strBuilder.Append(string.Format(BlSingleton<StringDataTable>.Instance.Get("itm038"), m_awakenData));

        return strBuilder.ToString();
    }

    public string ItemExplain(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        strBuilder.Append(string.Format(BlSingleton<StringDataTable>.Instance.Get("itm039"), m_awakenData));

        return strBuilder.ToString();
    }

    public string ItemButtonContextText(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        strBuilder.Append(m_requireGems);

        return strBuilder.ToString();
    }

    public void RefreshData()
    {
        // Example: current level 2 gives next skill Level3, the Lv3 table value and shop type
        // AwakenWarpLv3. The cost is crystalPrice from record AwakenWarpLv3 plus one, times 250
        // under shopID 1. Under any other shopID the previous cost is kept.
        switch (getCurrentAwakenWarpLev())
        {
            case 0:
                m_nextItem = HeroSkill.Type.Item_AwakenWarp_Level1;
                m_awakenData = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv1).value;
                m_itemType = ItemShopType.AwakenWarpLv1;
                if (GarleVex.Instance.shopID == 0)
                {
                    m_requireGems = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)(m_itemType + 1)).crystalPrice;
                }
                else if (GarleVex.Instance.shopID == 1)
                {
                    m_requireGems = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)(m_itemType + 1)).crystalPrice * 250;
                }
                break;
            case 1:
                m_nextItem = HeroSkill.Type.Item_AwakenWarp_Level2;
                m_awakenData = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv2).value;
                m_itemType = ItemShopType.AwakenWarpLv2;
                if (GarleVex.Instance.shopID == 0)
                {
                    m_requireGems = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)(m_itemType + 1)).crystalPrice;
                }
                else if (GarleVex.Instance.shopID == 1)
                {
                    m_requireGems = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)(m_itemType + 1)).crystalPrice * 250;
                }
                break;
            case 2:
                m_nextItem = HeroSkill.Type.Item_AwakenWarp_Level3;
                m_awakenData = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv3).value;
                m_itemType = ItemShopType.AwakenWarpLv3;
                if (GarleVex.Instance.shopID == 0)
                {
                    m_requireGems = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)(m_itemType + 1)).crystalPrice;
                }
                else if (GarleVex.Instance.shopID == 1)
                {
                    m_requireGems = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)(m_itemType + 1)).crystalPrice * 250;
                }
                break;
            case 3:
                m_nextItem = HeroSkill.Type.Item_AwakenWarp_Level4;
                m_awakenData = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv4).value;
                m_itemType = ItemShopType.AwakenWarpLv4;
                if (GarleVex.Instance.shopID == 0)
                {
                    m_requireGems = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)(m_itemType + 1)).crystalPrice;
                }
                else if (GarleVex.Instance.shopID == 1)
                {
                    m_requireGems = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)(m_itemType + 1)).crystalPrice * 250;
                }
                break;
            case 4:
                m_nextItem = HeroSkill.Type.Item_AwakenWarp_Level5;
                m_awakenData = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv5).value;
                m_itemType = ItemShopType.AwakenWarpLv5;
                if (GarleVex.Instance.shopID == 0)
                {
                    m_requireGems = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)(m_itemType + 1)).crystalPrice;
                }
                else if (GarleVex.Instance.shopID == 1)
                {
                    m_requireGems = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)(m_itemType + 1)).crystalPrice * 250;
                }
                break;
            // At the top level the cost is 0 and the type stays at level 5, so the icon and texts
            // keep showing the last level.
            case 5:
                m_nextItem = HeroSkill.Type.Item_AwakenWarp_Level5;
                m_requireGems = 0;
                m_awakenData = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv5).value;
                m_itemType = ItemShopType.AwakenWarpLv5;
                break;
        }
    }

    public bool CheckItemUseable()
    {
        bool isUseable;

        if (GarleVex.Instance.shopID == 0)
        {
            // Use is blocked by a shortfall, by holding the top level, or while an earlier use
            // waits for the layer close.
            if (BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < m_requireGems ||
                getCurrentAwakenWarpLev() == 5 || m_bButtonInteraction == false)
            {
                isUseable = false;
            }
            else
            {
                isUseable = true;
            }
        }
        else if (GarleVex.Instance.shopID == 1)
        {
            if (BlSingleton<GameSaveDataManager>.Instance.resource.data < m_requireGems ||
                getCurrentAwakenWarpLev() == 5 || m_bButtonInteraction == false)
            {
                isUseable = false;
            }
            else
            {
                isUseable = true;
            }
        }
        else
        {
            // Any other shopID allows use without checks.
            isUseable = true;
        }

        return isUseable;
    }

    public bool CheckItemEnable()
    {
        return true;
    }

    public void UseItem()
    {
        if (GarleVex.Instance.shopID == 0)
        {
            BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(m_requireGems);
            BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetUsedCrystal(m_requireGems);
        }
        else if (GarleVex.Instance.shopID == 1)
        {
            // The cost is taken through GarleVex before the payment request is sent. The order id
            // from the created callback goes to GarleVex.CheckPay, and these assignments replace
            // any earlier handlers.
            GarleVex.Instance.Add(-m_requireGems);
            Together.TGSDK.DataPay(m_requireGems, "userData");
            Together.TGSDK.OrderCreatedCallback = (string orderId, string userData) =>
            {
                GarleVex.Instance.CheckPay(orderId);
            };

            Together.TGSDK.OrderCreateFailedCallback = (string error) =>
            {
                return;
            };
        }

        // Input stays off until the layer close runs SendEffectEvent.
        m_bButtonInteraction = false;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = false;
        BlSingleton<UILayerController>.Instance.CurrentLayer.Close(SendEffectEvent);
        BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
        return;
    }

    private void SendEffectEvent()
    {
        m_bButtonInteraction = true;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;
        // Activates the level stored in m_nextItem by the most recent RefreshData.
        BlSingleton<ItemManager>.Instance.Activate(m_nextItem);

        return;
    }

    public void SetItemIconImage(Image iconImage, UIImageList iconList)
    {
        // Uses the current level's shop type as the index, so the icon changes as the level rises.
        iconImage.sprite = iconList.Images[(int)m_itemType] as Sprite;
    }

    // ShopScene's context.
    public void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button)
    {
        button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
        // Once level 5 is held, the title shows the purchased string instead of the buy string.
        if (getCurrentAwakenWarpLev() == 5)
        {
            button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("purchased"));
        }
        else
        {
            button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm003"));
        }

        return;
    }

    public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition)
    {
        // There is no ticket layout for this item: the currency icon is always shown and the value
        // text is right aligned at y = -9, for example (5, -9, 0) from the cell.
        buttonTextPosition.y = -9f;
        currencyIconImage.SetImageWithAlpha(0, 1.0f);
        button.ButtonText.alignment = TextAnchor.MiddleRight;
        button.buttonTextTM.localPosition = buttonTextPosition;
        button.secondTextTM.localPosition = buttonTitlePosition;
        return;
    }

    public void CheckButtonState(UIDoubleTextButton button)
    {
        // Image 0 when usable, 1 when not; this item has no ticket images.
        int buttonState = 0;

        if (CheckItemUseable())
        {
            button.SetButtonInteractable(true, false);
        }
        else
        {
            button.SetButtonInteractable(false, false);
            buttonState++;
        }
        button.ImageList.SetImage(buttonState, false);
    }

    public void OnApplicationPause(bool pauseState)
    {
        return;
    }
}
