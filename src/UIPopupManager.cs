/*
 * Creates the game's popups by instantiating a prefab through BlResourcesLoader and initializing
 * the component on it. The generic one-button, two-button, image and notification popups are
 * cached in static fields. The first request creates the object, and later requests reset,
 * reactivate and reopen the same instance before initializing it, so a new request replaces
 * whatever that popup was showing. Reward, error, daily and upvote popups are instantiated fresh
 * on every call.
 */
using UnityEngine;

public static class UIPopupManager
{
    /// <summary>
    /// Unity's overloaded null check also treats a destroyed object as null, so a cached popup that
    /// was destroyed is rebuilt on the next request.
    /// </summary>
    public static UIPopupOneButton oneButtonPopup;
    public static UIPopupTwoButton twoButtonPopup;
    public static UIPopupImageOneButton oneButtonImagePopup;
    public static UIPopupImageTwoButton twoButtonImagePopup;
    public static UIPopupNoti notiPopup = null;
    private static UnityEngine.Events.UnityAction alw;

    public static void CreateRewardPopup(DroneAdRewardType rewardType, double rewardTotalAmount)
    {
        // The drone reward prefab must already carry a UIPopupDrone component, which receives the
        // reward type and total amount.
        GameObject go = Object.Instantiate(BlResourcesLoader.Instance.Load("UIPopupDrone.prefab")) as GameObject;
        UIPopupDrone Popup = go.GetComponent<UIPopupDrone>();
        Popup.InitializeDrone(rewardType, rewardTotalAmount);
    }

    public static void CreateGetRewardPopup(DroneAdRewardType rewardType, double rewardTotalAmount)
    {
        GameObject go = Object.Instantiate(BlResourcesLoader.Instance.Load("UIPopupDroneReward.prefab")) as GameObject;
        UIPopupDroneReward Popup = go.GetComponent<UIPopupDroneReward>();
        Popup.InitializeDrone(rewardType, rewardTotalAmount);
    }

    public static void CreateErrorPopup(string errorMsg)
    {
        GameObject go = Object.Instantiate(BlResourcesLoader.Instance.Load("UIOneButtonPopup.prefab")) as GameObject;
        // Reuses the one-button prefab but adds a UIPopupDroneFailure component at runtime instead
        // of fetching one from the prefab.
        UIPopupDroneFailure Popup = go.AddComponent<UIPopupDroneFailure>();
        Popup.InitializeDrone(errorMsg);
    }

    /// <summary>
    /// On reuse, Reset clears the previous content and reactivation undoes the deactivation done
    /// when closing finished. StopAllCoroutines then halts anything still running on the component
    /// before Open starts again. Both paths end with Initialize, so the returned popup shows the
    /// new text.
    /// </summary>
    public static UIPopupNoti CreateNotiPopup(string titleText, string context)
    {
        if (notiPopup == null)
        {
            GameObject go = Object.Instantiate(BlResourcesLoader.Instance.Load("UIPopupNoti.prefab")) as GameObject;
            notiPopup = go.GetComponent<UIPopupNoti>();
        }
        else
        {
            notiPopup.Reset();
            notiPopup.gameObject.SetActive(true);
            notiPopup.StopAllCoroutines();

            notiPopup.Open();
        }

        notiPopup.Initialize(titleText, context);
        return notiPopup;
    }

    /// <summary>팝업을 생성한다.(버튼이 한개만 생성됨)</summary>
    public static UIPopupOneButton CreateOneButtonPopup(string titleText, string context, string buttonText, UnityEngine.Events.UnityAction onButtonClick = null, bool needCloseBtn = false)
    {
        // Same create-or-reuse pattern as CreateNotiPopup, except that on first use the component
        // is added to the instantiated prefab rather than fetched from it.
        if (oneButtonPopup == null)
        {
            GameObject go = Object.Instantiate(BlResourcesLoader.Instance.Load("UIOneButtonPopup.prefab")) as GameObject;
            oneButtonPopup = go.AddComponent<UIPopupOneButton>();
        }
        else
        {
            oneButtonPopup.Reset();
            oneButtonPopup.gameObject.SetActive(true);
            oneButtonPopup.StopAllCoroutines();

            oneButtonPopup.Open();
        }
        oneButtonPopup.Initialize(titleText, context, buttonText, onButtonClick, needCloseBtn);
        return oneButtonPopup;
    }

    /// <summary>팝업을 생성한다.(버튼이 두개 생성됨)</summary>
    public static UIPopupTwoButton CreateTwoButtonPopup(string titleText, string context, string leftButtonText, string rightButtonText, UnityEngine.Events.UnityAction leftOnClick, UnityEngine.Events.UnityAction rightOnClick)
    {
        // Same pattern, with the component added on first use as in CreateOneButtonPopup.
        if (twoButtonPopup == null)
        {
            GameObject go = Object.Instantiate(BlResourcesLoader.Instance.Load("UITwoButtonPopup.prefab")) as GameObject;
            twoButtonPopup = go.AddComponent<UIPopupTwoButton>();
        }
		else
		{
            twoButtonPopup.Reset();
			twoButtonPopup.gameObject.SetActive(true);
			twoButtonPopup.StopAllCoroutines();

			twoButtonPopup.Open();
		}
		twoButtonPopup.Initialize(titleText, context, leftButtonText, rightButtonText, leftOnClick, rightOnClick);
		return twoButtonPopup;
    }

    public static void CreateOfflineReward(double EnzymeNum, double GoldNum)
    {
        GameObject go = Object.Instantiate(BlResourcesLoader.Instance.Load("UIPopupOfflineReward.prefab")) as GameObject;
        UIPopupOfflineReward offlinePopup = go.GetComponent<UIPopupOfflineReward>();
        offlinePopup.InitializeOffline(EnzymeNum, GoldNum);
    }

    public static void CreateDailyReward(UIDailyEvent.DailyEventType type)
    {
        GameObject go = Object.Instantiate(BlResourcesLoader.Instance.Load("UIPopupDaily.prefab")) as GameObject;
        UIPopupDaily dailyPopup = go.GetComponent<UIPopupDaily>();
        dailyPopup.InitializeDaily();
    }
    
    /// <summary>
    /// The login and ad reward popups share one prefab; only the type passed to InitializeDaily
    /// differs, and that type sets the popup's mode.
    /// </summary>
    public static void CreateLoginReward()
    {
        GameObject go = Object.Instantiate(BlResourcesLoader.Instance.Load("UIPopupLoginReward.prefab")) as GameObject;
        UIPopupLoginReward rewardpopup = go.GetComponent<UIPopupLoginReward>();
        rewardpopup.InitializeDaily(UIDailyEvent.DailyEventType.DailyReward);
    }

    public static void CreateDailyADReward()
    {
        GameObject go = Object.Instantiate(BlResourcesLoader.Instance.Load("UIPopupLoginReward.prefab")) as GameObject;
        UIPopupLoginReward rewardpopup = go.GetComponent<UIPopupLoginReward>();
        rewardpopup.InitializeDaily(UIDailyEvent.DailyEventType.DailyAD);
    }

    /// <summary>
    /// The button callback clears the bAbused flag in the save data when the player acknowledges
    /// the warning.
    /// </summary>
    public static void CreateAbuseWarningPopup()
    {
        CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("abp001"),
            BlSingleton<StringDataTable>.Instance.Get("abp002"),
            BlSingleton<StringDataTable>.Instance.Get("abp003"), () => { BlSingleton<GameSaveDataManager>.Instance.systemInfo.bAbused = false; });
    }

    public static void CreateUpvotePopup() 
    {
        GameObject go = Object.Instantiate(BlResourcesLoader.Instance.Load("UIPopupUpvote.prefab")) as GameObject;
        UIPopupUpvote up = go.GetComponent<UIPopupUpvote>();
        up.InitializeDaily();
    }

    /// <summary>팝업을 생성한다.(버튼이 한개만 생성됨) </summary>
    public static UIPopupImageOneButton CreateOneButtonImagePopup(string titleText, Sprite contextImage, string buttonText, UnityEngine.Events.UnityAction onButtonClick = null)
    {
        // Image popups fetch an existing component from their prefab instead of adding one.
        if (oneButtonImagePopup == null)
        {
            GameObject go = Object.Instantiate(BlResourcesLoader.Instance.Load("UIOneButtonBigPopup.prefab")) as GameObject;
            oneButtonImagePopup = go.GetComponent<UIPopupImageOneButton>();
        }
        else
        {
            oneButtonImagePopup.Reset();
            oneButtonImagePopup.gameObject.SetActive(true);
            oneButtonImagePopup.StopAllCoroutines();

            oneButtonImagePopup.Open();
        }
        oneButtonImagePopup.Initialize(titleText, contextImage, buttonText, onButtonClick);
        return oneButtonImagePopup;
    }

    /// <summary>팝업을 생성한다.(버튼이 두개 생성됨)</summary>
    public static UIPopupImageTwoButton CreateTwoButtonImagePopup(string titleText, Sprite contextImage, string leftButtonText, string rightButtonText, UnityEngine.Events.UnityAction leftOnClick, UnityEngine.Events.UnityAction rightOnClick)
    {
        // After a completed close, UIPopupImageTwoButton has already dropped the earlier callbacks
        // and deactivated itself, so Initialize adds only the new ones beside its close handler.
        if (twoButtonImagePopup == null)
        {
            GameObject go = Object.Instantiate(BlResourcesLoader.Instance.Load("UITwoButtonBigPopup.prefab")) as GameObject;
            twoButtonImagePopup = go.GetComponent<UIPopupImageTwoButton>();
        }
        else
        {
            twoButtonImagePopup.Reset();
            twoButtonImagePopup.gameObject.SetActive(true);
            twoButtonImagePopup.StopAllCoroutines();

            twoButtonImagePopup.Open();
        }

        twoButtonImagePopup.Initialize(titleText, contextImage, leftButtonText, rightButtonText, leftOnClick, rightOnClick);
        return twoButtonImagePopup;
    }
}
