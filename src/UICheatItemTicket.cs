/*
 * Chooses an item shop ticket type and a count from 1 to 5, then adds that many free tickets of
 * that type to the save data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICheatItemTicket : MonoBehaviour
{
    #region serializedfield variabke
    public Text itemText;
    public Text ticketCountText;
    #endregion

    #region normal variabke
    private int type = 0;
    private int ticketCount = 1;
    #endregion

    #region button event handle
    public void OnTypeButton()
    {
        type++;
        // Valid types are 0 to MAX − 1. Stepping past the last type wraps to 0, so MAX itself is
        // never used.
        if (type > (int)ItemShopType.MAX - 1)
            type = 0;
        itemText.text = ((ItemShopType)type).ToString();
    }
    public void OnCountButton()
    {
        ticketCount++;
        // A count above 5 wraps back to 1, so grants range from 1 to 5 tickets.
        if (ticketCount > 5)
            ticketCount = 1;
        ticketCountText.text = ticketCount.ToString();
    }

    public void OnGetTicket()
    {
        BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.Add(type, ticketCount);
    }
    #endregion
}
