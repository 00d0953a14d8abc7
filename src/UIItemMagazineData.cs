/*
 * Shop entry for a three-level magazine upgrade. CheckMagazineItem reads which
 * Item_IncreaseMaxBullet level is active. RefreshData turns that level into the next level to buy,
 * its price, its bonus value and the item type used for the icon. Prices come from per-level table
 * records and are multiplied by 250 when shopID is 1. Buying spends crystals or the shopID 1
 * currency and disables the buttons; on layer close, SendEffectEvent activates the chosen level.
 * Once level 3 is active the item can no longer be used.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Text;
public class UIItemMagazineData : UIItemData {
    private int m_requireGems = 100;
    private int m_requireData = 25000;
    private ItemShopType m_itemType = ItemShopType.IncreaseMagazineLv1;
    private double m_amountCurrency;
    private int m_exponentCurrency;
    private bool m_bButtonInteraction = true;
    private int m_order;
    /// <summary>
    /// The skill level that SendEffectEvent activates; RefreshData picks it from the level
    /// currently active.
    /// </summary>
    private HeroSkill.Type m_nextItem;
    /// <summary>
    /// Bonus fraction for the level on offer, shown as a percentage by ItemExplain.
    /// </summary>
    private double m_magazineData;
    public UIItemMagazineData() {
        // Sort order comes from the Google-market price record with id 5, made zero-based by
        // subtracting one.
        m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, 5).order - 1;
    }
    public double AmountCurrency {
        get { return m_amountCurrency; }
        set { m_amountCurrency = value; }
    }
    public int ExponentCurrentcy {
        get { return m_exponentCurrency; }
        set { m_exponentCurrency = value; }
    }
    public int RequireGems {
        get { return m_requireGems; }
    }
    public int RequireData {
        get { return m_requireData; }
    }
    public ItemShopType itemType {
        get { return m_itemType; }
    }
    public int TicketCount {
        get { return 0; }
    }
    public bool IsEnable {
        get { return true; }
        set { }
    }
    public int order {
        get { return m_order; }
        set { m_order = value; }
    }
    public string ItemName(StringBuilder strBuilder) {
        strBuilder.Length = 0;
        // The shown level is the active level plus one, capped at 3; with level 2 active the name
        // ends in 3, and with level 3 active it stays 3.
        int itempNameKey = CheckMagazineItem() + 1;
        if (itempNameKey > 3) {
            itempNameKey = 3;
        }
        strBuilder.AppendFormat("{0} {1} {2}", BlSingleton<StringDataTable>.Instance.Get("itm023"), BlSingleton<StringDataTable>.Instance.Get("itm036"), itempNameKey);
        return strBuilder.ToString();
    }
    public string ItemExplain(StringBuilder strBuilder) {
        strBuilder.Length = 0;
        // The stored fraction is scaled by 100, so 0.25 appears as 25.
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm029"), m_magazineData * 100d);
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm035"));
        return strBuilder.ToString();
    }
    public string ItemButtonContextText(StringBuilder strBuilder) {
        strBuilder.Length = 0;
        strBuilder.Append(m_requireGems);
        return strBuilder.ToString();
    }
    public void RefreshData() {
        // Each state offers the next level: state 0 offers level 1, state 1 offers level 2 and
        // state 2 offers level 3. State 3 keeps level 3 with a price of 0 because the highest
        // level is already active.
        switch (CheckMagazineItem()) {
        case 0:
            m_nextItem = HeroSkill.Type.Item_IncreaseMaxBullet_Level1;
            if (GarleVex.Instance.shopID == 0) {
                m_requireGems = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level1_RequiredCrystal).value;
            } else if (GarleVex.Instance.shopID == 1) {
                // Scaled price: a crystal value of 200 becomes 50000 for shopID 1; other shopIDs
                // keep the previous price.
                m_requireGems = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level1_RequiredCrystal).value * 250;
            }
            m_magazineData = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level1_Value).value;
            m_itemType = ItemShopType.IncreaseMagazineLv1;
            break;
        case 1:
            m_nextItem = HeroSkill.Type.Item_IncreaseMaxBullet_Level2;
            if (GarleVex.Instance.shopID == 0) {
                m_requireGems = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level2_RequiredCrystal).value;
            } else if (GarleVex.Instance.shopID == 1) {
                m_requireGems = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level2_RequiredCrystal).value * 250;
            }
            m_magazineData = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level2_Value).value;
            m_itemType = ItemShopType.IncreaseMagazineLv2;
            break;
        case 2:
            m_nextItem = HeroSkill.Type.Item_IncreaseMaxBullet_Level3;
            if (GarleVex.Instance.shopID == 0) {
                m_requireGems = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level3_RequiredCrystal).value;
            } else if (GarleVex.Instance.shopID == 1) {
                m_requireGems = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level3_RequiredCrystal).value * 250;
            }
            m_magazineData = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level3_Value).value;
            m_itemType = ItemShopType.IncreaseMagazineLv3;
            break;
        case 3:
            m_nextItem = HeroSkill.Type.Item_IncreaseMaxBullet_Level3;
            m_requireGems = 0;
            m_magazineData = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level3_Value).value;
            m_itemType = ItemShopType.IncreaseMagazineLv3;
            break;
        }
    }
    public bool CheckItemUseable() {
        bool isUseable = true;
        if (GarleVex.Instance.shopID == 0) {
            // No ticket path here: the item is usable only with enough crystals, with level 3 not
            // active and with no purchase pending. A shopID other than 0 or 1 leaves it usable.
            if (BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < m_requireGems || BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseMaxBullet_Level3) || !m_bButtonInteraction) {
                isUseable = false;
            }
        } else if (GarleVex.Instance.shopID == 1) {
            // For shopID 1 the funds checked are resource.data against the scaled price.
            if (BlSingleton<GameSaveDataManager>.Instance.resource.data < m_requireGems || BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseMaxBullet_Level3) || !m_bButtonInteraction) {
                isUseable = false;
            }
        }
        return isUseable;
    }
    public bool CheckItemEnable() {
        return false;
    }
    public void UseItem() {
        if (GarleVex.Instance.shopID == 0) {
            BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(m_requireGems);
            BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetUsedCrystal(m_requireGems);
        } else if (GarleVex.Instance.shopID == 1) {
            // The price is subtracted through GarleVex before DataPay, and the created callback
            // passes the order id to CheckPay.
            GarleVex.Instance.Add(-m_requireGems);
            Together.TGSDK.DataPay(m_requireGems, "userData");
            Together.TGSDK.OrderCreatedCallback = new System.Action<string, string>(delegate(string orderId, string userData) {
                GarleVex.Instance.CheckPay(orderId);
            });
            Together.TGSDK.OrderCreateFailedCallback = new System.Action<string>(delegate(string error) {
            });
        }
        switch (m_itemType) {
        case ItemShopType.IncreaseMagazineLv1:
            break;
        case ItemShopType.IncreaseMagazineLv2:
            break;
        case ItemShopType.IncreaseMagazineLv3:
            break;
        }
        m_bButtonInteraction = false;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = false;
        // SendEffectEvent runs as the close callback, so it activates whatever m_nextItem holds at
        // that moment, as set by the last RefreshData.
        BlSingleton<UILayerController>.Instance.CurrentLayer.Close(SendEffectEvent);
        BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
    }
    /// <summary>
    /// Checks from the highest level down, so the highest active level wins; returns 0 when none is
    /// active, giving a range of 0 to 3.
    /// </summary>
    private int CheckMagazineItem() {
        int state = 0;
        if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseMaxBullet_Level3)) {
            state = 3;
        } else if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseMaxBullet_Level2)) {
            state = 2;
        } else if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseMaxBullet_Level1)) {
            state = 1;
        } else if (!BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_IncreaseMaxBullet_Level1)) {
            state = 0;
        }
        return state;
    }
    /// <summary>
    /// Re-enables the shop and GNB buttons and activates the level picked by RefreshData.
    /// </summary>
    private void SendEffectEvent() {
        m_bButtonInteraction = true;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;
        BlSingleton<ItemManager>.Instance.Activate(m_nextItem);
    }
    public void SetItemIconImage(Image iconImage, UIImageList iconList) {
        iconImage.sprite = iconList.Images[(int)m_itemType];
    }
    public void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button) {
        button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
        button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm003"));
    }
    public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition) {
        // The Vector2 parameters are value copies. With no ticket state, the text always sits
        // right-aligned at y -9 and the currency icon stays visible.
        buttonTextPosition.y = -9f;
        currencyIconImage.SetImageWithAlpha(0, 1f);
        button.ButtonText.alignment = TextAnchor.MiddleRight;
        button.buttonTextTM.localPosition = buttonTextPosition;
        button.secondTextTM.localPosition = buttonTitlePosition;
    }
    public void CheckButtonState(UIDoubleTextButton button) {
        // Colour index is 0 when usable and 1 when not.
        int colorIndex = 0;
        if (CheckItemUseable()) {
            button.SetButtonInteractable(true, false);
        } else {
            button.SetButtonInteractable(false, false);
            colorIndex++;
        }
        button.ImageList.SetImage(colorIndex, false);
    }
    public void OnApplicationPause(bool pauseState) {
    }
}
