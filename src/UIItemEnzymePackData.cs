/*
 * Sells a pack of enzyme currency scaled to the player's current stage tier, paid for with a
 * ticket from slot 0 or else with crystals or data, depending on the platform shop id. RefreshData
 * reads the pack's value and exponent from GNBDataTableItemEnzymePack and the ticket count from
 * save data, and the display methods and UseItem rely on those cached fields. UseItem spends a
 * ticket or currency, locks the buttons and closes the current layer with SendEffectEvent as
 * callback. SendEffectEvent then unlocks the buttons and hands the cached amount to the scene.
 * Button sprite, text and layout change depending on whether tickets remain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UIItemEnzymePackData : UIItemData
{
	private double m_amountCurrency;
	private int m_exponentCurrency;
    private int m_requireGems = 100;
    private int m_requireData = 25000;
    /// <summary>
    /// No initializer, so this holds the enum's zero-valued member; the constructor, itemType and
    /// the icon lookup all use that value.
    /// </summary>
    private ItemShopType m_itemType;
	private int m_ticket;
	private int m_order;

	private bool m_bButtonInteraction = true;

	public UIItemEnzymePackData()
	{
		// The price-table id is the ItemShopType value plus one, and the stored order is made
		// zero-based.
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
                // On NetmarbleAOS the price is m_requireData, 25000, instead of 100; other shop
                // ids get 0.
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
		strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm004"));
		return strBuilder.ToString();
	}

	public string ItemExplain(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		// The amount comes from the value and exponent cached by RefreshData; before that first
		// call it reads 0 with exponent 0.
		strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm008"), 
			BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(m_amountCurrency, m_exponentCurrency));
		return strBuilder.ToString();
	}

	public string ItemButtonContextText(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		// With tickets the label is the ticket word, " x " and the count, such as "… x 3"; without
		// tickets it shows the platform price from RequireGems.
		if (m_ticket > 0)
			strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm037") + " x " + m_ticket);
		else
			strBuilder.Append(RequireGems);
		return strBuilder.ToString();
	}

	public void RefreshData()
	{
		// The current stage tier picks the record, so the pack size grows or shrinks with the
		// player's tier.
		GNBDataTableItemEnzymePackRecord record = BlSingleton<GNBDataTableItemEnzymePack>.Instance.Get((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);

		m_amountCurrency = record.value;
		m_exponentCurrency = record.exponent;
		// Ticket slot 0 belongs to this pack; UseItem spends from the same slot.
		m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount(0);
	}

	public bool CheckItemUseable()
	{
		bool available = true;

        if (GarleVex.Instance.shopID == (int)IndiePlatformType.TaptapAOS)
        {
            // && binds tighter than ||, so the item is blocked when currency is short and no
            // ticket is left, or whenever the button is locked; 50 crystals with one ticket stays
            // usable. Shop ids not handled here stay usable.
            if (BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < RequireGems && m_ticket == 0 || !m_bButtonInteraction)
                available = false;
        }
        else if (GarleVex.Instance.shopID == (int)IndiePlatformType.NetmarbleAOS)
        {
            if (BlSingleton<GameSaveDataManager>.Instance.resource.data < RequireGems && m_ticket == 0 || !m_bButtonInteraction)
                available = false;
        }

        return available;
	}

	public bool CheckItemEnable()
	{
		return true;
	}

	public void UseItem()
	{
		// Tickets are spent before currency; the count is read again after UsedTicket so the
		// cached field matches save data.
		if (m_ticket > 0)
		{
			BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.UsedTicket(0);
			m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount(0);
		}
		else
		{
            if (GarleVex.Instance.shopID == (int)IndiePlatformType.TaptapAOS)
            {
                BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(RequireGems);
                BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetUsedCrystal(RequireGems);
            }
            else if (GarleVex.Instance.shopID == (int)IndiePlatformType.NetmarbleAOS)
            {
                // Data is taken off locally before DataPay is called, and OrderCreatedCallback
                // passes the created order id to CheckPay. Both callbacks are set again on every
                // purchase.
                GarleVex.Instance.Add(-RequireGems);
                Together.TGSDK.DataPay(RequireGems, "userData");
                Together.TGSDK.OrderCreatedCallback = (orderId, userData) =>
                {
                    GarleVex.Instance.CheckPay(orderId);
                };
                Together.TGSDK.OrderCreateFailedCallback = (error) =>
                {
                };
            }
        }

		// This button and the GNB bar stay locked until the closing layer calls SendEffectEvent.
		m_bButtonInteraction = false;
		BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = false;
		BlSingleton<UILayerController>.Instance.CurrentLayer.Close(SendEffectEvent);
		BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
	}

	private void SendEffectEvent()
	{
		m_bButtonInteraction = true;
		BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;
		// The scene receives the amount cached at the last RefreshData.
		TZSceneHelper.Scene().ItemTempEventHandler_EnzymePack(m_amountCurrency, m_exponentCurrency);
	}

	public void SetItemIconImage(Image iconImage, UIImageList iconList)
	{
		iconImage.sprite = iconList.Images[(int)m_itemType];
	}

	public void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button)
	{
		// The title key is itm002 when tickets remain and itm003 otherwise.
		string str = "itm003";
		if (m_ticket > 0)
			str = "itm002";

		button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
		button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get(str));
	}

	public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition)
	{
		// The default y of -9 goes with a visible currency icon and right-aligned price; with
		// tickets the icon is hidden, the text centred and moved down to -12.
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
		// Sprite index is 0, plus 1 when not usable, plus 2 when tickets remain, giving 0–3;
		// unusable with a ticket gives 3.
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
