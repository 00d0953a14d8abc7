/*
 * Lets a tester step through drone ad reward types and open the reward popup for the selected
 * type. The selection is kept in rewardType and shown in rewardTypeText.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICheatDronePopup : MonoBehaviour
{
    private DroneAdRewardType rewardType;

    public Text rewardTypeText;
    public Text adsTypeText;

    public void OnRewardTypeChange()
    {
        // The value increments and wraps at DroneAdRewardType.Max, so Max itself is never
        // selected. This assumes the enum values run without gaps from 0.
        int type = (int)rewardType;
        type++;
        if (type >= (int)DroneAdRewardType.Max)
            type = 0;
        rewardType = (DroneAdRewardType)type;
        rewardTypeText.text = rewardType.ToString();
    }

    public void OnAdsTypeChange()
    {
    }

    public void OnPopupWithAdsType()
    {
    }

    public void OnPopup()
    {
        // rewardType starts at the enum's default value until OnRewardTypeChange is pressed.
        UIPopupManager.CreateRewardPopup(rewardType , 0);
    }
}
