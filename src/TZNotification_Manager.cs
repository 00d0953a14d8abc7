/*
 * Schedules local notifications when the app goes to the background and clears them when it comes
 * back. On pause with push enabled, it builds a set of messages whose fire times are system-table
 * hours added to a base time, and hands each one to the platform object in m_notification. On
 * resume, or with push off, it clears every pending one. Message text is picked at random from up
 * to three string-table keys, and two of the messages include an offline enzyme amount computed by
 * OfflineController. Initialize sets up the platform object and device push registration once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TZNotification_Manager : BlSingleton<TZNotification_Manager>
{
    bool m_bInitialized = false;

    /// <summary>
    /// Created as the Android implementation; CreateNotificationClass rebuilds it as the same type
    /// when it is null.
    /// </summary>
    TZNotification_Android m_notification = new TZNotification_Android();

    private void OnApplicationPause(bool pauseState)
    {
        // Any pause with push disabled, and every resume, falls through to the clearing branch.
        if (pauseState && BlSingleton<GameSaveDataManager>.Instance.gnb_setting.pushState)
        {
            RegistLocalNotifications();
            if (m_notification != null)
                m_notification.OnApplicationPause();
        }
        else
        {
            ClearRegistNotification();
        }
    }

    void CreateNotificationClass()
    {
        m_notification = new TZNotification_Android();
    }

    /// <summary>
    /// Guarded by m_bInitialized, so repeated calls do nothing.
    /// </summary>
    public void Initialize()
    {
        if (m_bInitialized)
            return;

        m_notification.Intialize();
        InitializeRegistDevice(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.pushState);
        m_bInitialized = true;
    }

    public void InitializeRegistDevice(bool pushState)
    {
        if (pushState)
            RegistDevice();
        else
            UnRegistDevice();
    }

    /// <summary>
    /// Fires when the mine will be full, at remaining capacity divided by gold per second; for
    /// example, 600 gold left at 2 per second gives 300 seconds. Spans of 10 seconds or less are
    /// not scheduled.
    /// </summary>
    void RegistGoldMineNotification()
    {
        // 골드광산 push 등록은, 골드광산 튜토리얼을 마친 다음에만 발동한다.
        if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideGNB_GoldMine) == false)
            return;

        double arg1 = VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.maxGoldNum - BlSingleton<GameSaveDataManager>.Instance.resource.gold;
        double leftSec = arg1 / VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.generateTotalGoldPerSecond;
        if (leftSec > 10)
        {
            Debug.Log(string.Format("gold mine push will be fired in {0} sec", leftSec));
            // Counts from the device clock, not the online base time the other messages use.
            RegistNoti((int)TZNotificationRegister.LocalNotiID.GoldMine, System.DateTime.Now, BlSingleton<StringDataTable>.Instance.Get("goldMinePush"), leftSec);
        }
    }

    void RegistDevice()
    {
        m_notification.RegistPushNotification();
    }

    void UnRegistDevice()
    {
        m_notification.UnRegistPushNotification();
    }

    /// <summary>
    /// Nothing is scheduled outside the play scene. In online mode the base time is the online
    /// start plus the seconds played this session, converted to local time, so fire times follow
    /// the game clock instead of the device clock.
    /// </summary>
    void RegistLocalNotifications()
    {
        if (SceneManager.GetActiveScene().name.Equals("ScenePlay") == false)
            return;

        DateTime currentTime = DateTime.Now;
        if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.isRunOnline)
        {
            currentTime = BlSingleton<GameSaveDataManager>.Instance.systemInfo.onlineRunTime.AddSeconds(BlSingleton<GameSaveDataManager>.Instance.systemInfo.totalOnlinePlayThisTime);
            currentTime = currentTime.ToLocalTime();
        }

        if (m_notification == null)
            CreateNotificationClass();

        // The two enzyme messages return early when their hour value is negative; the general ones
        // rely on RegistNoti to drop the -1 seconds.
        RegistNoti_OfflineEnzymeEvent((int)TZNotificationRegister.LocalNotiID.FullPower, currentTime, SystemDataTableRecord.Type.LocalNoti2_Time, SystemDataTableRecord.Type.LocalNoti2_StringIndex1, SystemDataTableRecord.Type.LocalNoti2_StringIndex2, SystemDataTableRecord.Type.LocalNoti2_StringIndex3);
        RegistNoti_OfflineEnzymeEvent((int)TZNotificationRegister.LocalNotiID.UnLock_NextLevel_NextBoss, currentTime, SystemDataTableRecord.Type.LocalNoti4_Time, SystemDataTableRecord.Type.LocalNoti4_StringIndex1, SystemDataTableRecord.Type.LocalNoti4_StringIndex2, SystemDataTableRecord.Type.LocalNoti4_StringIndex3);
        RegistNoti_GeneralEvent((int)TZNotificationRegister.LocalNotiID.GoldMobs_Goodjob, currentTime, SystemDataTableRecord.Type.LocalNoti1_Time, SystemDataTableRecord.Type.LocalNoti1_StringIndex1, SystemDataTableRecord.Type.LocalNoti1_StringIndex2, SystemDataTableRecord.Type.LocalNoti1_StringIndex3);
        RegistNoti_GeneralEvent((int)TZNotificationRegister.LocalNotiID.WhereToStart_Tutorial2, currentTime, SystemDataTableRecord.Type.LocalNoti3_Time, SystemDataTableRecord.Type.LocalNoti3_StringIndex1, SystemDataTableRecord.Type.LocalNoti3_StringIndex2, SystemDataTableRecord.Type.LocalNoti3_StringIndex3);
        RegistNoti_GeneralEvent((int)TZNotificationRegister.LocalNotiID.WhichEnzyme_Tutorial3, currentTime, SystemDataTableRecord.Type.LocalNoti5_Time, SystemDataTableRecord.Type.LocalNoti5_StringIndex1, SystemDataTableRecord.Type.LocalNoti5_StringIndex2, SystemDataTableRecord.Type.LocalNoti5_StringIndex3);
        RegistNoti_GeneralEvent((int)TZNotificationRegister.LocalNotiID.FreeGoldMine_Tutorial4, currentTime, SystemDataTableRecord.Type.LocalNoti6_Time, SystemDataTableRecord.Type.LocalNoti6_StringIndex1, SystemDataTableRecord.Type.LocalNoti6_StringIndex2, SystemDataTableRecord.Type.LocalNoti6_StringIndex3);
        RegistNoti_GeneralEvent((int)TZNotificationRegister.LocalNotiID.SpendGold_Tutorial5, currentTime, SystemDataTableRecord.Type.LocalNoti7_Time, SystemDataTableRecord.Type.LocalNoti7_StringIndex1, SystemDataTableRecord.Type.LocalNoti7_StringIndex2, SystemDataTableRecord.Type.LocalNoti7_StringIndex3);
        RegistNoti_GeneralEvent((int)TZNotificationRegister.LocalNotiID.WhatIsImplant_Tutorial6, currentTime, SystemDataTableRecord.Type.LocalNoti8_Time, SystemDataTableRecord.Type.LocalNoti8_StringIndex1, SystemDataTableRecord.Type.LocalNoti8_StringIndex2, SystemDataTableRecord.Type.LocalNoti8_StringIndex3);
        RegistNoti_GeneralEvent((int)TZNotificationRegister.LocalNotiID.WhyCantImplant_Tutorial7, currentTime, SystemDataTableRecord.Type.LocalNoti9_Time, SystemDataTableRecord.Type.LocalNoti9_StringIndex1, SystemDataTableRecord.Type.LocalNoti9_StringIndex2, SystemDataTableRecord.Type.LocalNoti9_StringIndex3);
        RegistNoti_GeneralEvent((int)TZNotificationRegister.LocalNotiID.HowToRecieveGem_Tutorial8, currentTime, SystemDataTableRecord.Type.LocalNoti10_Time, SystemDataTableRecord.Type.LocalNoti10_StringIndex1, SystemDataTableRecord.Type.LocalNoti10_StringIndex2, SystemDataTableRecord.Type.LocalNoti10_StringIndex3);

        RegistGoldMineNotification();
    }

    /// <summary>
    /// Schedules a plain message; a null text or a disabled hour value is dropped inside
    /// RegistNoti.
    /// </summary>
    void RegistNoti_GeneralEvent(int notiID, DateTime currentTime, SystemDataTableRecord.Type alertSecondEnum, SystemDataTableRecord.Type systemStringTableEnum1, SystemDataTableRecord.Type systemStringTableEnum2, SystemDataTableRecord.Type systemStringTableEnum3)
    {
        string value = GetRandomString(systemStringTableEnum1, systemStringTableEnum2, systemStringTableEnum3);
        RegistNoti(notiID, currentTime, value, this.GetSecond(alertSecondEnum));
    }

    /// <summary>
    /// Shows the enzyme reward for the alert span; for example, 2 hours is 7200 seconds, priced as
    /// 120 offline minutes. The chosen string is a format with one placeholder for the printed
    /// amount.
    /// </summary>
    void RegistNoti_OfflineEnzymeEvent(int notiID, DateTime currentTime, SystemDataTableRecord.Type alertSecondEnum, SystemDataTableRecord.Type systemStringTableEnum1, SystemDataTableRecord.Type systemStringTableEnum2, SystemDataTableRecord.Type systemStringTableEnum3)
    {
        double alertSecond = GetSecond(alertSecondEnum);
        // 유효하지 않은 기능인 노티 등록에 대한 경우는, -1.0d 값이 들어온다.
        if (alertSecond < 0d)
            return;

        // 이 노티는 오프라인 에너지와 연관되어있고, 오프라인 에너지는 분(Minute) 단위로 계산하므로 분단위(60.0f)로 보낸다.
        double enzyme = OfflineController.GetOfflineEznyme(alertSecond / 60d);
        string format = GetRandomString(systemStringTableEnum1, systemStringTableEnum2, systemStringTableEnum3);
        if (format == null)
            return;
        string value = string.Format(format, CurrencyHelper.PrintExponentString(enzyme));
        RegistNoti(notiID, currentTime, value, alertSecond);
    }

    /// <summary>
    /// Drops negative spans and null text, then schedules the message at currentTime plus
    /// alertSecond under a fixed title.
    /// </summary>
    void RegistNoti(int notiID, DateTime currentTime, string context, double alertSecond)
    {
        // Check - 크래시가 발생되어 임시로 방어코드 추가
        if (alertSecond < 0 || context == null)
        {
            return;
        }

        // Check - Android만 노티 처리 가능하므로 null 처리가 필요
        if (m_notification == null)
            CreateNotificationClass();

        m_notification.RegistLocalNotification(notiID, "Zap Zombies", context, currentTime.AddSeconds(alertSecond));
    }

    /// <summary>
    /// Collects the non-negative indices among the three table entries and picks one uniformly; the
    /// integer Random.Range excludes its upper bound, so every collected index can be picked. Index
    /// 7 becomes the key "lon007", and the method returns null when all three are negative.
    /// </summary>
    string GetRandomString(SystemDataTableRecord.Type stringIndex1, SystemDataTableRecord.Type stringIndex2, SystemDataTableRecord.Type stringIndex3)
    {
        List<int> list = new List<int>();
        int value = (int)BlSingleton<SystemDataTable>.Instance.Get(stringIndex1).value;
        if (value >= 0)
            list.Add(value);
        value = (int)BlSingleton<SystemDataTable>.Instance.Get(stringIndex2).value;
        if (value >= 0)
            list.Add(value);
        value = (int)BlSingleton<SystemDataTable>.Instance.Get(stringIndex3).value;
        if (value >= 0)
            list.Add(value);
        if (list.Count == 0)
            return null;

        int index = UnityEngine.Random.Range(0, list.Count);
        return BlSingleton<StringDataTable>.Instance.Get(string.Format("lon{0:000}", list[index]));
    }

    /// <summary>
    /// Table values are in hours; a negative value means disabled and is normalised to -1. For
    /// example, 2 hours becomes 7200 seconds.
    /// </summary>
    double GetSecond(SystemDataTableRecord.Type alertSecondEnum)
    {
        double value = BlSingleton<SystemDataTable>.Instance.Get(alertSecondEnum).value;
        if (value < 0d)
            return -1d;
        value = value * 60 * 60;// hour to second
        return value;
    }

    void ClearRegistNotification()
    {
        m_notification.ClearNotification();
    }
}
