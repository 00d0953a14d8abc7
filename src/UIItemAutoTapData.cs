/*
 * Holds the shop state for the auto-tap item and drives its cell's button. RefreshData reads the
 * current cost and free-ticket count. CheckItemUseable and CheckButtonState decide whether the
 * button can be pressed, and UseItem spends a ticket or currency and then closes the current layer
 * with SendEffectEvent as the callback. SendEffectEvent restores button input and activates the
 * auto-tapping skill. The cost unit depends on GarleVex.Instance.shopID: 0 uses crystals, and 1
 * uses the saved data resource at 250 times the table value.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIItemAutoTapData : UIItemData
{
    public UIItemAutoTapData()
        : base()
    {
        // Field initializers run before this body, so m_itemType is already AutoTap here. Its
        // price record id is the enum value plus one, and the stored order is that record's order
        // minus one.
        m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)(m_itemType + 1)).order - 1;
    }

    public double AmountCurrency { get => m_amountCurrency; set => m_amountCurrency = value; }
    public int ExponentCurrentcy { get => m_exponentCurrency; set => m_exponentCurrency = value; }
    public int RequireGems { get => m_requireGems; }
    public int RequireData { get => m_requireData; }
    public ItemShopType itemType { get => m_itemType; }
    public int TicketCount { get => m_ticket; }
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
    public int order { get => m_order; set => m_order = value; }

    /// <summary>
    /// Default cost until RefreshData reads the table. Under a shopID other than 0 or 1 it keeps
    /// its previous value.
    /// </summary>
    private int m_requireGems = 100;
    private int m_requireData = 25000;
    private ItemShopType m_itemType = ItemShopType.AutoTap;

    private double m_amountCurrency;
    private int m_exponentCurrency;

    private int m_ticket;
    private int m_order;

    /// <summary>
    /// Cleared by UseItem and set again by SendEffectEvent. While it is false, CheckItemUseable
    /// reports false under shopID 0 or 1.
    /// </summary>
    private bool m_bButtonInteraction = true;
    
    public string ItemName(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm024"));

        return strBuilder.ToString();
    }

    public string ItemExplain(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm030"),
                BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AutoTapping_Value).value,
                BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AutoTapping_Duration).value);

        return strBuilder.ToString();
    }

    public string ItemButtonContextText(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;

        // Label priority: the ticket count first (for example "x 2"), then 0 while the auto-tap
        // effect is already running, otherwise the cost.
        if (m_ticket > 0)
        {
            strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm037") + " x " + m_ticket);
        }
        else if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_AutoTapping))
        {
            strBuilder.Append("0");
        }
        else
        {
            strBuilder.Append(m_requireGems);
        }

        return strBuilder.ToString();
    }

    public void RefreshData()
    {
        // Example: a table value of 100 gives a cost of 100 crystals under shopID 0 and 25000 data
        // under shopID 1. The cast to int drops any fraction.
        SystemDataTableRecord item = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AutoTapping_RequiredCrystal);
        if (GarleVex.Instance.shopID == 0)
        {
            m_requireGems = (int)item.value;
        }
        else if (GarleVex.Instance.shopID == 1)
        {
            m_requireGems = (int)item.value * 250;
        }

        m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.AutoTap);
    }

    public bool CheckItemUseable()
    {
        bool isUseable;
        if (GarleVex.Instance.shopID == 0)
        {
            // && binds tighter than ||, so a shortfall blocks use only when no ticket is held. A
            // running auto-tap effect or a pending layer close blocks use either way. Example: 50
            // crystals, cost 100, one ticket and no effect gives usable.
            if (BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < m_requireGems && m_ticket == 0 ||
                BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_AutoTapping) || m_bButtonInteraction == false)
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
            if (BlSingleton<GameSaveDataManager>.Instance.resource.data < m_requireGems && m_ticket == 0 ||
                BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_AutoTapping) || m_bButtonInteraction == false)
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
            // Any other shopID skips every check.
            isUseable = true;
        }

        return isUseable;
    }

    public bool CheckItemEnable()
    {
        return false;
    }

    public void UseItem()
    {
        // Item when having a ticket.
        if (m_ticket > 0)
        {
            // A ticket is spent before either currency. The count is read again afterwards so
            // m_ticket matches the saved value.
            BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.UsedTicket((int)ItemShopType.AutoTap);
            m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.AutoTap);
        }
        else if (GarleVex.Instance.shopID == 0)
        {

            // If using by ticket, no consuming Crystal.
            BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(m_requireGems);
            BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetUsedCrystal(m_requireGems);
        }
        else if (GarleVex.Instance.shopID == 1)
        {
            // The cost is taken through GarleVex before the payment request for the same amount is
            // sent. The order-created callback passes the order id to GarleVex.CheckPay, and
            // assigning these callbacks replaces any handlers set earlier.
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
        // The auto-tap effect starts only here, after the layer close calls back.
        BlSingleton<ItemManager>.Instance.Activate(HeroSkill.Type.Item_AutoTapping);

        return;
    }

    public void SetItemIconImage(Image iconImage, UIImageList iconList)
    {
        // The icon list is indexed by the item's enum value.
        iconImage.sprite = iconList.Images[(int)m_itemType] as Sprite;
    }

    // ShopScene's context.
    public void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button)
    {
        button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
        button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm003"));
        return;
    }

    public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition)
    {
        // The positions arrive as copies, so these changes affect only this call. Example with the
        // cell's value position (5, -9, 0): with a ticket, the text moves to (5, -12, 0) centred
        // and the currency icon is hidden. Without one, it stays at (5, -9, 0), right aligned
        // beside the icon.
        buttonTextPosition.y = -9f;
        if (m_ticket > 0)
        {
            // Turn off to cash image
            currencyIconImage.SetImageWithAlpha(0, 0.0f);
            button.ButtonText.alignment = TextAnchor.MiddleCenter;
            buttonTextPosition.y = -12.0f;
        }
        else
        {
            currencyIconImage.SetImageWithAlpha(0, 1.0f);
            button.ButtonText.alignment = TextAnchor.MiddleRight;
        }
        button.buttonTextTM.localPosition = buttonTextPosition;
        button.secondTextTM.localPosition = buttonTitlePosition;
        return;
    }

    public void CheckButtonState(UIDoubleTextButton button)
    {
        // Image index: 0 is usable, 1 is not usable, and 2 is added when a ticket is held, so 3 is
        // a held ticket that cannot be used now.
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

        if (m_ticket > 0)
        {
            buttonState += 2;
        }

        button.ImageList.SetImage(buttonState, false);
    }

    public void OnApplicationPause(bool pauseState)
    {
        return;
    }
}
