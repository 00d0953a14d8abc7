/*
 * Shows a review request popup once the player is past tier 15. Awake snapshots hero unlock state,
 * watched video count and awaken count, and Update compares live values against them every frame.
 * The first popup appears when the hero at m_larryIndex is unlocked during this scene with no
 * awakening since, and later popups appear after a video ad has been watched. Start disables the
 * object once a review is done or within 30 days of the last popup, and either popup button
 * disables it too.
 */
using System;
using UnityEngine;
using UnityEngine.Events;



public class TZReviewLeadController : MonoBehaviour
{
    bool m_larryUnlocked;
    int m_oldWatchedVideoCount;
    int m_awakenCount;

    /// <summary>
    /// Index into gnb_heroes_opened of the hero whose unlock triggers the first request.
    /// </summary>
    int m_larryIndex = 5;
    UIPopupTwoButton m_popup;

    void Awake()
    {
        m_larryUnlocked = (bool)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[m_larryIndex];

        m_oldWatchedVideoCount = BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.totalWatchedVideoAds;
        m_awakenCount = (int)BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount;
    }

    void Start()
    {
        // 유저가 리뷰를 진행한적이 있다면 비활성화 시킨다.
        if(BlSingleton<GameSaveDataManager>.Instance.estimate.isReviewed)
        {
            gameObject.SetActive(false);
        }
        else if (BlSingleton<GameSaveDataManager>.Instance.estimate.bShowLarryReview)
        {
            // Holds a number of days, despite the name.
            double deltaSeconds = (System.DateTime.UtcNow - BlSingleton<GameSaveDataManager>.Instance.estimate.lastSeenReview).TotalDays;
            if(deltaSeconds < 30)
            {
                gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
        if (BlSingleton<GameSaveDataManager>.Instance.estimate.bShowLarryReview 
            && BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.totalWatchedVideoAds != m_oldWatchedVideoCount
            && (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 15 
            && !BlSingleton<UILayerController>.Instance.IsLayerOpened)
        {
            CreateReviewLeadPopup();
        }
        // 최초는 영웅 해금일때 나오게 한다.
        if (!BlSingleton<GameSaveDataManager>.Instance.estimate.bShowLarryReview && !m_larryUnlocked && m_awakenCount == (int)BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount
            && (bool)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[m_larryIndex]
            && (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 15
            && !BlSingleton<UILayerController>.Instance.IsLayerOpened)
        {
            // Setting the flag first makes this first-time branch run only once and switches later
            // requests to the branch above.
            BlSingleton<GameSaveDataManager>.Instance.estimate.bShowLarryReview = true;
            CreateReviewLeadPopup();
        }
    }

    /// <summary>
    /// m_popup is never cleared, so each instance shows at most one popup even though Update can
    /// ask for it every frame.
    /// </summary>
    void CreateReviewLeadPopup()
    {
        if(m_popup != null)
            return;

        m_popup = UIPopupManager.CreateTwoButtonPopup(
            //titleText
            BlSingleton<StringDataTable>.Instance.Get("rvi001"),
            //bodyText : "칭찬해 주세요"
            BlSingleton<StringDataTable>.Instance.Get("rvi002"),
            //noText : "다음에 하기" (left button, with afterClickEvent)
            BlSingleton<StringDataTable>.Instance.Get("rvi003"),
            //yesText : "칭찬하기" (right button, with clickEvent)
            BlSingleton<StringDataTable>.Instance.Get("rvi004"),
            //afterClickEvent : 버튼이 클릭된 뒤 실행되는 이벤트(팝업을 닫고 비활성화)
            OnAfterClickEvent,
            //clickEvent : '칭찬하기' 버튼을 클릭하면 실행되는 이벤트
            OnReviewButtonClicked);

        // 이 팝업을 최초로 '만든' 시간을 기록한다.
        BlSingleton<GameSaveDataManager>.Instance.estimate.lastSeenReview = System.DateTime.Now;
    }

    void OnAfterClickEvent()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks the review as done so Start disables this controller in later sessions, then opens the
    /// store page and closes.
    /// </summary>
    void OnReviewButtonClicked()
    {
        BlSingleton<GameSaveDataManager>.Instance.estimate.isReviewed = true;
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.alnodex.zap");
        
        OnAfterClickEvent();
    }
}
