/*
 * Sells a tier-scaled gold pack, paid for with a ticket from slot 1 or else with crystals or data,
 * depending on the platform shop id. RefreshData caches the pack's value and exponent from
 * GNBDataTableItemGoldPack for the current stage tier, together with the ticket count. Both the
 * explanation text and the reward passed to the scene come from that cache. UseItem spends a
 * ticket or currency, locks this button and the GNB bar, and closes the current layer.
 * SendEffectEvent runs when the close finishes, unlocks both and calls the scene's gold pack
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UIItemGoldPackData : UIItemData
{
	private double m_amountCurrency;
	private int m_exponentCurrency;
    private int m_requireGems = 100;
    private int m_requireData = 25000;
    private ItemShopType m_itemType = ItemShopType.GoldPack;
	private int m_ticket;
	private int m_order;

	private bool m_bButtonInteraction = true;

	public UIItemGoldPackData()
	{
		// The price-table id is the GoldPack value plus one; the stored order is the table order
		// minus one.
		m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)m_itemType + 1).order - 1;
	}

	public double AmountCurrency { get { return m_amountCurrency; } set { m_amountCurrency = value; } }
	public int ExponentCurrentcy { get { return m_exponentCurrency; } set { m_exponentCurrency = value; } }
    public int RequireGems
    {
        get
        {
            if (GarleVex.Instance.shopID == (int)IndiePlatformType.TaptapAOS)
            {
                return m_requireGems;
            }
            else if (GarleVex.Instance.shopID == (int)IndiePlatformType.NetmarbleAOS)
            {
                // RequireGems returns 25000 here on NetmarbleAOS, but the label, the usability
                // check and UseItem read m_requireGems directly, which is 100.
                return m_requireData;
            }
            return 0;
        }
    }
    public int RequireData { get { return m_requireData; } }
    public ItemShopType itemType { get { return m_itemType; } }
	public int TicketCount { get { return m_ticket; } }
	public bool IsEnable { get { return true; } set { return; } }
	public int order { get { return m_order; } set { m_order = value; } }

	public string ItemName(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm005"));
		return strBuilder.ToString();
	}

	public string ItemExplain(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		// The value and exponent are formatted together by ExpMarkDataTable; they stay 0 until
		// RefreshData has run.
		strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm009"), 
			BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(m_amountCurrency, m_exponentCurrency));
		return strBuilder.ToString();
	}

	public string ItemButtonContextText(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		// With tickets left the label reads the ticket word, " x " and the count, such as "… x 2";
		// otherwise it reads m_requireGems.
		if (m_ticket > 0)
			strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm037") + " x " + m_ticket);
		else
			strBuilder.Append(m_requireGems);
		return strBuilder.ToString();
	}

	public void RefreshData()
	{
		// The stage tier selects the record, so a higher tier can give a different gold amount.
		GNBDataTableItemGoldPackRecord record = BlSingleton<GNBDataTableItemGoldPack>.Instance.Get((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);

		m_amountCurrency = record.value;
		m_exponentCurrency = record.exponent;
		// Slot 1 is the gold pack's ticket slot, the same one UseItem spends.
		m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount(1);
	}

	public bool CheckItemUseable()
	{
		bool available = true;

        if (GarleVex.Instance.shopID == (int)IndiePlatformType.TaptapAOS)
        {
            // && binds tighter than ||: the item is blocked when currency is under 100 with no
            // tickets, or while the button is locked. Any other shop id leaves it usable.
            if (BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < m_requireGems && m_ticket == 0 || !m_bButtonInteraction)
                available = false;
        }
        else if (GarleVex.Instance.shopID == (int)IndiePlatformType.NetmarbleAOS)
        {
            if (BlSingleton<GameSaveDataManager>.Instance.resource.data < m_requireGems && m_ticket == 0 || !m_bButtonInteraction)
                available = false;
        }

        return available;
	}

	public bool CheckItemEnable()
	{
		return false;
	}

	public void UseItem()
	{
		// A ticket is used before any currency, and the count is read again so the label and
		// sprite update.
		if (m_ticket > 0)
		{
			BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.UsedTicket(1);
			m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount(1);
		}
		else
		{
            if (GarleVex.Instance.shopID == (int)IndiePlatformType.TaptapAOS)
            {
                BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(m_requireGems);
                BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetUsedCrystal(m_requireGems);
            }
            else if (GarleVex.Instance.shopID == (int)IndiePlatformType.NetmarbleAOS)
            {
                // The local data balance drops by 100 before DataPay, and the created order's id
                // goes to CheckPay.
                GarleVex.Instance.Add(-m_requireGems);
                Together.TGSDK.DataPay(m_requireGems, "userData");
                Together.TGSDK.OrderCreatedCallback = (orderId, userData) =>
                {
                    GarleVex.Instance.CheckPay(orderId);
                };
                Together.TGSDK.OrderCreateFailedCallback = (error) =>
                {
                };
            }
        }

		// Locking here stops a second purchase until SendEffectEvent runs after the layer closes.
		m_bButtonInteraction = false;
		BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = false;
		BlSingleton<UILayerController>.Instance.CurrentLayer.Close(SendEffectEvent);
		BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
	}

	private void SendEffectEvent()
	{
		m_bButtonInteraction = true;
		BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;
		// Gold granted is the value and exponent cached at the last RefreshData, not a fresh table
		// read.
		TZSceneHelper.Scene().ItemTempEventHandler_GoldPack(m_amountCurrency, m_exponentCurrency);
	}

	public void SetItemIconImage(Image iconImage, UIImageList iconList)
	{
		iconImage.sprite = iconList.Images[(int)m_itemType];
	}

	public void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button)
	{
		// The title key switches from itm003 to itm002 when tickets are available.
		string str = "itm003";
		if (m_ticket > 0)
			str = "itm002";

		button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
		button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get(str));
	}

	public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition)
	{
		// Starts at y -9 for the price-and-icon layout; the ticket case hides the icon, centres
		// the text and moves it to -12. Only local copies of the positions change.
		buttonTextPosition.y = -9;
		if (m_ticket > 0)
		{
			currencyIconImage.SetImageWithAlpha(0, 0);
			button.ButtonText.alignment = TextAnchor.MiddleCenter;
			buttonTextPosition.y = -12;
		}
		else
		{
			currencyIconImage.SetImageWithAlpha(0, 1);
			button.ButtonText.alignment = TextAnchor.MiddleRight;
		}
		button.buttonTextTM.localPosition = buttonTextPosition;
		button.secondTextTM.localPosition = buttonTitlePosition;
	}

	public void CheckButtonState(UIDoubleTextButton button)
	{
		// Sprite index is 0, plus 1 when unusable, plus 2 with tickets, so the four sprites 0–3
		// cover every case.
		int imageIndex = 0;

		if (CheckItemUseable())
			button.SetButtonInteractable(true);
		else
		{
			button.SetButtonInteractable(false);
			imageIndex += 1;
		}

		if (m_ticket > 0)
			imageIndex += 2;

		button.ImageList.SetImage(imageIndex, false, 1);
	}

	public void OnApplicationPause(bool pauseState)
	{
	}
}
