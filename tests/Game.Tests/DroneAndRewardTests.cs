using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TimeServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 9 through the classes as the game joins them, outside the battle scene: the daily check against the
// stand-in online clock and the month-card diamond, the daily drone challenge, the drone ad popup played
// through the TGSDK stand-in, and coupon gift drones. (The drone spawn timer, the reward pay-out and the
// offline reward need ScenePlay.)
public class DroneAndRewardTests
{
    // A plain scene with the canvas that popups hang under, the tables the popups read and the local clock.
    static GameSaveDataManager Begin()
    {
        TestWorld.Begin();
        OnlineClockServer unused = OnlineClockServer.Shared;
        SceneManager.RegisterBuilder("RewardTestScene", () => new GameObject("Canvas").AddComponent<Canvas>());
        SceneManager.LoadNow("RewardTestScene");
        TestWorld.LoadTable<StringDataTable>();
        TestWorld.LoadTable<LanguageFontSizeDataTable>();
        TestWorld.LoadTable<SystemDataTable>();
        TestWorld.LoadTable<ExpMarkDataTable>();
        return BlSingleton<GameSaveDataManager>.Instance;
    }

    // Runs frames until done() holds, waiting on real time too (the clock answers over HTTP).
    static void RunUntil(Func<bool> done, double realSeconds)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed.TotalSeconds < realSeconds)
        {
            EngineLoop.RunFrame();
            Thread.Sleep(1);
        }
    }

    static List<DroneController> Drones(DroneController.Source source)
    {
        return GameObject.FindGameObjectsWithTag("Untagged").Select(go => go.GetComponent<DroneController>())
            .Where(d => d != null && d.source == source).ToList();
    }

    static UIDailyEvent DailyEventButton()
    {
        return UnityEngine.Object.FindObjectOfType<UIDailyEvent>();
    }

    // Asks the online clock and waits until OfflineController has read the answer (a frame later).
    static void CheckOnlineClock()
    {
        OnlineClockServer clock = OnlineClockServer.Shared;
        int asked = clock.RequestCount;
        BlSingleton<OfflineController>.Instance.CheckNetWorkTime();
        RunUntil(() => clock.RequestCount > asked, 10);
        Assert.True(clock.RequestCount > asked, "the online clock was not asked");
        RunUntil(() => false, 1);
    }

    [Fact]
    public void ANewDayByTheOnlineClockOpensTheDailyEventsAndTheMonthCardPaysOncePerDay()
    {
        GameSaveDataManager save = Begin();
        save.stage.currentTier = 2;
        save.systemInfo.firstSaveTime = DateTime.UtcNow.AddDays(-3);
        save.systemInfo.lastNetTime = DateTime.Now.AddDays(-2);
        save.systemInfo.leftDiamondDays = 3;
        int crystals = save.resource.crystal.Get();

        CheckOnlineClock();
        Assert.True(save.systemInfo.hasLoginReward);
        Assert.True(save.systemInfo.hasDailyChallenge);
        Assert.True(save.systemInfo.hasDailyDiamond);
        Assert.True(Math.Abs((save.systemInfo.lastNetTime - DateTime.Now).TotalMinutes) < 5);

        // The side button comes 5 s later and offers the month-card diamond first.
        EngineLoop.RunSeconds(5.5f);
        Assert.Equal(UIDailyEvent.DailyEventType.DailyDiamond, DailyEventButton().type);
        DailyEventButton().OnClick();
        EngineLoop.RunFrames(2);
        UnityEngine.Object.FindObjectOfType<UIPopupDaily>().OnRewardButtonClicked();
        Assert.Equal(crystals + 30, save.resource.crystal.Get());
        Assert.Equal(2, (int)save.systemInfo.leftDiamondDays);
        Assert.False(save.systemInfo.hasDailyDiamond);

        // Then the login reward.
        EngineLoop.RunSeconds(5.5f);
        Assert.Equal(UIDailyEvent.DailyEventType.DailyReward, DailyEventButton().type);

        // The same day again: nothing reopens and nothing is paid twice.
        CheckOnlineClock();
        Assert.False(save.systemInfo.hasDailyDiamond);
        Assert.Equal(2, (int)save.systemInfo.leftDiamondDays);
        Assert.Equal(crystals + 30, save.resource.crystal.Get());
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    static void StartChallengeFromTheSideButton(GameSaveDataManager save)
    {
        save.systemInfo.hasDailyChallenge = true;
        BlSingleton<OfflineController>.Instance.RemoveUIDailyEvent();
        EngineLoop.RunSeconds(5.5f);
        Assert.Equal(UIDailyEvent.DailyEventType.DailyChallenge, DailyEventButton().type);
        DailyEventButton().OnClick();
        EngineLoop.RunFrames(2);
        // The challenge starts when the player confirms the popup.
        UIPopupManager.oneButtonPopup.GetComponentsInChildren<UILayerButton>()[0].UIButton.onClick.Invoke();
    }

    [Fact]
    public void TheDroneChallengeRunsOutAfterTwentySecondsAndPaysOneCrystal()
    {
        GameSaveDataManager save = Begin();
        int crystals = save.resource.crystal.Get();

        StartChallengeFromTheSideButton(save);
        DroneManager drones = BlSingletonMonoBehaviourObject<DroneManager>.Instance;
        Assert.True(drones.IsChallenging);
        Assert.Equal(5, Drones(DroneController.Source.Challenge).Count);

        EngineLoop.RunSeconds(19f);
        Assert.True(drones.IsChallenging);
        Assert.Equal(save.resource.crystal.Get(), crystals);

        EngineLoop.RunSeconds(1.5f);
        Assert.False(drones.IsChallenging);
        Assert.Equal(0, drones.ChallengeLeftTime);
        Assert.Equal(crystals + 1, save.resource.crystal.Get());
        Assert.False(save.systemInfo.hasDailyChallenge);
        // The drones nobody caught fly off.
        Assert.All(Drones(DroneController.Source.Challenge), d => Assert.Equal(DroneController.State.OutOfScreen, d.state));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void CatchingEveryChallengeDroneQuicklyPaysMore()
    {
        GameSaveDataManager save = Begin();
        int crystals = save.resource.crystal.Get();

        StartChallengeFromTheSideButton(save);
        DroneManager drones = BlSingletonMonoBehaviourObject<DroneManager>.Instance;
        EngineLoop.RunSeconds(2.5f);
        // Each tap on a challenge drone counts one (DroneController); five taps end the challenge.
        drones.challengeCounter = 5;
        EngineLoop.RunFrames(2);

        Assert.False(drones.IsChallenging);
        Assert.True(drones.ChallengeLeftTime > 17);
        Assert.Equal(crystals + 9, save.resource.crystal.Get());
        Assert.False(save.systemInfo.hasDailyChallenge);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void ConfirmingTheDronePopupPlaysTheAdAndOpensTheRewardPopup()
    {
        Begin();
        StatisticsDataNPCInfo npcInfo = BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics;
        int watched = npcInfo.totalWatchedVideoAds;

        UIPopupManager.CreateRewardPopup(DroneAdRewardType.Crystal, 5);
        EngineLoop.RunFrames(2);
        UIPopupDrone offer = UnityEngine.Object.FindObjectOfType<UIPopupDrone>();
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIPopupDroneReward>());

        offer.OnConfirmButtonClicked();
        EngineLoop.RunSeconds(1f);

        Assert.NotNull(UnityEngine.Object.FindObjectOfType<UIPopupDroneReward>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIPopupDrone>());
        Assert.Equal(watched + 1, npcInfo.totalWatchedVideoAds);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void EveryPopupAndSideButtonTheCodeLoadsByNameOpensFromItsPrefab()
    {
        Begin();
        UIPopupManager.CreateOneButtonPopup("t", "c", "ok");
        UIPopupManager.CreateTwoButtonPopup("t", "c", "no", "yes", null, null);
        UIPopupManager.CreateNotiPopup("t", "c");
        UIPopupManager.CreateOneButtonImagePopup("t", Resources.Load<Sprite>("Art/UI/Notice"), "ok");
        UIPopupManager.CreateTwoButtonImagePopup("t", Resources.Load<Sprite>("Art/UI/Notice"), "no", "yes", null, null);
        UIPopupManager.CreateRewardPopup(DroneAdRewardType.Gold, 1200);
        UIPopupManager.CreateGetRewardPopup(DroneAdRewardType.Enzyme, 3400);
        UIPopupManager.CreateErrorPopup("error");
        UIPopupManager.CreateOfflineReward(100, 200);
        UIPopupManager.CreateDailyReward(UIDailyEvent.DailyEventType.DailyDiamond);
        UIPopupManager.CreateLoginReward();
        UIPopupManager.CreateDailyADReward();
        UIPopupManager.CreateUpvotePopup();
        UnityEngine.Object.Instantiate(BlResourcesLoader.Instance.Load("UIOfflineEnzyme.prefab") as GameObject);
        UnityEngine.Object.Instantiate(BlResourcesLoader.Instance.Load("UIDailyEvent.prefab") as GameObject).GetComponent<UIDailyEvent>()
            .setIconType(UIDailyEvent.DailyEventType.DailyChallenge);
        UnityEngine.Object.Instantiate(Resources.Load("RemoveAD") as GameObject);
        EngineLoop.RunSeconds(1f);

        // The cached message boxes are hidden on close and shown again with the new text.
        UIPopupManager.oneButtonPopup.OnButtonClicked();
        UIPopupManager.twoButtonPopup.OnButtonClicked();
        EngineLoop.RunSeconds(1f);
        Assert.False(UIPopupManager.oneButtonPopup.gameObject.activeSelf);
        UIPopupManager.CreateOneButtonPopup("t2", "c2", "ok2");
        UIPopupManager.CreateTwoButtonPopup("t2", "c2", "no2", "yes2", null, null);
        EngineLoop.RunSeconds(1f);
        Assert.True(UIPopupManager.oneButtonPopup.gameObject.activeSelf);
        Assert.Contains("c2", UIPopupManager.oneButtonPopup.GetComponentsInChildren<UnityEngine.UI.Text>()[1].text);

        // The daily-ad login popup plays its ad before the spin.
        UIPopupLoginReward dailyAd = GameObject.FindGameObjectsWithTag("Untagged").Select(go => go.GetComponent<UIPopupLoginReward>())
            .Last(p => p != null);
        dailyAd.OnRewardButtonClicked();
        EngineLoop.RunFrames(3);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    // A coupon as the push sends it: "Coupon+<type>+<value>+<eventCode>" put through the inverse of
    // TZDeeplinkGiftController's reading steps (pair swap, reversal, half swap, character mirror).
    static string Coupon(int type, int value, string eventCode)
    {
        char[] c = ("Coupon+" + type + "+" + value + "+" + eventCode).ToCharArray();
        int n = c.Length;
        for (int i = 0; i < n; i++) c[i] = Mirror(c[i]);
        for (int i = 0; i < n / 2; i++) Swap(c, i, n / 2 + i);
        Array.Reverse(c);
        for (int i = 0; i < n - 1; i += 2) Swap(c, i, i + 1);
        return new string(c);
    }

    static char Mirror(char c)
    {
        if (c >= '0' && c <= '9') return (char)('0' + ('9' - c));
        if (c >= 'A' && c <= 'Z') return (char)('A' + ('Z' - c));
        if (c >= 'a' && c <= 'z') return (char)('a' + ('z' - c));
        if (c == '+') return '!';
        if (c == '!') return '+';
        return c;
    }

    static void Swap(char[] c, int i, int j) { char t = c[i]; c[i] = c[j]; c[j] = t; }

    [Fact]
    public void ACouponSendsGiftDronesOncePerEventCode()
    {
        GameSaveDataManager save = Begin();
        new GameObject("DeeplinkGift").AddComponent<TZDeeplinkGiftController>();

        BlSingleton<TZNotificationReceiver>.Instance.OnRemotePushClicked(Coupon(2, 7, "SPRING7"));
        EngineLoop.RunSeconds(1f);
        Assert.True(save.eventReward.CheckEventCode("SPRING7"));
        List<DroneController> gifts = Drones(DroneController.Source.DeeplinkGift);
        Assert.Equal(3, gifts.Count);
        Assert.All(gifts, d => Assert.Equal(DroneController.Present.Crystal, d.present));

        // The same coupon again, on the next return to the app, sends nothing.
        BlSingleton<TZNotificationReceiver>.Instance.OnRemotePushClicked(Coupon(2, 7, "SPRING7"));
        EngineLoop.SendToAll("OnApplicationPause", false);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(3, Drones(DroneController.Source.DeeplinkGift).Count);

        // Another event code is paid.
        BlSingleton<TZNotificationReceiver>.Instance.OnRemotePushClicked(Coupon(2, 2, "SUMMER2"));
        EngineLoop.SendToAll("OnApplicationPause", false);
        EngineLoop.RunSeconds(1f);
        Assert.True(save.eventReward.CheckEventCode("SUMMER2"));
        Assert.Equal(5, Drones(DroneController.Source.DeeplinkGift).Count);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
