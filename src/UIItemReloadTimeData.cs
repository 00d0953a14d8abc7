using UnityEngine;
using UnityEngine.UI;
using System.Text;
using Together;

/// <summary>
/// Shop item that buys the reload time reduction boost; the price comes from the item price table.
/// </summary>
public class UIItemReloadTimeData : UIItemData
{
    private double m_amountCurrency;
    private int m_exponentCurrency;
    private int m_ticket;
    private int m_order;
    private int m_requireGems = 100;
    private int m_requireData = 25000;
    private ItemShopType m_itemType = ItemShopType.DecreaseReloadTime;
    private bool m_bButtonInteraction = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="UIItemReloadTimeData"/> class.
    /// </summary>
    public UIItemReloadTimeData() 
    {
        // Type plus one and order minus one convert between the table's one-based keys and the
        // zero-based enum and cell order.
        m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)m_itemType + 1).order - 1;

    
    }

    /// <summary>
    /// Gets or sets value that is computed from real current value.
    /// </summary>
    public double AmountCurrency
    {
        get { return m_amountCurrency; }
        set { m_amountCurrency = value; }
    }

    /// <summary>
    /// Gets or sets exponent float param of fixed number.
    /// </summary>
    public int ExponentCurrentcy
    {
        get { return m_exponentCurrency; }
        set { m_exponentCurrency = value; }
    }

    /// <summary>
    /// Gets item crystal amount.
    /// </summary>
    public int RequireGems
    {
        get { return m_requireGems; }
    }

    public int RequireData
    {
        get { return m_requireData; }
    }

    /// <summary>
    /// Gets item type.
    /// </summary>
    public ItemShopType itemType
    {
        get { return m_itemType; }
    }

    /// <summary>
    /// Gets item ticket count.
    /// </summary>
    public int TicketCount
    {
        get { return m_ticket; }
    }

    /// <summary>
    /// Gets and Sets item is enable.
    /// </summary>
    public bool IsEnable
    {
        get { return true; }
        set { /* Empty. */ }
    }

    /// <summary>
    /// Gets and Sets item order.
    /// </summary>
    public int order
    {
        set { m_order = value;}
        get { return m_order;}
    }

    /// <summary>
    /// Item name.
    /// </summary>
    /// <param name="strBuilder">
    /// Result of translation.
    /// </param>
    /// <returns>
    /// </returns>
    public string ItemName(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm025"));
        return strBuilder.ToString();
    }

    /// <summary>
    /// Item explain.
    /// </summary>
    /// <param name="strBuilder">
    /// Result of translation.
    /// </param>
    /// <returns>
    /// </returns>
    public string ItemExplain(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;

        // The stored reduction is a fraction shown as a percentage, e.g. 0.2 shows as 20.
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm031"), 
                                BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_DecreaseReloadTime_Value).value * 100.0);
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm035"));

        return strBuilder.ToString();
    }


    /// <summary>
    /// Item button context.
    /// </summary>
    /// <param name="strBuilder">
    /// Result of translation.
    /// </param>
    /// <returns>
    /// </returns>
    public string ItemButtonContextText(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        if (m_ticket > 0)
        {
            strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm037") + " x " + m_ticket);
        }
        else
        {
            strBuilder.Append(m_requireGems);
        }

        return strBuilder.ToString();
    }

    /// <summary>
    /// Refresh item data.
    /// </summary>
    public void RefreshData()
    {
        if (GarleVex.Instance.shopID == 0)
        {
            // For shopID 0 the crystal price is taken straight from the price table.
            m_requireGems = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)m_itemType + 1).crystalPrice;
        }
        else if (GarleVex.Instance.shopID == 1)
        {
            // For shopID 1 the data price is 250 times the crystal price, e.g. 40 becomes 10000.
            m_requireGems = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)m_itemType + 1).crystalPrice * 250;
        }

        m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.DecreaseReloadTime);
    }

    /// <summary>
    /// Determines whether the this instance is enable.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance is enable; otherwise, <c>false</c>.
    /// </returns>
    public bool CheckItemUseable()
    {
        bool result = true;

        if (GarleVex.Instance.shopID == 0)
        {
            // Blocked when the player cannot pay, when the boost is already active, or while the
            // layer is closing.
            if ((BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < m_requireGems && m_ticket == 0)
                || BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_DecreaseReloadTime) ||
                !m_bButtonInteraction)
            {
                result = false;
            }
        }
        else if (GarleVex.Instance.shopID == 1)
        {
            if ((BlSingleton<GameSaveDataManager>.Instance.resource.data < m_requireGems && m_ticket == 0)
                || BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_DecreaseReloadTime) ||
                !m_bButtonInteraction)
            {
                result = false;
            }
        }

        return result;
    }

    /// <summary>
    /// Determines whether the this instance is enable.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance is enable; otherwise, <c>false</c>.
    /// </returns>
    public bool CheckItemEnable()
    {
        bool retValue = true;

        return retValue;
    }

    /// <summary>
    /// Spawning item.
    /// </summary>
    public void UseItem()
    {
        if (m_ticket > 0)
        {
            BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.UsedTicket((int)ItemShopType.DecreaseReloadTime);

            m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.DecreaseReloadTime);
        }
        else
        {
            //GameSave에서 차감한다
            if (GarleVex.Instance.shopID == 0)
            {
                BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(m_requireGems);
                BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetUsedCrystal(m_requireGems);
            }
            else if (GarleVex.Instance.shopID == 1)
            {
                // Data is deducted locally first and then reported through the payment call; the
                // created-order callback confirms it by order id.
                GarleVex.Instance.Add(-m_requireGems);
                TGSDK.DataPay(m_requireGems, "userData");

                TGSDK.OrderCreatedCallback = (string orderId, string userData) => {
                    GarleVex.Instance.CheckPay(orderId);
                };

                TGSDK.OrderCreateFailedCallback = (string error) => {

                };
            }
        }

        //아이템 사용중에 할 수 없다
        m_bButtonInteraction = false;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = false;
        BlSingleton<UILayerController>.Instance.CurrentLayer.Close(SendEffectEvent);
        BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
    }

    /// <summary>
    /// Restores button interaction and activates the item effect.
    /// </summary>
    private void SendEffectEvent()
    {
        m_bButtonInteraction = true;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;
        BlSingleton<ItemManager>.Instance.Activate(HeroSkill.Type.Item_DecreaseReloadTime);
    }


    /// <summary>
    /// Sets the item icon image.
    /// </summary>
    public void SetItemIconImage(Image iconImage, UIImageList iconList)
    {
        iconImage.sprite = iconList.Images[(int)m_itemType];
    }

    /// <summary>
    /// Refreshes the button text.
    /// </summary>
    public void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button)
    {
        string key = "itm003"; // Tab button Tap text
        if (m_ticket > 0)
        {
            key = "itm002";
        }
        button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
        button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get(key));
        if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_DecreaseReloadTime))
        {
            button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("purchased"));
        }
    }

    /// <summary>
    /// Refreshes the button state.
    /// </summary>
    public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition)
    {
        buttonTextPosition.y = -9.0f;
        if (m_ticket > 0)
        {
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
    }

    /// <summary>
    /// Checks the state of the button.
    /// </summary>
    public void CheckButtonState(UIDoubleTextButton button)
    {
        // The state image index combines unusable (+1) and ticket (+2) into 0 to 3.
        int stateImageIndex = 0;
        if (CheckItemUseable())
        {
            button.SetButtonInteractable(true);
        }
        else
        {
            button.SetButtonInteractable(false);
            stateImageIndex += 1;
        }

        if (m_ticket > 0)
        {
            stateImageIndex += 2;
        }

        button.ImageList.SetImage(stateImageIndex, false);
    }

    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="pauseState">If set to <c>true</c> pause state.</param>
    public void OnApplicationPause(bool pauseState)
    {

    }
}
