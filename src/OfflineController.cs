/*
 * Measures how long the player was away, turns that span into offline enzyme and gold rewards, and
 * asks a remote time service whether a new day has begun so it can raise daily event flags. On
 * pause or quit, SaveCurrentTime stores lastPlayTime. On resume or when the play scene loads,
 * CheckOfflineEnzyme starts SetOfflineTime, which compares the clock with that stamp, caps the
 * span in CaculateOfflineTime and passes the minutes to CreateUIOfflineEnzyme. GetNetWorkTime runs
 * alongside, sets daily flags in the save data and shows a UIDailyEvent tile. Pending minutes stay
 * in m_offlineTime until RemoveUIOfflineEnzyme clears them, and both reward formulas are static so
 * notification code can reuse them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

public class OfflineController : BlSingleton<OfflineController>
{
    /// <summary>
    /// Each tile is created once and then reused, and stays null until it is first created.
    /// </summary>
    private GameObject m_UIEnzyme;
    private GameObject m_UIDailyEvent;
    private GameObject m_RemoveADBtn;

    /// <summary>
    /// Offline span in minutes, already capped at maxOfflineGetTime, kept so a later load of the
    /// play scene can show the reward tile again; RemoveUIOfflineEnzyme sets it back to 0.
    /// </summary>
    private double m_offlineTime;
    public float OfflineTimeSec { get { return m_offlineTimeSec; } }
    /// <summary>
    /// Raw, uncapped offline span in seconds from the most recent SetOfflineTime run.
    /// </summary>
    float m_offlineTimeSec;

    /// <summary>
    /// Both bounds are in minutes and are read from the system table in Initialize; before that
    /// they are 0.
    /// </summary>
    int minOfflineGetTime;
    int maxOfflineGetTime;

    /// <summary>
    /// Lets the scene-load path run CheckOfflineEnzyme only once per session when no minutes are
    /// pending; resuming still runs it every time.
    /// </summary>
    bool firstCheckOfflineEnzyme = false;

    public bool isInitialize = false;
    // Use this for initialization
    public void Initialize()
    {
        // The table values are cast to int, so any fraction is dropped.
        minOfflineGetTime = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.OffLineEnzymeMinimumRequiredTimeMinutes).value;
        maxOfflineGetTime = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.OffLineEnzymeMaxValidTimeMinutes).value;

        isInitialize = true;
    }

    /// <summary>
    /// Splits the reply text on '=' and reads the first ten characters after it as whole seconds
    /// since 1970. On a network error or an unreadable reply, it waits 300 seconds and starts
    /// itself again, so it keeps retrying until it gets a time it can read.
    /// </summary>
    IEnumerator GetNetWorkTime()
    {
        Debug.Log("begin check net time..");
        WWW req = new WWW("https://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2");
        yield return req;

        if (req.error == null)
        {
            string[] tokens = req.text.Split('=');
            long netSeconds;
            if (tokens.Length < 2 || tokens[1].Length < 10
                || !long.TryParse(tokens[1].Substring(0, 10), NumberStyles.None, CultureInfo.InvariantCulture, out netSeconds))
            {
                yield return new WaitForSeconds(300);
                StartCoroutine(GetNetWorkTime());
                yield break;
            }
            string dateString = tokens[1].Substring(0, 10);
            // The 1970 epoch shifted into local time; all the day counts below are measured from
            // this base.
            System.DateTime utcbase = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Appending seven zeros multiplies the seconds by 10,000,000, the number of
            // 100-nanosecond ticks in a second; for example, 1000000000 seconds becomes
            // 10,000,000,000,000,000 ticks.
            long lTime = long.Parse(dateString + "0000000");
            TimeSpan utcspan = new TimeSpan(lTime);
            System.DateTime dateTime = utcbase.Add(utcspan);
            // Whole days since the epoch. saveDay counts the same way up to the last recorded
            // network time, so the difference is how many day boundaries have passed since then.
            int netDay = (int)utcspan.TotalDays;
            int saveDay = (int)(BlSingleton<GameSaveDataManager>.Instance.systemInfo.lastNetTime.ToLocalTime() - utcbase).TotalDays;
            Debug.Log(saveDay.ToString());
            Debug.Log(netDay.ToString());
            // Midnight of the first save's day in local time; totalDay is how many whole days have
            // passed since then.
            DateTime s = BlSingleton<GameSaveDataManager>.Instance.systemInfo.firstSaveTime.ToLocalTime() - BlSingleton<GameSaveDataManager>.Instance.systemInfo.firstSaveTime.ToLocalTime().TimeOfDay;
            int totalDay = (int)(dateTime - s).TotalDays;
            // When a new day has begun and the player is past their first day, record the new time
            // and grant all daily events, with daily diamond only while leftDiamondDays is above
            // zero, then save.
            if (netDay - saveDay >= 1 && totalDay >= 1)
            {
                BlSingleton<GameSaveDataManager>.Instance.systemInfo.lastNetTime = dateTime;
                BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasDailyChallenge = true;
                BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasLoginReward = true;
                BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasDailyDiamond = ((int)BlSingleton<GameSaveDataManager>.Instance.systemInfo.leftDiamondDays > 0);
                BlSingleton<GameSaveDataManager>.Instance.FileSave();
            }
            // Runs on every successful check, not only on a new day, so flags left unclaimed from
            // earlier bring the tile back.
            if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasDailyChallenge
                || BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasLoginReward
                || BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasDailyDiamond)
            {
                StartCoroutine(CreateUIDailyEvent());
            }
            yield break;
        }
        else
        {
            yield return new WaitForSeconds(300);
            StartCoroutine(GetNetWorkTime());
        }
    }

    /// <summary>
    /// Offline rewards are measured only inside the play scene and only after the battle tutorial
    /// is done.
    /// </summary>
    public void CheckOfflineEnzyme()
    {
        // 다음 조건의 경우 오프라인 작업을 하지 않는다.
        // 1. 다른 씬에서 들어온 경우
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ScenePlay") == false)
            return;
        // 2. 튜토리얼이 진행되지 않았을 경우
        if(BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
            return;

		StartCoroutine(SetOfflineTime());
    }

    /// <summary>
    /// Pausing stamps the time so the next resume can measure the gap. Resuming shows a pause
    /// notice when no layer is open, then measures offline time and checks the network clock.
    /// </summary>
    private void OnApplicationPause(bool pauseState)
    {
        Debug.Log("Offline Controller " + pauseState);
        if (pauseState == true)
            SaveCurrentTime();

        if (pauseState == false)
        {
            // 1. 플레이씬이면서 2. 튜토리얼을 하고있으나 3. 만약 Layer가 떠 있다면 이 작업은 생략한다!
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ScenePlay")
                && BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle)
                && !BlSingleton<UILayerController>.Instance.IsLayerOpened)
            {
                UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("gamePause"), BlSingleton<StringDataTable>.Instance.Get("gamePauseTip"), BlSingleton<StringDataTable>.Instance.Get("continue"), null);
            }

			// 게임을 백그라운드로 이동하면, 스테이지차감 현상이 발생한다. 이로 인해 알림창을 띄우게 되었는데, 알림창은 영속성게임 시스템에서는 필수로
			// 유저에게 안내되어야 할 수단이다.
			CheckOfflineEnzyme();
			CheckNetWorkTime();
        }	
    }

    /// <summary>
    /// Quitting also stamps the time, so offline time on the next launch counts from here.
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveCurrentTime();
    }

    /// <summary>
    /// On each load of the play scene, pending minutes above 1 rebuild the reward tile; otherwise
    /// the first load of the session runs the offline check.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ScenePlay"))
        {
            // 오프라인 에너지가 1 이상이면, 다시 오프라인 에너지를 생성한다.
            if (m_offlineTime > 1)
            {
                StartCoroutine(CreateUIOfflineEnzyme(m_offlineTime));
            }
            else if (firstCheckOfflineEnzyme == false)
            {
                firstCheckOfflineEnzyme = true;
                CheckOfflineEnzyme();
            }

            CheckNetWorkTime();
        }
    }
    /// <summary>
    /// Network date checks only start from tier 2 upward.
    /// </summary>
    public void CheckNetWorkTime()
    {
		if ((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier >= 2)
		{
			StartCoroutine(GetNetWorkTime());
		}
    }

    // Save time
    private void SaveCurrentTime()
    {
        // 일반적으로 플레이어가 게임이 켜져있는 시간을 가져온다.
        if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.isRunOnline)
        {
            // In online mode the stamp is the online start time plus the seconds played this
            // session, not the device clock; otherwise it is UTC now. Both save files are written
            // on every call.
            BlSingleton<GameSaveDataManager>.Instance.systemInfo.lastPlayTime = BlSingleton<GameSaveDataManager>.Instance.systemInfo.onlineRunTime.AddSeconds(BlSingleton<GameSaveDataManager>.Instance.systemInfo.totalOnlinePlayThisTime);
        }
        else
        {
            BlSingleton<GameSaveDataManager>.Instance.systemInfo.lastPlayTime = System.DateTime.UtcNow;
        }
        BlSingleton<GameSaveDataManager>.Instance.FileSave();
        BlSingleton<StatisticsDataManager>.Instance.FileSave();
    }

    // set time
    IEnumerator SetOfflineTime()
    {
		if(BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false)
		    yield break;
        // The span is measured, and the clock checked, before SaveCurrentTime overwrites
        // lastPlayTime. Changing this order would make both always close to zero.
        DateTime nowTime = System.DateTime.UtcNow;
        double deltaTime = (nowTime - BlSingleton<GameSaveDataManager>.Instance.systemInfo.lastPlayTime).TotalSeconds;
        BlSingleton<GameSaveDataManager>.Instance.CheckAbuse();
        SaveCurrentTime();
        // Gaps under one second end here, after the new stamp is saved, so they produce no stats
        // and no tile.
        if (deltaTime < 1)
        {
            yield break;
        }
        // The stats and m_offlineTimeSec keep the uncapped seconds; only m_offlineTime is capped.
        BlSingleton<StatisticsDataManager>.Instance.userInfoStatistics.SetOfflineTime(deltaTime);
        m_offlineTimeSec = (float)deltaTime;
        CaculateOfflineTime(deltaTime);

        StartCoroutine(CreateUIOfflineEnzyme(m_offlineTime));
    }

    /// <summary>
    /// Converts seconds to minutes and caps the result at maxOfflineGetTime. With a max of 480, for
    /// example, 36000 seconds gives 600 minutes, which is stored as 480. Below the max, fractional
    /// minutes are kept.
    /// </summary>
    private void CaculateOfflineTime(double deltaTime)
    {
        m_offlineTime = deltaTime / 60;
        if (m_offlineTime >= minOfflineGetTime && m_offlineTime >= maxOfflineGetTime)
        {
            m_offlineTime = maxOfflineGetTime;
        }
    }

    /// <summary>
    /// Waits one frame and continues only when the minutes exceed minOfflineGetTime. It caps the
    /// minutes again, waits five seconds, and shows the tile if either reward is positive. The tile
    /// is instantiated once, and later calls just overwrite its Enzyme and Gold.
    /// </summary>
    private IEnumerator CreateUIOfflineEnzyme(double offlineMinute)
    {
        yield return null;
        if (offlineMinute > minOfflineGetTime)
        {
            if (offlineMinute >= maxOfflineGetTime)
            {
                offlineMinute = maxOfflineGetTime;
            }

            yield return new WaitForSeconds(5.0f);
            if (GetOfflineEznyme(offlineMinute) > 0
                || GetOfflineCoin(offlineMinute) > 0)
            {
                if (m_UIEnzyme == null)
                {
                    GameObject prefab = BlResourcesLoader.Instance.Load("UIOfflineEnzyme.prefab") as GameObject;
                    m_UIEnzyme = GameObject.Instantiate(prefab) as GameObject;
                }

                m_UIEnzyme.GetComponent<UIOfflineEnzyme>().Enzyme = GetOfflineEznyme(offlineMinute);
                m_UIEnzyme.GetComponent<UIOfflineEnzyme>().Gold = GetOfflineCoin(offlineMinute);
            }
        }
    }

    /// <summary>
    /// Instantiates the RemoveAD prefab from Resources, on the first call only.
    /// </summary>
    private void CreateRemoveAdBtn()
    {
        if (m_RemoveADBtn == null)
        {
            GameObject prefab = Resources.Load("RemoveAD") as GameObject;
            m_RemoveADBtn = GameObject.Instantiate(prefab) as GameObject;
        }
    }

    /// <summary>
    /// After five seconds, shows one tile whose icon follows this priority: daily diamond, then
    /// login reward, then daily challenge.
    /// </summary>
    private IEnumerator CreateUIDailyEvent()
    {
        yield return new WaitForSeconds(5.0f);

        if (m_UIDailyEvent == null)
        {
            GameObject prefab = BlResourcesLoader.Instance.Load("UIDailyEvent.prefab") as GameObject;
            m_UIDailyEvent = GameObject.Instantiate(prefab) as GameObject;
        }

        UIDailyEvent eventInfo = m_UIDailyEvent.GetComponent<UIDailyEvent>();
        if(BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasDailyDiamond)
        {
            eventInfo.setIconType(UIDailyEvent.DailyEventType.DailyDiamond);
        }
        else if(BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasLoginReward)
        {
            eventInfo.setIconType(UIDailyEvent.DailyEventType.DailyReward);
        }
        else if(BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasDailyChallenge)
        {
            eventInfo.setIconType(UIDailyEvent.DailyEventType.DailyChallenge);
        }
    }
    /// <summary>
    /// Clearing m_offlineTime stops OnLevelWasLoaded from rebuilding the tile for minutes that were
    /// already shown.
    /// </summary>
    public void RemoveUIOfflineEnzyme()
    {
        if (m_UIEnzyme != null)
        {
            BlSingleton<InfoSideController>.Instance.Remove(m_UIEnzyme);

            // 기존에 표시된 오프라인 시간만큼을 적용하되, 더 이상 오프라인 시간은 사용하지 않는다.
            // 이 변수의 수치를 다시 초기화 시켜준다.
            m_offlineTime = 0;
        }
    }
    /// <summary>
    /// Looks the button up by its scene path instead of using the stored reference, then removes it
    /// through InfoSideController.
    /// </summary>
    public void RemoveUIRemoveAdBtn()
    {
        m_RemoveADBtn = GameObject.Find("Canvas/RemoveAD");
        Debug.Log(m_RemoveADBtn.name);
        Debug.Log("RemoveUIRemoveAdBtn");
        if (m_RemoveADBtn != null)
        {
            BlSingleton<InfoSideController>.Instance.Remove(m_RemoveADBtn);
        }
    }

    /// <summary>
    /// After the tile is removed, any daily flag still set schedules a fresh tile, so claiming one
    /// event leads to the next one in priority order.
    /// </summary>
    public void RemoveUIDailyEvent()
    {
        if(m_UIDailyEvent)
            BlSingleton<InfoSideController>.Instance.Remove(m_UIDailyEvent);

        if(BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasDailyDiamond
            || BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasLoginReward
            || BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasDailyChallenge)
        {
            StartCoroutine(CreateUIDailyEvent());
        }
    }

    /// <summary>
    /// Enzyme for a span is the minimum wave reward per whole minute, times one plus the implant
    /// bonus, times the table's integer multiplier, times one plus the hero skill bonus. For
    /// example, a minimum of 2 over 90.7 minutes gives 2 × 90 = 180; a 0.5 implant bonus makes 270,
    /// a multiplier of 2 makes 540, and a skill bonus of 0 leaves 540.
    /// </summary>
    public static double GetOfflineEznyme(double offlineMinute)
    {
        ZombieWaveManagerController waveManager = TZSceneHelper.Scene().ZombieManager_Get().waveManager;
        double minimumReward = CurrencyHelper.GetExponentialCurrencyToTotal(waveManager.minimumRewardEnzymeValue, waveManager.minimumRewardExponent);

        double offlineEZ = minimumReward * (int)offlineMinute;
        offlineEZ *= 1.0d + BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.EnzymeAcquireAmount_OffLine);
        offlineEZ *= (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.OffLineEnzymeAddVariable).value;
        offlineEZ *= (1.0d + BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_IncreaseOfflineEnzyme));
        return offlineEZ;

    }

    public static double GetOfflineCoin(double offlineMinute)
    {
        // 골드광산을 봉인한 상태에서는 이 정보를 업데이트할 수 없다.
        if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideGNB_GoldMine) == false)
            return 0;

        // Gold per second times the span in seconds, capped at the room left below the mine's
        // maximum. For example, 5 per second for 10 minutes is 3000, cut to 1000 if only 1000 more
        // fits.
        double OfflineCoin = VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.generateTotalGoldPerSecond * offlineMinute * 60.0f;
        double leftGold = VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.maxGoldNum - BlSingleton<GameSaveDataManager>.Instance.resource.gold;
        if (OfflineCoin > leftGold)
            OfflineCoin = leftGold;

        return OfflineCoin;
    }
}
