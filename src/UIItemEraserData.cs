/*
 * Sells an eraser item, paid for with a ticket from slot 2 or with a fixed currency amount; after
 * purchase the scene's kill-all-zombies handler runs. RefreshData updates only the ticket count,
 * since this item has no amount to show. Unlike the other shop items here, whether it is usable
 * also depends on the public m_bEnable flag, which IsEnable exposes. UseItem spends a ticket or
 * currency, locks the buttons and closes the current layer. SendEffectEvent then unlocks them and
 * passes this instance to the scene handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UIItemEraserData : UIItemData
{
	private double m_amountCurrency;
	private int m_exponentCurrency;
    private int m_requireGems = 100;
    private int m_requireData = 25000;
    private ItemShopType m_itemType = ItemShopType.Eraser;
	private int m_ticket;
	private int m_order;
	/// <summary>
	/// Settable through IsEnable; while false, CheckItemUseable reports false even with enough
	/// currency.
	/// </summary>
	public bool m_bEnable = true;

	private bool m_bButtonInteraction = true;

	public UIItemEraserData()
	{
		// The price-table id is the Eraser value plus one, and the order is made zero-based.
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
                // RequireGems gives 25000 on NetmarbleAOS, but the label, the usability check and
                // the payment below read m_requireGems, so they use 100 on both platforms.
                return m_requireData;
            }
            return 0;
        }
    }
    public int RequireData { get { return m_requireData; } }
    public ItemShopType itemType { get { return m_itemType; } }
	public int TicketCount { get { return m_ticket; } }
	public bool IsEnable { get { return m_bEnable; } set { m_bEnable = value; } }
	public int order { get { return m_order; } set { m_order = value; } }

	public string ItemName(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm007"));
        return strBuilder.ToString();
	}

	public string ItemExplain(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		// The explanation string is used as a format with no arguments.
		strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm011"));
		return strBuilder.ToString();
	}

	public string ItemButtonContextText(StringBuilder strBuilder)
	{
		strBuilder.Length = 0;
		// With tickets the label is the ticket word, " x " and the count; without tickets it is
		// m_requireGems, 100.
		if (m_ticket > 0)
			strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm037") + " x " + m_ticket);
		else
			strBuilder.Append(m_requireGems);
		return strBuilder.ToString();
	}

	public void RefreshData()
	{
		// Only slot 2's ticket count is refreshed; the amount fields are left as they are.
		m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount(2);
	}

	public bool CheckItemUseable()
	{
		bool available = true;

        if (GarleVex.Instance.shopID == (int)IndiePlatformType.TaptapAOS)
        {
            // && binds tighter than ||: the item is blocked when currency is below 100 and no
            // ticket is left, or while the button is locked.
            if (BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < m_requireGems && m_ticket == 0 || !m_bButtonInteraction)
                available = false;
        }
        else if (GarleVex.Instance.shopID == (int)IndiePlatformType.NetmarbleAOS)
        {
            if (BlSingleton<GameSaveDataManager>.Instance.resource.data < m_requireGems && m_ticket == 0 || !m_bButtonInteraction)
                available = false;
        }

        // m_bEnable is checked last and can only change a true result to false.
        if (available)
			available = m_bEnable;

		return available;
	}

	public bool CheckItemEnable()
	{
		return false;
	}

	public void UseItem()
	{
		// Tickets from slot 2 are spent first, and the count is read again so later display
		// matches save data.
		if (m_ticket > 0)
		{
			BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.UsedTicket(2);
			m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount(2);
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
                // Data is taken off locally, then DataPay starts an order whose created callback
                // hands the order id to CheckPay.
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

        // Buttons stay locked until the layer close finishes and SendEffectEvent runs.
        m_bButtonInteraction = false;
		BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = false;
		BlSingleton<UILayerController>.Instance.CurrentLayer.Close(SendEffectEvent);
		BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
	}

	private void SendEffectEvent()
	{
		m_bButtonInteraction = true;
		BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;
		// The handler receives this instance, not an amount.
		TZSceneHelper.Scene().ItemTempEventHandler_KillAllZombies(this);
	}

	public void SetItemIconImage(Image iconImage, UIImageList iconList)
	{
		iconImage.sprite = iconList.Images[(int)m_itemType];
	}

	public void RefreshButtonText(StringBuilder strBuilder, UIDoubleTextButton button)
	{
		string str = "itm003";
		if (m_ticket > 0)
			str = "itm002";

		button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
		button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get(str));
	}

	public void RefreshButtonState(UIImageList currencyIconImage, UIDoubleTextButton button, Vector2 buttonTextPosition, Vector2 buttonTitlePosition)
	{
		// Price layout puts y at -9 with the icon shown and text right-aligned; ticket layout
		// hides the icon, centres the text and moves it to -12. Position edits act on struct
		// copies only.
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
		// Sprite index is 0, plus 1 if not usable and plus 2 if tickets remain; usable with
		// tickets gives 2.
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
