/*
 * Drives the battle scene through TestWorld and EngineLoop to check the settings layer and its
 * pages, the battle guide, reminders, rating and like-reward popups, the back key and the sound
 * manager. Each test builds a save (through Battle or TestWorld.Begin directly), acts by tapping
 * UI objects by their paths or by calling components, advances frames, and then checks the save
 * singleton, other singletons, recorded device calls or captured log text. Tests that check what
 * persists call FileSave or send OnApplicationPause before TestWorld.Restart, then fetch the
 * singletons again rather than keep old references. The helpers read private fields by reflection,
 * so they depend on those fields' names and declaring classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Settings and more in the battle that TestWorld.EnterBattle starts: the settings layer and its pages reached by taps
// from the bar's extra menu (statistics, cheats, language), the battle guide, local notifications, review
// prompt and like reward, back button and sound.
public class SettingsAndMoreTests
{
    #region building
    // A game whose guides are done (unless guides is false), started into the battle.
    static ScenePlayManager Battle(Action<GameSaveDataManager> prepare = null, bool guides = true)
    {
        // TestWorld.Begin comes first so that the save singleton fetched next belongs to this run.
        TestWorld.Begin();
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        // The loop condition tests guides, so with guides false no identifier is marked; otherwise
        // every identifier from GuideBattle up to, but not including, Max is completed.
        for (var id = TutorialIdentifier.GuideBattle; guides && id < TutorialIdentifier.Max; id++)
            save.tutorial.Complete(id, true);
        // prepare runs after the guides are marked, so it can undo any of them, and before
        // FileSave, so its changes are also in the saved file.
        if (prepare != null) prepare(save);
        save.FileSave();
        ScenePlayManager play = TestWorld.EnterBattle();
        // A second of frames passes before the caller gets the scene, so that the scene's first
        // updates have run before any tap or check.
        EngineLoop.RunSeconds(1f);
        return play;
    }

    static void NoExceptions()
    {
        // The message carries the last exception's text so that a failure shows which error was
        // thrown; it is empty when there was none.
        Assert.True(EngineLoop.ExceptionCount == 0, EngineLoop.LastException == null ? "" : EngineLoop.LastException.ToString());
    }

    static GameObject Node(string name, Transform parent, float width = 100f, float height = 40f)
    {
        var go = new GameObject(name);
        // Passing false keeps the node's local values, so it starts at its parent's origin instead
        // of holding on to a world position.
        go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    /// <summary>
    /// The label gets the default 100 by 40 size from Node.
    /// </summary>
    static Text Label(string name, Transform parent) { return Node(name, parent).AddComponent<Text>(); }

    /// <summary>
    /// The layer is looked up at its Setting slot in LayerArray on every use, so it always reflects
    /// the current layer object.
    /// </summary>
    static UISettingLayer SettingLayer { get { return (UISettingLayer)BlSingleton<UILayerController>.Instance.LayerArray[(int)UILayerController.GNBLayer.Setting]; } }

    // Taps a button of the settings layer by its path under the layer.
    static void Tap(string path) { TestWorld.Tap(SettingLayer.transform.Find(path).gameObject); }

    /// <summary>
    /// This is the wait condition after each tap that opens or switches a page: the layer takes
    /// input and no layer animation is running.
    /// </summary>
    static bool SettledOpen() { return SettingLayer.ButtonInteractable && !BlSingleton<UILayerController>.Instance.IsLayerAnimating; }

    // Opens the settings layer by its icon in the bar's extra menu and waits for its open animation.
    static UISettingLayer OpenSettings()
    {
        // This taps the bar's extra icon, then the Setting entry of its pop-out.
        TestWorld.TapPopOut("IconExtra", "Setting");
        // This gives the open animation up to 120 frames.
        Assert.True(TestWorld.RunUntil(SettledOpen, 120));
        return SettingLayer;
    }

    // Switches the settings layer to a page by its button on the settings page and waits for the page to open.
    static T Page<T>(string button) where T : UISettingInterface
    {
        // Page buttons sit under the layer's Setting page, so the path gets that prefix.
        Tap("Setting/" + button);
        Assert.True(TestWorld.RunUntil(SettledOpen, 120));
        // GetComponentInChildren by default skips inactive objects, so only a page that is showing
        // can be found.
        T page = SettingLayer.GetComponentInChildren<T>();
        // A page that exists but does not take input counts as not open.
        Assert.True(page != null && page.buttonInteractable, typeof(T).Name + " is not open");
        return page;
    }

    // The battle guide's floating texts on screen.
    static List<TutorialExtensionGuideBattleTextObjectController> GuideTexts()
    {
        // The private list is returned by reference, so each call shows the texts currently on
        // screen; a renamed field makes GetField return null and the call throw.
        return (List<TutorialExtensionGuideBattleTextObjectController>)typeof(TutorialExtensionGuideBattle)
            .GetField("textControllerList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(BlSingleton<TutorialExtensionGuideBattle>.Instance);
    }

    // A text of a component, without its size tags, line by line.
    static string[] Lines(Component owner, string field)
    {
        // The field is looked up on the base type because private fields declared on a base class
        // are not returned by GetField on the derived type.
        Text text = (Text)owner.GetType().BaseType.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        // Tags such as size markers are removed, and the trailing newline is trimmed so the split
        // has no empty last entry; for example, "<size=30>7</size>\n12\n" gives ["7", "12"].
        return System.Text.RegularExpressions.Regex.Replace(text.text, "<[^>]+>", "").TrimEnd('\n').Split('\n');
    }

    // A text of a shipped CSV table (ScriptData/<table>.csv), by its name.
    static string Csv(string table, string name)
    {
        // The tables are read from the Resources folder beside the test assembly, not through the
        // game's loader.
        string path = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "ScriptData", table + ".csv");
        // The count of 2 keeps any commas in the text: "set002,Hello, there" gives "Hello, there".
        // First throws when no row has that name.
        return System.IO.File.ReadAllLines(path).Select(l => l.Split(new[] { ',' }, 2)).First(f => f[0] == name)[1];
    }

    static List<KeyValuePair<string, object[]>> DeviceCalls(string method)
    {
        // Recorded keys are qualified by class, so the method is matched on its last part; tests
        // clear the record first so that only calls made by the action under test are counted.
        return AndroidJavaObject.RecordedCalls.Where(c => c.Key.EndsWith("." + method)).ToList();
    }
    #endregion

    [Fact]
    public void SoundMusicAndPushTogglesChangeTheSettingSaveItAndReachTheSoundManagerAndTheDevice()
    {
        ScenePlayManager play = Battle();
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        OpenSettings();
        Assert.True(BlSoundManager.Instance.IsPlaying("BGM_ingame.wav"));

        // Sound and music start on, so one tap of each turns it off.
        Tap("Setting/Sound");
        Tap("Setting/Music");
        Assert.False(save.gnb_setting.soundPlay);
        Assert.False(save.gnb_setting.musicPlay);
        // The sound manager's flags follow the saved setting at the moment of the tap.
        Assert.False(BlSoundManager.Instance.IsEnableEffectPlay);
        Assert.False(BlSoundManager.Instance.IsEnableBGMPlay);
        Assert.False(BlSoundManager.Instance.IsPlaying("BGM_ingame.wav"));

        // Push on registers the device with the notification plugin.
        AndroidJavaObject.RecordedCalls.Clear();
        // Push starts off, so the tap turns it on; the device side is checked through the
        // UnregistNoti call the plugin recorded.
        Tap("Setting/Push");
        Assert.True(save.gnb_setting.pushState);
        Assert.NotEmpty(DeviceCalls("UnregistNoti"));

        // Music back on starts the battle music again.
        Tap("Setting/Music");
        // A second music tap turns it back on.
        Assert.True(BlSoundManager.Instance.IsPlaying("BGM_ingame.wav"));
        // A third tap leaves music off again, so the restart below reads it as off.
        Tap("Setting/Music");
        NoExceptions();

        // Leaving the app saves; the next start reads the settings back into the sound manager.
        EngineLoop.SendToAll("OnApplicationPause", true);
        // The pause message comes first so that the settings are written before the game starts
        // again from the file.
        TestWorld.Restart();
        // The save singleton is fetched again after the restart.
        save = BlSingleton<GameSaveDataManager>.Instance;
        Assert.False(save.gnb_setting.soundPlay);
        Assert.False(save.gnb_setting.musicPlay);
        Assert.True(save.gnb_setting.pushState);
        Assert.False(BlSoundManager.Instance.IsEnableEffectPlay);
        Assert.False(BlSoundManager.Instance.IsEnableBGMPlay);
    }

    [Fact]
    public void TheExtraMenuIconsOpenTheTrophiesTheLeaderboardAndTheSocialPage()
    {
        Battle();
        // The trophies layer needs 0.6 seconds of frames for its open animation before it is
        // checked as the current layer.
        TestWorld.TapPopOut("IconExtra", "Trophy");
        EngineLoop.RunSeconds(0.6f);
        Assert.True(BlSingleton<UILayerController>.Instance.CurrentLayer is UITrophyLayer, "the trophies are not open");
        // The extra icon is tapped again from the bar before the next two entries are tapped from
        // its pop-out.
        TestWorld.Tap(GameObject.Find("GMB").transform.Find("IconExtra").gameObject);
        EngineLoop.RunSeconds(0.6f);

        // The leaderboard asks to sign in first (never signed in here); the social page opens in the browser and
        // its badge is put away for good.
        string log = TestWorld.Logged(() =>
        {
            TestWorld.TapPopOut("IconExtra", "LeaderBoard");
            TestWorld.TapPopOut("IconExtra", "Social");
        });
        // The log shows that authentication was attempted and reported false.
        Assert.Contains("TZGameCenterManager.Authenticate : False", log);
        Assert.Contains("OpenURL: https://www.facebook.com/", log);
        // The flag stays in PlayerPrefs, so it outlasts the session.
        Assert.Equal(1, PlayerPrefs.GetInt("FBLeaderboard", 0));
        NoExceptions();
    }

    [Fact]
    public void EscapeInTheBattleAsksWhetherToQuitAndNoKeepsTheGameRunning()
    {
        Battle();
        StringDataTable strings = BlSingleton<StringDataTable>.Instance;
        // The escape key stands for the device's back button.
        Input.SimulateKeyDown(KeyCode.Escape);
        EngineLoop.RunFrame();
        UIPopupTwoButton popup = UIPopupManager.twoButtonPopup;
        Assert.True(popup != null && popup.gameObject.activeSelf, "no quit prompt");
        // The prompt is recognised by the bat015 string in any of its texts.
        Assert.Contains(popup.GetComponentsInChildren<Text>(), t => t.text.Contains(strings.Get("bat015")));
        // The button is pressed only after a second of frames has passed with the prompt open.
        EngineLoop.RunSeconds(1f);

        // The left button is "no".
        popup.GetComponentsInChildren<UILayerButton>()[0].UIButton.onClick.Invoke();
        EngineLoop.RunSeconds(1f);
        Assert.False(popup.gameObject.activeSelf);
        // Answering no must not request quitting, leave a layer open or stop the objects' updates;
        // a delta time above zero shows that time still runs.
        Assert.False(EngineLoop.QuitRequested);
        Assert.False(BlSingleton<UILayerController>.Instance.IsLayerOpened);
        Assert.True(BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid());
        Assert.True(BlMonoBehaviourObjectManager.deltaTime > 0f);
        NoExceptions();
    }

    [Fact]
    public void PausingTheBattleWithPushOnRegistersTheRemindersWithTheirTimesAndStrings()
    {
        // pushState is set through prepare, so it is saved before the battle starts.
        ScenePlayManager play = Battle(save => save.gnb_setting.pushState = true);
        SystemDataTable system = BlSingleton<SystemDataTable>.Instance;
        StringDataTable strings = BlSingleton<StringDataTable>.Instance;
        AndroidJavaObject.RecordedCalls.Clear();
        // The current time is taken in milliseconds since 1970, the unit of the fire times, just
        // before pausing; the 10,000 ms tolerance below covers the gap.
        double now = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        // Pausing the app is what registers the reminders.
        EngineLoop.SendToAll("OnApplicationPause", true);

        // RegistNoti(title, body, fire time in ms since 1970, id): reminders 1 to 10 after their hours.
        var calls = DeviceCalls("RegistNoti").ToDictionary(c => (int)c.Value[3], c => c.Value);
        // Reminders are keyed by the id in the fourth argument, so all ten ids must be present.
        for (int n = 1; n <= 10; n++)
        {
            Assert.True(calls.ContainsKey(n), "reminder " + n);
            // The enum name is built from n, for example LocalNoti3_Time, and Enum.Parse throws if
            // that member does not exist; the value is in hours.
            var hours = system.Get((SystemDataTableRecord.Type)Enum.Parse(typeof(SystemDataTableRecord.Type), "LocalNoti" + n + "_Time")).value;
            Assert.Equal("Zap Zombies", calls[n][0]);
            // Hours become milliseconds: 2 hours gives 7,200,000 ms after now.
            Assert.InRange((long)calls[n][2] - now, hours * 3600000 - 10000, hours * 3600000 + 10000);
            // The string key pads n to three digits, for example lon004 for n = 4.
            string text = strings.Get(string.Format("lon{0:000}", n));
            // The full-power and next-boss reminders name the enzymes earned offline by then.
            if (n == 2 || n == 4)
                text = string.Format(text, CurrencyHelper.PrintExponentString(OfflineController.GetOfflineEznyme(hours * 60)));
            // Any reminder other than 2 and 4 uses its table string unchanged.
            Assert.Equal(text, calls[n][1]);
        }
        // The gold mine reminder fires when the mine will be full.
        Assert.Equal(strings.Get("goldMinePush"), calls[(int)TZNotificationRegister.LocalNotiID.GoldMine][1]);
        // The alarms are saved on the device exactly once per pause.
        Assert.Single(DeviceCalls("SaveAlarmsInfo"));

        // Coming back clears them.
        EngineLoop.SendToAll("OnApplicationPause", false);
        // Resuming unregisters them again.
        Assert.NotEmpty(DeviceCalls("UnregistNoti"));
        NoExceptions();
    }

    [Fact]
    public void ANewGameWalksTheBattleGuideFromItsFirstStepAndTheFinishedGuideIsSavedAndNotShownAgain()
    {
        // There is no Battle helper here, so the save is new and the guide has not been done.
        TestWorld.Begin();
        TestWorld.EnterBattle();
        TutorialItem guide = BlSingleton<TutorialManager>.Instance.GetTutorialItem(TutorialIdentifier.GuideBattle);
        // A new save starts the guide at its fade-in step.
        Assert.Equal(TutorialIdentifier.GuideBattle_FadeIn, guide.CurrentProcessingSubItemIdentifier());

        // Fade-in, the eight guide texts in order, then the next-wave step; the bar is away meanwhile.
        Transform bar = GameObject.Find("GMB").transform;
        // The bar's height is noted while the guide has it away.
        float hiddenY = bar.localPosition.y;
        var steps = new List<TutorialIdentifier>();
        var texts = new List<string>();
        var seen = new HashSet<TutorialExtensionGuideBattleTextObjectController>();
        Assert.True(TestWorld.RunUntil(() =>
        {
            // A step is recorded each time the processing index passes the number recorded so far,
            // so the list holds one entry for each step the guide advances to.
            if (guide.currentProcessingSubItemIndex >= steps.Count) steps.Add(guide.CurrentProcessingSubItemIdentifier());
            // The seen set adds each text object once, even though it stays on screen for many
            // frames.
            foreach (var text in GuideTexts())
                if (seen.Add(text)) texts.Add(text.textController.text.text);
            return guide.state == TutorialItem.State.Finished;
        }, 60 * 120), "the guide did not finish");
        // The expected steps are 1 fade-in, 8 tap waits and 1 next-wave step, 10 in all.
        Assert.Equal(new[] { TutorialIdentifier.GuideBattle_FadeIn }.Concat(Enumerable.Repeat(TutorialIdentifier.GuideBattle_WaitingTap, 8))
            .Concat(new[] { TutorialIdentifier.GuideBattle_NextWave }), steps);
        GuideDataTable guides = BlSingleton<GuideDataTable>.Instance;
        // Range(2, 8) gives 2 to 9, so the texts must be tut002 to tut009 in that order.
        Assert.Equal(Enumerable.Range(2, 8).Select(i => guides.Get("tut00" + i)), texts);
        // When the guide ends, the bar stands one screen height above where it was noted.
        Assert.Equal(hiddenY + Screen.height, bar.localPosition.y);
        Assert.True(BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle));
        NoExceptions();

        // Saved on leaving; the next start goes straight to the battle without the guide.
        EngineLoop.SendToAll("OnApplicationPause", true);
        TestWorld.Restart();
        TestWorld.EnterBattle();
        EngineLoop.RunSeconds(3f);
        // A completed guide gets no tutorial item on the next start.
        Assert.Null(BlSingleton<TutorialManager>.Instance.GetTutorialItem(TutorialIdentifier.GuideBattle));
        Assert.Empty(GuideTexts());
        Assert.Equal(hiddenY + Screen.height, GameObject.Find("GMB").transform.localPosition.y);
        NoExceptions();
    }

    [Fact]
    public void TheStatisticsPageShowsTheCurrentAndTotalValuesKeptByTheStatisticsManager()
    {
        // Tier 7 is set in prepare so that the current tier row has a known value.
        Battle(save => save.stage.currentTier = 7);
        StatisticsDataManager stats = BlSingleton<StatisticsDataManager>.Instance;
        ExpMarkDataTable marks = BlSingleton<ExpMarkDataTable>.Instance;
        OpenSettings();

        // Kills before an awaken count in the total only.
        stats.battleSceneStatistics.SetKillZombies(1000000);
        // AwakenFileInitialize clears the current counters, so the next 25 kills are the only
        // current kills, while the total also keeps the million.
        stats.battleSceneStatistics.SetkillBoss(3);
        stats.AwakenFileInitialize();
        stats.battleSceneStatistics.SetKillZombies(25);
        stats.battleSceneStatistics.SetMaxReachedTier(12);
        stats.itemStatistics.SetAcquiredCrystal(40);
        stats.npcInfoStatistics.SetNPCClickedCount(9);
        stats.npcInfoStatistics.SetDroppedNPCGold(500);
        stats.npcInfoStatistics.SetDroppedNPCEnzyme(70);
        // Both kill counts are read after the setters so that the rows are compared with what the
        // manager keeps.
        double kills = stats.battleSceneStatistics.currentKillZombies, allKills = stats.battleSceneStatistics.totalKillZombies;

        UIAnalyticsContext page = Page<UIAnalyticsContext>("Statistics");
        UIAnalyticsCell current = page.GetComponentInChildren<UIAnalyticsCurrent>(), total = page.GetComponentInChildren<UIAnalyticsTotal>();
        // Rows are read by index from the value and entry texts, one line per row.
        string[] currentValues = Lines(current, "m_valueText"), totalValues = Lines(total, "m_valueText");
        StringDataTable strings = BlSingleton<StringDataTable>.Instance;
        Assert.Equal(strings.Get("stt006"), Lines(current, "m_entryText")[2]);
        // Row 1 is the tier: 7 for now, 12 for the best reached.
        Assert.Equal("7", currentValues[1]);
        Assert.Equal(marks.ValueToStringWithExponent(kills), currentValues[2]);
        // The awaken cleared the current boss kills, so only the total shows the 3.
        Assert.Equal(marks.ValueToStringWithExponent(0), currentValues[3]);
        // Row 0 is the time played, as hours, minutes and seconds.
        Assert.Matches(@"^\d\d:\d\d:\d\d$", currentValues[0]);
        Assert.Equal(strings.Get("stt006"), Lines(total, "m_entryText")[2]);
        Assert.Equal("12", totalValues[1]);
        Assert.Equal(marks.ValueToStringWithExponent(allKills), totalValues[2]);
        Assert.Equal(marks.ValueToStringWithExponent(3), totalValues[3]);
        // The crystals stand fifth from the end of the total list.
        Assert.Equal("40", totalValues[totalValues.Length - 5]);

        // Each row stands beside its own value: the all-time ones, and the tap damage, that of one tap of every hero.
        string[] totalEntries = Lines(total, "m_entryText");
        // Values are looked up by their label's text; a label that is missing gives index -1 and
        // the lookup throws.
        Func<string, string> totalOf = key => totalValues[Array.IndexOf(totalEntries, strings.Get(key))];
        Assert.Equal("40", totalOf("stt035"));
        Assert.Equal("9", totalOf("stt029"));
        Assert.Equal(marks.ValueToStringWithExponent(500), totalOf("stt038"));
        Assert.Equal(marks.ValueToStringWithExponent(70), totalOf("stt037"));
        string[] currentEntries = Lines(current, "m_entryText");
        Func<string, string> currentOf = key => currentValues[Array.IndexOf(currentEntries, strings.Get(key))];
        Assert.Equal(marks.ValueToStringWithExponent(stats.factoryStatistics.currentGainedGold), currentOf("stt025"));
        Assert.Equal("40", currentOf("stt023"));
        Assert.Equal("9", currentOf("stt029"));
        HeroManager heroes = TZSceneHelper.Scene().HeroManager_Get();
        double tapDamage = 0;
        // The expected tap damage is the sum of one normal shot from each hero.
        for (int i = 0; i < heroes.HeroCount(); i++) tapDamage += heroes.Hero(i).weaponNew.GetDamageNormal();
        Assert.True(tapDamage > 0);
        Assert.Equal(strings.Get("stt013"), Lines(current, "m_entryText")[8]);
        Assert.Equal(marks.ValueToStringWithExponent(tapDamage), currentValues[8]);

        // The cells stand one under the other, each as high as its lines.
        RectTransform currentRect = current.GetComponent<RectTransform>(), totalRect = total.GetComponent<RectTransform>();
        // anchoredPosition is taken as the cell's centre: the total cell's top must lie at or
        // below the current cell's bottom, within 0.01.
        Assert.True(totalRect.anchoredPosition.y + totalRect.sizeDelta.y / 2 <= currentRect.anchoredPosition.y - currentRect.sizeDelta.y / 2 + 0.01f);
        NoExceptions();
    }

    [Theory]
    [InlineData("Currency")]
    [InlineData("Crystal")]
    [InlineData("Biochip")]
    [InlineData("ItemTicket")]
    [InlineData("Stage")]
    [InlineData("InfiniteWaveEnzyme")]
    [InlineData("DronePopup")]
    [InlineData("ClearCash")]
    [InlineData("DataReset")]
    public void EachCheatOfTheCheatPageChangesTheSaveDataAsItSays(string cheat)
    {
        // Enzyme and gold start at 100, so the changes made by the cheats can be seen.
        Battle(s => { s.resource.enzyme = 100; s.resource.gold = 100; });
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        OpenSettings();
        Page<UICheatContext>("Cheat");
        // Each cheat's buttons sit under its own UICheat node in the scrolled content.
        Action<string> tap = button => Tap("Cheat/ScrollLayer/Content/UICheat" + button);
        switch (cheat)
        {
            case "Currency":
                // The exponent steps by 3: enzyme and gold are set to 10^6.
                tap("Currency/OnIncreaseExponentCount");
                tap("Currency/OnGetCurrency");
                Assert.Equal(1e6, (double)save.resource.enzyme);
                Assert.Equal(1e6, (double)save.resource.gold);
                break;
            case "Crystal":
                int crystals = save.resource.crystal.Get();
                // One press of increase followed by get adds 10 crystals.
                tap("Crystal/OnIncreaseCrystal");
                tap("Crystal/OnGetCrystal");
                Assert.Equal(crystals + 10, save.resource.crystal.Get());
                break;
            case "Biochip":
                int chips = save.gnb_implant.bioChip;
                // Two presses of increase followed by get add 100 chips.
                tap("Biochip/OnIncreaseBiochip");
                tap("Biochip/OnIncreaseBiochip");
                tap("Biochip/OnGetBiochip");
                Assert.Equal(chips + 100, save.gnb_implant.bioChip);
                break;
            case "ItemTicket":
                // Ticket type 1 is counted before and after; one press each of the type and count
                // buttons adds 2 tickets.
                int tickets = save.gnb_itemShop.freeTicket.GetTicketCount(1);
                tap("ItemTicket/OnTypeButton");
                tap("ItemTicket/OnCountButton");
                tap("ItemTicket/OnGetTicket");
                Assert.Equal(tickets + 2, save.gnb_itemShop.freeTicket.GetTicketCount(1));
                break;
            case "Stage":
                // Twenty tiers on, past that tier's last wave: the battle goes on from the next one.
                int tier = (int)save.stage.currentTier;
                tap("Stage/OnIncreaseTier");
                tap("Stage/OnMoveTier");
                // The expected tier is the tier of the wave after wave 10 of the tier twenty
                // above, and the battle resumes at wave 1.
                Assert.Equal(BlSingleton<ZombieDataTableStage>.Instance.GetNextWave(tier + 20, 10).tierIdentifier, (int)save.stage.currentTier);
                Assert.Equal(1, (int)save.stage.currentWave);
                break;
            case "InfiniteWaveEnzyme":
                // The reward is computed for the current tier and wave before the tap, ten times
                // over; it is then compared with the 100 enzyme set earlier.
                double reward = ZombieWaveManagerController.TotalRewardEnzyme((int)save.stage.currentTier, (int)save.stage.currentWave) * 10;
                tap("InfiniteWaveEnzyme/OnGetTenTimesClearEnzyme");
                Assert.True(reward > 0);
                Assert.Equal(100 + reward, (double)save.resource.enzyme, 6);
                break;
            case "DronePopup":
                tap("DronePopup/OnRewardTypeChange");
                tap("DronePopup/OnPopup");
                UIPopupDrone popup = UnityEngine.Object.FindObjectOfType<UIPopupDrone>();
                Assert.NotNull(popup);
                // One reward type change selects type 1, read from the popup's private field.
                Assert.Equal((DroneAdRewardType)1, (DroneAdRewardType)typeof(UIPopupDrone).GetField("m_rewardType", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(popup));
                break;
            case "ClearCash":
                PlayerPrefs.SetInt("FBLeaderboard", 1);
                // The button name is used as it stands in the layer.
                tap("ClearCash/OnClearCach");
                Assert.False(PlayerPrefs.HasKey("FBLeaderboard"));
                break;
            case "DataReset":
                // A new game, saved, and the battle started again through the awaken scene.
                save.stage.currentTier = 9;
                BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetKillZombies(500);
                tap("DataReset/OnDataReset");
                // The reset reloads the scene, so the test waits up to 600 frames for ScenePlay to
                // be active with its manager.
                Assert.True(TestWorld.RunUntil(() => SceneManager.GetActiveScene().name == "ScenePlay" && UnityEngine.Object.FindObjectOfType<ScenePlayManager>() != null, 600));
                EngineLoop.RunSeconds(1f);
                Assert.Equal(1, (int)save.stage.currentTier);
                Assert.Equal(0, (double)save.resource.enzyme);
                Assert.False(save.tutorial.Complete(TutorialIdentifier.GuideBattle));
                Assert.Equal(0, BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.totalKillZombies);
                // The new game runs the battle guide again, so the test waits for it to finish.
                Assert.True(TestWorld.RunUntil(() => save.tutorial.Complete(TutorialIdentifier.GuideBattle), 60 * 120), "the guide did not finish");
                Assert.Equal(-580f, GameObject.Find("GMB").transform.localPosition.y);
                // After the restart, tier 1 shows that the reset was saved to the file.
                TestWorld.Restart();
                Assert.Equal(1, (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);
                break;
        }
        NoExceptions();
    }

    [Fact]
    public void SwitchingTheLanguageReloadsTheStringAndGuideTablesInItAndLocalizedImagesFollow()
    {
        Battle();
        StringDataTable strings = BlSingleton<StringDataTable>.Instance;
        GuideDataTable guides = BlSingleton<GuideDataTable>.Instance;
        // The language starts as English in a new save.
        Assert.Equal("English", BlSingleton<GameSaveDataManager>.Instance.gnb_setting.language);
        // Expected texts come straight from the CSV files, so the table's loading is checked
        // against its source.
        Assert.Equal(Csv("TapZombie_String/English", "set002"), strings.Get("set002"));
        OpenSettings();
        Page<UILanguageContext>("Language");

        // Choosing a language reloads the battle scene.
        Tap("Language/ChineseSimplified");
        Assert.True(TestWorld.RunUntil(() => SceneManager.GetActiveScene().name == "ScenePlay" && UnityEngine.Object.FindObjectOfType<ScenePlayManager>() != null, 600));
        EngineLoop.RunSeconds(1f);
        Assert.Equal("ChineseSimplified", BlSingleton<GameSaveDataManager>.Instance.gnb_setting.language);
        Assert.Equal(Csv("TapZombie_String/ChineseSimplified", "set002"), strings.Get("set002"));
        Assert.NotEqual(Csv("TapZombie_String/English", "set002"), strings.Get("set002"));
        Assert.Equal(Csv("TapZombie_Guide/GuideChineseSimplified", "tut002"), guides.Get("tut002"));
        // Both tables must have switched: the guide text differs from the English file.
        Assert.NotEqual(Csv("TapZombie_Guide/GuideEnglish", "tut002"), guides.Get("tut002"));

        // A localized image takes the sprite of the chosen language.
        GameObject logo = new GameObject("Logo");
        // The object is made inactive before its components are added, so it turns on only once
        // imgPath is set.
        logo.SetActive(false);
        logo.AddComponent<Image>();
        logo.AddComponent<LocalizeImage>().imgPath = "title";
        logo.SetActive(true);
        // The sprite is the chosen language's version of the title image.
        Assert.Equal("title_cn_s", logo.GetComponent<Image>().sprite.name);
        NoExceptions();

        // The choice is saved.
        TestWorld.Restart();
        Assert.Equal("ChineseSimplified", BlSingleton<GameSaveDataManager>.Instance.gnb_setting.language);
    }

    [Fact]
    public void TheRatingPopupsOpenAfterTier2AndPastTier15AndAskInTwoSteps()
    {
        // Clearing tier 2's last wave asks, two seconds later, whether the player enjoys the game.
        ScenePlayManager play = Battle(s => { s.stage.currentTier = 2; s.stage.currentWave = 10; });
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        // The wave is set again on the live save before PrepareNextWave clears it.
        save.stage.currentWave = 10;
        save.stage.bossState = GameSaveDataStage.BossState.Normal;
        // Clearing tier 2's last wave moves the stage on to tier 3.
        play.PrepareNextWave(true);
        Assert.Equal(3, (int)save.stage.currentTier);
        EngineLoop.RunSeconds(1f);
        // One second in, no popup has appeared yet; by 2.5 seconds it has.
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIPopupUpvote>());
        EngineLoop.RunSeconds(1.5f);
        UIPopupUpvote upvote = UnityEngine.Object.FindObjectOfType<UIPopupUpvote>();
        Assert.NotNull(upvote);
        StringDataTable strings = BlSingleton<StringDataTable>.Instance;
        // The question text is found by either of the two prompts that the popup shows.
        Func<string> context = () => upvote.GetComponentsInChildren<Text>().Select(t => t.text).First(t => t.Contains(strings.Get("enjoyingZapZombies")) || t.Contains(strings.Get("rateUs5StarsOnGooglePlay")));
        Assert.Contains(strings.Get("enjoyingZapZombies"), context());
        // The first confirm turns the question into the rating request in the same popup.
        upvote.OnConfirmButtonClicked();
        Assert.Contains(strings.Get("rateUs5StarsOnGooglePlay"), context());
        upvote.OnConfirmButtonClicked();
        EngineLoop.RunSeconds(1f);
        // The popup object has been destroyed; Unity's overloaded == treats a destroyed object as
        // null.
        Assert.True(upvote == null);

        // Tier 3 cleared asks nothing.
        save.stage.currentWave = 10;
        // Clearing tier 3 does not open the rating popup.
        play.PrepareNextWave(true);
        EngineLoop.RunSeconds(3f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIPopupUpvote>());
        // (It shows an ad instead, behind a pause box that the player closes.)
        UIPopupManager.oneButtonPopup.OnButtonClicked();
        EngineLoop.RunSeconds(1f);

        // Past tier 15, unlocking Larry asks for a review; its rate button records the review.
        save.stage.currentTier = 16;
        save.gnb_heroes.gnb_heroes_opened[(int)HeroScriptData.Identifier.Larry] = true;
        // Two frames give the game time to notice the new tier and the opened hero.
        EngineLoop.RunFrames(2);
        UIPopupTwoButton review = UIPopupManager.twoButtonPopup;
        Assert.True(review != null && review.gameObject.activeSelf, "no review popup");
        Assert.True(save.estimate.bShowLarryReview);
        UILayerButton[] buttons = review.GetComponentsInChildren<UILayerButton>();
        // The right button, at index 1, carries the rvi004 rate text.
        Assert.Contains(strings.Get("rvi004"), buttons[1].ButtonText.text);
        buttons[1].UIButton.onClick.Invoke();
        Assert.True(save.estimate.isReviewed);
        NoExceptions();
    }

    [Fact]
    public void TheLikeRewardPaysItsCrystalsOnceAfterThePageVisit()
    {
        // The gem shop layer becomes the current layer, and the test row is built under it.
        Battle();
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        TestWorld.TapPopOut("IconShop", "GemShop");
        EngineLoop.RunSeconds(1f);
        UIItemCellData cell = LikeRewardRow(BlSingleton<UILayerController>.Instance.CurrentLayer.transform);
        // The expected payout is read from the system table.
        int crystals = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.LikeRewardCrystal).value;

        // Visiting the page and coming back thanks the player; confirming sends the crystals by drones.
        cell.OnUseButtonClick();
        // Pausing and resuming stands for leaving for the page and coming back.
        EngineLoop.SendToAll("OnApplicationPause", true);
        EngineLoop.SendToAll("OnApplicationPause", false);
        Assert.True(save.estimate.bFacebookLike);
        UIPopupOneButton thanks = UIPopupManager.oneButtonPopup;
        Assert.Contains(thanks.GetComponentsInChildren<Text>(), t => t.text.Contains(BlSingleton<StringDataTable>.Instance.Get("itm044")));
        EngineLoop.RunSeconds(1f);
        // The thank-you popup's button is pressed only after a second of frames.
        thanks.GetComponentInChildren<Button>().onClick.Invoke();
        EngineLoop.RunSeconds(1f);
        // The drones now on screen carry exactly the configured crystals.
        Assert.Equal(crystals, LikeRewardCrystals());

        // Once liked, the row does nothing more.
        cell.OnUseButtonClick();
        EngineLoop.SendToAll("OnApplicationPause", true);
        EngineLoop.SendToAll("OnApplicationPause", false);
        EngineLoop.RunSeconds(1f);
        // No thank-you appears the second time.
        Assert.DoesNotContain(thanks.GetComponentsInChildren<Text>(), t => t.text.Contains(BlSingleton<StringDataTable>.Instance.Get("itm044")));
        Assert.Equal(crystals, LikeRewardCrystals());
        NoExceptions();
    }

    // The crystals that the like-reward drones on screen carry.
    static int LikeRewardCrystals()
    {
        // The drone's private array holds the crystals in its first entry as a boxed float, so it
        // is unboxed to float before the cast to int.
        FieldInfo info = typeof(DroneController).GetField("presentAdditionalInfoArray", BindingFlags.Instance | BindingFlags.NonPublic);
        // FindGameObjectsWithTag returns active objects only, and every object with the default
        // tag is searched for like-reward drones.
        return GameObject.FindGameObjectsWithTag("Untagged").Select(go => go.GetComponent<DroneController>())
            .Where(d => d != null && d.gameObject.activeInHierarchy && d.source == DroneController.Source.LikeReward)
            .Sum(d => (int)(float)((object[])info.GetValue(d))[0]);
    }

    // A shop row as the shop's table makes it (icon, name, explanation, button), holding the like reward.
    static UIItemCellData LikeRewardRow(Transform shop)
    {
        // The row copies the shop's layout: an image, an icon, two labels and a button with two
        // texts.
        GameObject row = Node("ItemCell", shop, 600f, 80f);
        row.AddComponent<Image>();
        Node("Icon", row.transform).AddComponent<Image>();
        Label("Name", row.transform);
        Label("Explain", row.transform);
        GameObject button = Node("Button", row.transform);
        button.AddComponent<Image>();
        // The image lists are given arrays of empty sprite slots.
        button.AddComponent<UIImageList>().Images = new Sprite[6];
        button.AddComponent<Button>();
        Label("Text", button.transform);
        Label("SecondText", button.transform);
        UIItemCellData cell = row.AddComponent<UIItemCellData>();
        // The cell's button and currency icon are set directly, the way the shop's table links
        // them.
        cell.m_cellButton = button.AddComponent<UIDoubleTextButton>();
        GameObject currency = Node("Currency", row.transform);
        currency.AddComponent<Image>();
        cell.m_buttonCurrencyIcon = currency.AddComponent<UIImageList>();
        cell.m_buttonCurrencyIcon.Images = new Sprite[2];
        var icons = Node("Icons", row.transform).AddComponent<UIImageList>();
        // The icons list has one slot per shop item type.
        icons.Images = new Sprite[(int)ItemShopType.MAX];
        // Binding the like-reward data sets up the row that OnUseButtonClick acts on.
        cell.SetItemType(new UIItemLikeRewardData(), icons);
        return cell;
    }

    [Fact]
    public void TheSoundManagerPlaysAndStopsClipsByNameThroughTheResourceTableAndIsSilentWhenTheSettingIsOff()
    {
        Battle();
        BlSoundManager sound = BlSoundManager.Instance;
        // The battle music, loaded by its ResourceTable name.
        Assert.True(sound.IsPlaying("BGM_ingame.wav"));
        // The music is found by its ResourceTable name and plays the clip of that name.
        Assert.Equal("BGM_ingame.wav", sound.GetAudioSource("BGM_ingame.wav").clip.name);
        // Play returns a channel index, which is 0 or more when a channel was found.
        int effect = sound.Play(BlAudioSource.Type.Effect, "UI_get_jewel(-6d).wav");
        Assert.True(effect >= 0 && sound.IsPlaying(effect));
        sound.Stop("UI_get_jewel(-6d).wav");
        Assert.False(sound.IsPlaying("UI_get_jewel(-6d).wav"));

        // Music paused mid-clip, as around an ad, goes on from where it was.
        BlAudioSource music = sound.GetAudioSource("BGM_ingame.wav");
        // A 100-second clip keeps the music from ending during the next seconds.
        music.clip.length = 100f;
        EngineLoop.RunSeconds(2f);
        sound.PauseAll();
        EngineLoop.RunSeconds(1f);
        sound.UnPauseAll();
        Assert.True(music.isPlaying);
        // The paused second is not counted, so the time stays near 2 seconds.
        Assert.InRange(music.time, 1.9f, 2.1f);

        // Sound and music off in the saved settings: the next start is silent.
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        save.gnb_setting.soundPlay = false;
        save.gnb_setting.musicPlay = false;
        // The settings are saved so that the restart reads them.
        save.FileSave();
        TestWorld.Restart();
        TestWorld.EnterBattle();
        sound = BlSoundManager.Instance;
        Assert.False(sound.IsPlaying("BGM_ingame.wav"));
        effect = sound.Play(BlAudioSource.Type.Effect, "UI_get_jewel(-6d).wav");
        Assert.True(effect >= 0);
        // Play still returns a channel while effects are off, but that channel does not play.
        Assert.False(sound.IsPlaying(effect));
        NoExceptions();
    }
}
