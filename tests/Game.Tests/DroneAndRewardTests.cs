using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TimeServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Drones and rewards through the classes as the game joins them. In the battle (TestWorld.EnterBattle): the drone present
// on its timer behind the ad, the offline reward, the login spin and coupon gift drones. In a plain scene: the
// daily check against the stand-in online clock and the month-card diamond, the daily drone challenge and the
// popup prefabs.
public class DroneAndRewardTests
{
    // A plain scene with the canvas that popups hang under and the tables the popups read.
    static GameSaveDataManager Begin()
    {
        TestWorld.Begin();
        SceneManager.RegisterBuilder("RewardTestScene", () => new GameObject("Canvas").AddComponent<Canvas>());
        SceneManager.LoadNow("RewardTestScene");
        TestWorld.LoadTable<StringDataTable>();
        TestWorld.LoadTable<LanguageFontSizeDataTable>();
        TestWorld.LoadTable<SystemDataTable>();
        TestWorld.LoadTable<ExpMarkDataTable>();
        return BlSingleton<GameSaveDataManager>.Instance;
    }

    // The battle as a player reaches it, the save set up first (the battle tutorial done) and saved.
    internal static ScenePlayManager Battle(Action<GameSaveDataManager> setup)
    {
        TestWorld.Begin();
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        save.tutorial.Complete(TutorialIdentifier.GuideBattle, true);
        setup(save);
        save.FileSave();
        return TestWorld.EnterBattle();
    }

    internal static void NoExceptions()
    {
        Assert.True(EngineLoop.ExceptionCount == 0, EngineLoop.LastException == null ? "" : EngineLoop.LastException.ToString());
    }

    static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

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

    static UIDailyEvent DailyEventButton() { return Find<UIDailyEvent>(); }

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
        Find<UIPopupDaily>().OnRewardButtonClicked();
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
        NoExceptions();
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
        NoExceptions();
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
        NoExceptions();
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
        NoExceptions();
    }

    [Fact]
    public void ACodeThatIsNotACouponPaysNothingAndIsNotRecorded()
    {
        Battle(s => { });
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        int crystals = save.resource.crystal.Get();

        // The app opened from the push with a code in plain text: the battle's gift controller reads it and
        // finds no coupon in it.
        BlSingleton<TZNotificationReceiver>.Instance.OnRemotePushClicked("Coupon+2+7+SPRING7");
        EngineLoop.RunSeconds(8f);
        Assert.Empty(save.eventReward.deepLinkData);
        Assert.Empty(Drones(DroneController.Source.DeeplinkGift));
        Assert.Equal(crystals, save.resource.crystal.Get());
        Assert.False(save.eventReward.CheckEventCode("SPRING7"));
        NoExceptions();
    }

    [Fact]
    public void ADroneComesOnItsTimerAndItsPresentPaysAfterTheAd()
    {
        // From tier 3 the enzyme ad drone is open (NpcReward.csv); a save that never had the ad reward gets it first.
        ScenePlayManager play = Battle(s => s.stage.currentTier = 3);
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        save.drone.droneAppearTime = play.droneInterval - 1;
        EngineLoop.RunSeconds(0.9f);
        Assert.Empty(Drones(DroneController.Source.Play));
        EngineLoop.RunSeconds(0.2f);
        DroneController drone = Drones(DroneController.Source.Play).Single();
        Assert.Equal(DroneController.Present.EnzymeWithAd, drone.present);
        double present = BlSingleton<ZombieDataTableStage>.Instance.TotalEnzymeReward(3, (int)save.stage.currentWave)
            * BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneRewardEnzymeWithAdMultiplier).value;

        // Tapping the drone drops its box, which offers the present behind an ad.
        Assert.True(TestWorld.RunUntil(() =>
        {
            Input.SimulateTouch(Camera.main.WorldToScreenPoint(drone.transform.position));
            return Find<UIPopupDrone>() != null;
        }, 300));
        double enzyme = save.resource.enzyme;
        Find<UIPopupDrone>().OnConfirmButtonClicked();
        EngineLoop.RunSeconds(1f);
        Find<UIPopupDroneReward>().OnRewardButtonClicked();
        EngineLoop.RunSeconds(3f);
        // (The zombies that the heroes kill meanwhile add a little.)
        Assert.InRange((double)save.resource.enzyme - enzyme, present * 0.999, present * 1.5);
        Assert.True(save.drone.initialAdRewardReceived);
        NoExceptions();
    }

    [Fact]
    public void TimeAwayPaysOfflineEnzymeAndGoldFromTheSideButtonDoubledAfterTheAd()
    {
        // Three days away count as OffLineEnzymeMaxValidTimeMinutes, one day. (Past tier 10 the menu guides are skipped.)
        ScenePlayManager play = Battle(s =>
        {
            s.stage.currentTier = 11;
            s.tutorial.Complete(TutorialIdentifier.GuideGNB_GoldMine, true);
            s.systemInfo.lastPlayTime = DateTime.UtcNow.AddDays(-3);
        });
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        UIOfflineEnzyme button = null;
        Assert.True(TestWorld.RunUntil(() => (button = Find<UIOfflineEnzyme>()) != null, 600));
        ZombieWaveManagerController wave = play.ZombieManager_Get().waveManager;
        double offlineEnzyme = CurrencyHelper.GetExponentialCurrencyToTotal(wave.minimumRewardEnzymeValue, wave.minimumRewardExponent) * 1440;
        Assert.Equal(offlineEnzyme, button.Enzyme, 3);
        UIMineManager mine = VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance;
        Assert.True(button.Gold > 0 && button.Gold <= mine.maxGoldNum - save.resource.gold);

        // The popup's button plays the ad first, then pays double: the gold up to the mine's cap.
        double enzyme = save.resource.enzyme;
        button.GetEnzymeClick();
        EngineLoop.RunSeconds(1f);
        UIPopupOfflineReward popup = Find<UIPopupOfflineReward>();
        popup.OnRewardButtonClicked();
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(enzyme, (double)save.resource.enzyme);
        popup.OnRewardButtonClicked();
        EngineLoop.RunSeconds(2f);
        Assert.InRange((double)save.resource.enzyme - enzyme, 2 * offlineEnzyme * 0.999, 2 * offlineEnzyme * 1.01);
        Assert.Equal(mine.maxGoldNum, (double)save.resource.gold, 3);
        NoExceptions();
    }

    [Fact]
    public void TheLoginSpinOfANewDayPaysOneRewardOnce()
    {
        // Tier 2 and a day past the last online check: the battle asks the clock as it starts.
        Battle(s =>
        {
            s.stage.currentTier = 2;
            s.systemInfo.firstSaveTime = DateTime.UtcNow.AddDays(-3);
            s.systemInfo.lastNetTime = DateTime.Now.AddDays(-2);
        });
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        RunUntil(() => DailyEventButton() != null, 20);
        Assert.Equal(UIDailyEvent.DailyEventType.DailyReward, DailyEventButton().type);

        Func<double[]> wallet = () => new double[] { save.resource.enzyme, save.resource.gold, save.resource.crystal.Get(), save.gnb_itemShop.freeTicket.GetTicketCount() };
        double[] before = wallet();
        TestWorld.Tap(DailyEventButton().gameObject);
        EngineLoop.RunSeconds(1f);
        UIPopupLoginReward spin = Find<UIPopupLoginReward>();
        spin.OnRewardButtonClicked();
        Assert.True(TestWorld.RunUntil(() => !save.systemInfo.hasLoginReward, 1200));
        double[] after = wallet();
        Assert.Equal(1, Enumerable.Range(0, 4).Count(i => after[i] > before[i]));
        spin.OnRewardButtonClicked();
        EngineLoop.RunSeconds(1f);

        // The daily-ad popup follows, and its button plays an ad.
        UIPopupLoginReward dailyAd = Find<UIPopupLoginReward>();
        Assert.True(dailyAd != null && dailyAd != spin, "the daily-ad popup did not open");
        dailyAd.OnRewardButtonClicked();
        EngineLoop.RunFrames(3);
        Assert.Equal(GameSaveDataNPCInfoStatistics.eNPCInfoStatistics.WatchedVideoAD, BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.playerState);

        // The same day again: the spin is not offered again.
        CheckOnlineClock();
        EngineLoop.RunSeconds(6f);
        Assert.False(save.systemInfo.hasLoginReward);
        Assert.NotEqual(UIDailyEvent.DailyEventType.DailyReward, DailyEventButton().type);
        NoExceptions();
    }
}
