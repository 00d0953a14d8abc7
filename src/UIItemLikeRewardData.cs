/*
 * Shop entry that rewards a page like. UseItem shows a loading overlay and opens an external page.
 * When the app resumes, OnApplicationPause records the like and shows a popup whose button
 * requests reward drones carrying crystals. RefreshData sets the reward amount from the
 * LikeRewardCrystal table value, scaled by 250 when shopID is 1. Once the saved bFacebookLike flag
 * is set, the entry can no longer be used and its button text is empty.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Text;
/// <summary>
/// RequireGems and RequireData here report reward amounts, not a price.
/// </summary>
public class UIItemLikeRewardData : UIItemData {
    private int m_giftGems = 25;
    private int m_giftData = 6250;
    private ItemShopType m_itemType = ItemShopType.LikeReward;
    private double m_amountCurrency;
    private int m_exponentCurrency;
    private bool m_bButtonInteraction = true;
    /// <summary>
    /// Public, but only read through IsEnable; nothing in this class assigns it.
    /// </summary>
    public bool m_bEnable;
    private int m_order;
    /// <summary>
    /// Set by UseItem so that the next resume from pause is treated as the return from the like
    /// page.
    /// </summary>
    private bool m_bCheckLikeState;
    public UIItemLikeRewardData() {
        m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)m_itemType + 1).order - 1;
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
        get { return m_giftGems; }
    }
    public int RequireData {
        get { return m_giftData; }
    }
    public ItemShopType itemType {
        get { return m_itemType; }
    }
    public int TicketCount {
        get { return 0; }
    }
    public bool IsEnable {
        get { return m_bEnable; }
        set { }
    }
    public int order {
        get { return m_order; }
        set { m_order = value; }
    }
    public void OnApplicationPause(bool pauseState) {
        // Only a resume (pauseState false) after UseItem triggers the reward; the flag is cleared
        // first so later resumes skip this block.
        if (pauseState == false) {
            if (m_bCheckLikeState) {
                m_bCheckLikeState = false;
                UIInGameLoadingController.Hide();
                // Recording the like here makes CheckItemUseable return false and empties the
                // button text from then on.
                BlSingleton<GameSaveDataManager>.Instance.estimate.bFacebookLike = true;
                UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("itm043"), BlSingleton<StringDataTable>.Instance.Get("itm044"), BlSingleton<StringDataTable>.Instance.Get("bat007"), OnSuccessLikeButtonClick);
            }
        }
    }
    public string ItemName(StringBuilder strBuilder) {
        strBuilder.Length = 0;
        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm041"), m_giftGems);
        return strBuilder.ToString();
    }
    public string ItemExplain(StringBuilder strBuilder) {
        strBuilder.Length = 0;
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm042"));
        return strBuilder.ToString();
    }
    public string ItemButtonContextText(StringBuilder strBuilder) {
        strBuilder.Length = 0;
        if (BlSingleton<GameSaveDataManager>.Instance.estimate.bFacebookLike) {
            strBuilder.Append(string.Empty);
        } else {
            strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm051"));
        }
        return strBuilder.ToString();
    }
    public void RefreshData() {
        SystemDataTableRecord tableRecord = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.LikeRewardCrystal);
        if (GarleVex.Instance.shopID == 0) {
            m_giftGems = (int)tableRecord.value;
        } else if (GarleVex.Instance.shopID == 1) {
            // As in the other shop items, shopID 1 multiplies the table value by 250; other ids
            // keep the current amount, 25 by default.
            m_giftGems = (int)tableRecord.value * 250;
        }
    }
    public bool CheckItemUseable() {
        bool isUseable = true;
        // Unusable once the like is recorded, or while the return from the page is still awaited.
        if (BlSingleton<GameSaveDataManager>.Instance.estimate.bFacebookLike || !m_bButtonInteraction) {
            isUseable = false;
        }
        return isUseable;
    }
    public bool CheckItemEnable() {
        if (BlSingleton<GameSaveDataManager>.Instance.estimate.bFacebookLike) {
            return false;
        }
        return false;
    }
    public void UseItem() {
        UIInGameLoadingController.Show();
        // Nothing in this class sets interaction back to true; the reward continues through
        // OnApplicationPause on resume.
        m_bButtonInteraction = false;
        Application.OpenURL("https://www.facebook.com/examplegamepage");
        m_bCheckLikeState = true;
    }
    private void OnSuccessLikeButtonClick() {
        // The drones carry m_giftGems crystals as the reward; then the layer closes and the GNB
        // button image is reset.
        BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestLikeRewardDrones(DroneController.Present.Crystal, m_giftGems);
        BlSingleton<UILayerController>.Instance.CurrentLayer.Close();
        BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
    }
    public void SetItemIconImage(Image iconImage, UIImageList iconList) {
        iconImage.sprite = iconList.Images[(int)m_itemType];
    }
    public void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button) {
        button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, ItemButtonContextText(strBuilder));
        button.ButtonText.text = string.Empty;
    }
    public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition) {
        // Only the title text is shown, centred at (-2, 2), with the currency icon hidden.
        buttonTitlePosition.x = -2f;
        buttonTitlePosition.y = 2f;
        currencyIconImage.SetImageWithAlpha(0, 0f);
        button.SecondText.alignment = TextAnchor.MiddleCenter;
        button.SecondText.transform.localPosition = buttonTitlePosition;
    }
    public void CheckButtonState(UIDoubleTextButton button) {
        // Uses colour indices 4 and 5, apart from the 0 to 3 range of the priced items.
        int colorIndex = 4;
        if (CheckItemUseable()) {
            button.SetButtonInteractable(true, false);
        } else {
            button.SetButtonInteractable(false, false);
            colorIndex++;
        }
        button.ImageList.SetImage(colorIndex, false);
    }
}
