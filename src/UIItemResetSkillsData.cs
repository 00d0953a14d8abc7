using UnityEngine;
using UnityEngine.UI;
using System.Text;
using Together;

/// <summary>
/// Shop item that resets hero skill cooldowns; its price scales with the total remaining cooldown
/// of opened heroes.
/// </summary>
public class UIItemResetSkillsData : UIItemData
{
    private double m_amountCurrency;
    private int m_exponentCurrency;
    private HeroManager m_heroManager;
    private int m_ticket;
    private int m_order;
    private int m_requireGems = 100;
    private int m_requireData = 2500;
    private ItemShopType m_itemType = ItemShopType.ResetSkills;
    private float m_skillCoolTime = 1.0f;
    private bool m_bButtonInteraction = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="UIItemResetSkillsData"/> 
    /// </summary>
    public UIItemResetSkillsData() 
    {
        m_order = BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)m_itemType + 1).order - 1;
        // The hero manager is captured once at construction, so this object assumes the scene's
        // manager outlives it.
        m_heroManager = TZSceneHelper.Scene().HeroManager_Get();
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
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("itm006"));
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

        strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("itm010"));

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
        // Sums remaining cooldown across opened heroes whose skill is cooling down or in use, then
        // converts it to minutes.
        m_skillCoolTime = 0.0f;
        for (int index = (int)HeroScriptData.Identifier.Chick, count = (int)HeroScriptData.Identifier.Count;
             index < count; ++index)
        {
            // Heroes that are not yet opened are skipped, so they add nothing to the price.
            if ((bool)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[index] == false)
                continue;

            // Save data is indexed by identifier, while the hero manager's list is one lower, so
            // the same hero is Hero(index - 1).
            if (m_heroManager.Hero(index - 1).skill.state == HeroSkill.State.WaitingCoolTime 
                || m_heroManager.Hero(index - 1).skill.state == HeroSkill.State.UsingSkill)
            {
                m_skillCoolTime += BlSingleton<GameSaveDataManager>.Instance.hero.Data((HeroScriptData.Identifier)index).skillRemainingCoolTime;
            }
        }

        // The divisor 60 converts the summed cooldown to minutes; 150 becomes 2.5, truncated to 2
        // for the price lookup.
        m_skillCoolTime /= 60.0f;

        if (GarleVex.Instance.shopID == 0)
        {
            // The pack table maps whole minutes of total cooldown to a crystal price.
            m_requireGems = BlSingleton<GNBDataTableItemSkillCoolTimePack>.Instance.GetWithSumOfHeroesSkillCoolTime((int)m_skillCoolTime).requiredCrystal;
        }
        else if (GarleVex.Instance.shopID == 1)
        {
            // The data currency price is 250 times the crystal price for the same number of
            // minutes.
            m_requireGems = BlSingleton<GNBDataTableItemSkillCoolTimePack>.Instance.GetWithSumOfHeroesSkillCoolTime((int)m_skillCoolTime).requiredCrystal * 250;
        }

        m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.ResetSkills);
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
            if ((BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < m_requireGems && m_ticket == 0)
                || (m_skillCoolTime <= 0.1f) || !m_bButtonInteraction)
            {
                result = false;
            }
        }
        else if (GarleVex.Instance.shopID == 1)
        {
            if ((BlSingleton<GameSaveDataManager>.Instance.resource.data < m_requireGems && m_ticket == 0)
                || (m_skillCoolTime <= 0.1f) || !m_bButtonInteraction)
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
        // The ticket is used first and re-read from the store afterwards.
        if (m_ticket > 0)
        {
            BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.UsedTicket((int)ItemShopType.ResetSkills);

            m_ticket = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.ResetSkills);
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
        // Cooldowns are reset only from the close callback, after the layer has closed.
        BlSingleton<UILayerController>.Instance.CurrentLayer.Close(SendEffectEvent);
        BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(UILayerController.GNBLayer.ItemShop);
    }

    /// <summary>
    /// Restores button interaction and resets the heroes' skill cool time.
    /// </summary>
    private void SendEffectEvent()
    {
        m_bButtonInteraction = true;
        BlSingleton<UILayerController>.Instance.GNBController.IsButtonInteract = true;
        // Reset is delegated to the scene; the price paid was computed at the last refresh, not at
        // this moment.
        TZSceneHelper.Scene().ItemTempEventHandler_InitializeSkillCoolTime();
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
        string key = "itm003";
        if (m_ticket > 0)
        {
            key = "itm002";
        }
        button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, ItemButtonContextText(strBuilder));
        button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get(key));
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
        // Image index: +1 when unusable, +2 when a ticket is held.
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
