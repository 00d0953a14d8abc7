/*
 * Describes one item shop entry that grants a timed attack damage boost. It supplies a shop cell
 * with the item's name, explanation, price text, icon and button state, and carries out the
 * purchase. Price and use depend on GarleVex.Instance.shopID: shop 0 deducts gold computed in
 * RefreshData, and shop 1 deducts m_requireGems through GarleVex and Together.TGSDK. UseItem locks
 * the button and the navigation bar and closes the current layer, passing SendEffectEvent, which
 * unlocks them and activates the boost. CheckItemEnable returns false, so PreUpdateCellList drops
 * this entry from shop lists.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIItemSpecialAmmoData : UIItemData
{
    private int m_requireGems = 100; // 강화된 앰물 구매당 특정자원, 보석 요구량
    public int RequireGems // 강화된 앰물 구매당 특정자원, 보석 요구량
    {
        // Returns m_requireGems for shop 0, that value times 250 for shop 1, and 0 for any other
        // shop ID. UseItem deducts the unscaled field, not this property.
        get
        {
            if (GarleVex.Instance.shopID == 0)
            {
                return m_requireGems;
            }

            if (GarleVex.Instance.shopID == 1)
            {
                return m_requireGems * 250; // 요구량 25000, 2.5만
            }
            
            return 0;
        }
    }

    private int m_requireData = 25000; // 강화된 앰물 구매당 데이지, 자원 요구량
    public int RequireData // 강화된 앰물 구매당 데이지, 자원 요구량
    {
        get
        {
            return m_requireData;
        }
    }

    private double m_amountCurrency;
    private int m_exponentCurrency;
    
    public double AmountCurrency
    {
        set { m_amountCurrency = value; }
        get { return m_amountCurrency; }
    }

    public int ExponentCurrentcy
    {
        set { m_exponentCurrency = value; }
        get { return m_exponentCurrency; }
    }

    private ItemShopType m_itemType = ItemShopType.SpecialAmmo;
    public ItemShopType itemType { get { return m_itemType; } }

    /// <summary>
    /// Zero-based display position, read by the table users to map rows and lowered when earlier
    /// entries are removed.
    /// </summary>
    private int m_order;
    public int order
    {
        get { return m_order; }
        set { m_order = value; }
    }

    /// <summary>
    /// m_requireTotal is the gold cost, and the amount and exponent hold the same value split for
    /// display. All three stay 0 until RefreshData runs.
    /// </summary>
    private double m_requireTotal;
    private double m_requireAmount;
    private int m_requireExponent;

    /// <summary>
    /// Cleared by UseItem and set again in SendEffectEvent, so the item reports not usable while
    /// the layer is closing.
    /// </summary>
    private bool m_bButtonInteraction = true;

    public int TicketCount
    {
        get
        {
            return 0;
        }
    }

    public bool IsEnable
    {
        get { return true; }
        set { }
    }

    public UIItemSpecialAmmoData()
    {
        // The price record is looked up under Market.Google with the item type value plus one. Its
        // order is made zero-based, so a table order of 1 becomes 0.
        ItemPriceData tmpItem = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)m_itemType + 1);
        m_order = (int)tmpItem.order - 1;
    }
    
    public string ItemName(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm028"));
        return strBuilder.ToString();
    }

    public string ItemExplain(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;
        // The damage value is multiplied by 100 for display, e.g. 0.5 is shown as 50, and the
        // duration is inserted unchanged.
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm034"), BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseAttackDamage_Value).value * 100f, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseAttackDamage_Duration).value);
        return strBuilder.ToString();
    }

    public string ItemButtonContextText(StringBuilder strBuilder)
    {
        strBuilder.Length = 0;

        // The price reads 0 while the boost is already active.
        if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseAttackDamage))
        {
            strBuilder.Append("0");
        }  
        else
        {
            strBuilder.Append(BlSingleton< ExpMarkDataTable >.Instance.ValueToStringWithExponent(m_requireAmount, m_requireExponent));
        }
        
        return strBuilder.ToString();
    }

    public void RefreshData()
    {
        SystemDataTableRecord record = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseAttackDamage_RequiredGoldMultiplier);
        // The cost scales with gold per tap, e.g. 1,000 per tap with a multiplier of 30 gives
        // 30,000. CurrencyHelper then splits this into the amount and exponent used for the button
        // text.
        m_requireTotal = VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.generateTotalGoldPerTap * record.value;

        CurrencyHelper.GetTotalCurrencyToExponential(m_requireTotal, out m_requireAmount, out m_requireExponent);
    }
    public bool CheckItemUseable()
    {
        bool bIsUseable = true;
        // The item is not usable when gold is below the cost, the boost is already active, or a
        // purchase is in progress. Any shop ID other than 0 or 1 skips these checks and reports
        // usable.
        if ( GarleVex.Instance.shopID == 0)
        {
            if ( BlSingleton<GameSaveDataManager>.Instance.resource.gold < m_requireTotal || BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseAttackDamage) || m_bButtonInteraction.Equals(false))
            {
                bIsUseable = false;
            }
        }
        else if ( GarleVex.Instance.shopID == 1)
        {
            if (BlSingleton<GameSaveDataManager>.Instance.resource.gold < m_requireTotal || BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseAttackDamage) || m_bButtonInteraction.Equals(false))
            {
                bIsUseable = false;
            }
        }

        return bIsUseable;
    }

    public bool CheckItemEnable()
    {
        // PreUpdateCellList therefore removes this entry and lowers the order of every entry after
        // it.
        return false;
    }

    public void UseItem()
    {
        if (GarleVex.Instance.shopID == 0)
        {
            GameSaveDataResource resource = BlSingleton<GameSaveDataManager>.Instance.resource;
            // Gold is converted to double for the subtraction and wrapped back into ObscuredDouble
            // for storage.
            resource.gold = (ObscuredDouble)((double)resource.gold - m_requireTotal);
        }
        else if (GarleVex.Instance.shopID == 1)
        {
            // 강화된 앰물 사용, 요구량 만큼 차감
            GarleVex.Instance.Add(-m_requireGems);
            // The same gem amount goes to DataPay after the GarleVex deduction. A created order's
            // ID is handed to GarleVex.CheckPay.
            Together.TGSDK.DataPay(m_requireGems, "userData");
            Together.TGSDK.OrderCreatedCallback = (orderId, userData) =>
            {
                GarleVex.Instance.CheckPay(orderId);
            };
            Together.TGSDK.OrderCreateFailedCallback = error =>
            {
            };
        }

        m_bButtonInteraction = false;
        
        // Input is locked before Close is called, and Close receives SendEffectEvent as its
        // callback.
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = false;
        BlSingleton<UILayerController>.Instance.CurrentLayer.Close(SendEffectEvent);
        BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
    }

    private void SendEffectEvent()
    {
        m_bButtonInteraction = true;

        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;

        // This is the only place in this class where the boost is activated.
        BlSingleton<ItemManager>.Instance.Activate(HeroSkill.Type.Item_IncreaseAttackDamage);
    }

    public void SetItemIconImage(Image iconImage, UIImageList iconList)
    {
        // The icon list is indexed by the item type's integer value.
        iconImage.sprite = iconList.Images[(int)m_itemType];
    }

    public void RefreshButtonText( StringBuilder strBuilder, UIDoubleTextButton button)
    {
        button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
        button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm003"));
    }

    public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition)
    {
        // Vector2 is a struct, so this change affects only the position assigned below, not the
        // caller's value.
        buttonTextPosition.y = -9f;
        currencyIconImage.SetImageWithAlpha(1, 1f);
        button.ButtonText.alignment = TextAnchor.MiddleRight;
        button.buttonTextTM.localPosition = buttonTextPosition;
        button.secondTextTM.localPosition = buttonTitlePosition;
    }

    public void CheckButtonState(UIDoubleTextButton button)
    {
        // Image 0 is shown while the item is usable and image 1 otherwise.
        int alphaIndex = 0;

        if (CheckItemUseable() == true)
        {
            button.SetButtonInteractable(true, false);
        }
        else
        {
            button.SetButtonInteractable(false, false);
            ++alphaIndex;
        }

        button.ImageList.SetImage(alphaIndex, false, 1f);
    }

    public void OnApplicationPause(bool pauseState)
    {

    }

}
