/// <summary>
/// Shop entry for a gold-mining boost item, implementing UIItemData. It prices the item from the
/// system data table, reports whether it can be bought, and spends a free ticket, crystals or the
/// shopID 1 currency. Once the shop layer has closed it activates the Item_IncreaseGoldMining
/// effect. RefreshData has to run before the text, button and useability methods, because it sets
/// the price and ticket count they read. When shopID is 1 the table price is multiplied by 250 and
/// paid through GarleVex and TGSDK. A purchase disables the item and GNB buttons until
/// SendEffectEvent, passed as the close callback, turns them back on.
/// </summary>
public class UIItemGoldProductData : UIItemData {
    private double m_amountCurrency;
    private int m_exponentCurrency;
    private int m_ticket;
    private int m_order;
    /// <summary>
    /// Default price until RefreshData overwrites it from the table; RefreshData only changes it
    /// when shopID is 0 or 1.
    /// </summary>
    private int m_requireGems = 100;
    private int m_requireData = 25000;
    private ItemShopType m_itemType = ItemShopType.IncreaseGoldProduct;
    /// <summary>
    /// UseItem clears this and SendEffectEvent sets it again, so CheckItemUseable reports false
    /// while a purchase is waiting for the layer to close.
    /// </summary>
    private bool m_bButtonInteraction = true;
    public UIItemGoldProductData() {
        // The sort position comes from the Google-market price record whose id is the item type's
        // integer value plus one, made zero-based by subtracting one; for example a record order
        // of 3 gives m_order 2.
        m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)m_itemType + 1).order - 1;
    }
    public double AmountCurrency {
        get {
            return m_amountCurrency;
        }
        set {
            m_amountCurrency = value;
        }
    }
    public int ExponentCurrentcy {
        get {
            return m_exponentCurrency;
        }
        set {
            m_exponentCurrency = value;
        }
    }
    public int RequireGems {
        get {
            return m_requireGems;
        }
    }
    public int RequireData {
        get {
            return m_requireData;
        }
    }
    public ItemShopType itemType {
        get {
            return m_itemType;
        }
    }
    public int TicketCount {
        get {
            return m_ticket;
        }
    }
    /// <summary>
    /// Always reports enabled; the setter discards its value.
    /// </summary>
    public bool IsEnable {
        get {
            return true;
        }
        set {
        }
    }
    public int order {
        get {
            return m_order;
        }
        set {
            m_order = value;
        }
    }
    public string ItemName(System.Text.StringBuilder strBuilder) {
        strBuilder.Length = 0;
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm027"));
        return strBuilder.ToString();
    }
    public string ItemExplain(System.Text.StringBuilder strBuilder) {
        strBuilder.Length = 0;
        // The table value is a fraction, so it is scaled by 100 before formatting; for example 0.5
        // is shown as 50.
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm033"), (object)(BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseGoldMining_Value).value * 100d));
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm035"));
        return strBuilder.ToString();
    }
    public string ItemButtonContextText(System.Text.StringBuilder strBuilder) {
        strBuilder.Length = 0;
        // Text priority: the ticket count comes first, then "0" while the gold boost is already
        // running, and otherwise the gem price.
        if (m_ticket > 0) {
            strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm037") + " x " + m_ticket);
        } else if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseGoldMining)) {
            strBuilder.Append("0");
        } else {
            strBuilder.Append(m_requireGems);
        }
        return strBuilder.ToString();
    }
    public void RefreshData() {
        SystemDataTableRecord tableRecord = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseGoldMining_RequiredCrystal);
        if (GarleVex.Instance.shopID == 0) {
            m_requireGems = (int)tableRecord.value;
        } else if (GarleVex.Instance.shopID == 1) {
            // For shopID 1 the crystal value is multiplied by 250, so a table value of 100 gives a
            // price of 25000; any other shopID keeps the previous price.
            m_requireGems = (int)tableRecord.value * 250;
        }
        // Free tickets are counted under key 10; UseItem spends tickets from the same key.
        m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount(10);
    }
    public bool CheckItemUseable() {
        // Stays true when shopID is neither 0 nor 1.
        bool isUseable = true;
        if (GarleVex.Instance.shopID == 0) {
            // Because && binds tighter than ||, the item is blocked when crystals are short and no
            // ticket is held, or when the gold boost is already active, or while a purchase is
            // pending. For example, with 80 crystals, a price of 100 and one ticket, it stays
            // usable.
            if (BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < m_requireGems && m_ticket == 0  || BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseGoldMining) || !m_bButtonInteraction) {
                isUseable = false;
            }
        } else if (GarleVex.Instance.shopID == 1) {
            // Same rule, but for shopID 1 the funds checked are resource.data against the scaled
            // price.
            if (BlSingleton<GameSaveDataManager>.Instance.resource.data < m_requireGems && m_ticket == 0  || BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseGoldMining) || !m_bButtonInteraction) {
                isUseable = false;
            }
        }
        return isUseable;
    }
    public bool CheckItemEnable() {
        return false;
    }
    public void UseItem() {
        // A ticket is spent before any currency, and the count is read again so the button text
        // shows the tickets that remain.
        if (m_ticket > 0) {
            BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.UsedTicket(10);
            m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount(10);
        } else if (GarleVex.Instance.shopID == 0) {
            BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(m_requireGems);
            BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetUsedCrystal(m_requireGems);
        } else if (GarleVex.Instance.shopID == 1) {
            // The amount is subtracted locally through GarleVex before DataPay is called. The
            // created callback passes the order id to CheckPay, and the failure callback has an
            // empty body.
            GarleVex.Instance.Add(-m_requireGems);
            Together.TGSDK.DataPay(m_requireGems, "userData");
            Together.TGSDK.OrderCreatedCallback = new System.Action<string, string>(delegate(string orderId, string userData) {
                GarleVex.Instance.CheckPay(orderId);
            });
            Together.TGSDK.OrderCreateFailedCallback = new System.Action<string>(delegate(string error) {
            });
        }
        // Interaction is disabled here, and SendEffectEvent is passed to Close, so the effect is
        // activated only after the layer has closed.
        m_bButtonInteraction = false;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = false;
        BlSingleton<UILayerController>.Instance.CurrentLayer.Close(SendEffectEvent);
        BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
    }
    /// <summary>
    /// Runs as the close callback: it re-enables both buttons, activates the gold-mining effect and
    /// initialises the mine factory UI again.
    /// </summary>
    private void SendEffectEvent() {
        m_bButtonInteraction = true;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;
        BlSingleton<ItemManager>.Instance.Activate(HeroSkill.Type.Item_IncreaseGoldMining);
        BlSingleton<UIMineFactoryManager>.Instance.Initialize();
    }
    public void SetItemIconImage(UnityEngine.UI.Image iconImage, UIImageList iconList) {
        // The sprite list is indexed directly by the ItemShopType value.
        iconImage.sprite = iconList.Images[(int)m_itemType];
    }
    public void RefreshButtonText(System.Text.StringBuilder strBuilder, UIDoubleTextButton button) {
        string textKey = "itm003";
        if (m_ticket > 0) {
            textKey = "itm002";
        }
        button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
        button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get(textKey));
    }
    public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, UnityEngine.Vector2 buttonTextPosition, UnityEngine.Vector2 buttonTitlePosition) {
        // The Vector2 parameters are value copies, so these edits only affect the positions
        // assigned at the end of this method.
        buttonTextPosition.y = -9f;
        // With tickets the currency icon is hidden and the text is centred at y -12; otherwise the
        // icon shows and the text is right-aligned at y -9.
        if (m_ticket > 0) {
            currencyIconImage.SetImageWithAlpha(0, 0f);
            button.ButtonText.alignment = UnityEngine.TextAnchor.MiddleCenter;
            buttonTextPosition.y = -12f;
        } else {
            currencyIconImage.SetImageWithAlpha(0, 1f);
            button.ButtonText.alignment = UnityEngine.TextAnchor.MiddleRight;
        }
        button.buttonTextTM.localPosition = buttonTextPosition;
        button.secondTextTM.localPosition = buttonTitlePosition;
    }
    public void CheckButtonState(UIDoubleTextButton button) {
        // Colour index is 0 plus 1 when not usable plus 2 when tickets are held, giving 0 to 3;
        // for example, unusable with a ticket gives 3.
        int colorIndex = 0;
        if (CheckItemUseable()) {
            button.SetButtonInteractable(true, false);
        } else {
            button.SetButtonInteractable(false, false);
            colorIndex++;
        }
        if (m_ticket > 0) {
            colorIndex += 2;
        }
        button.ImageList.SetImage(colorIndex, false);
    }
    public void OnApplicationPause(bool pauseState) {
    }
}
