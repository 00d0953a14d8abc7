/*
 * Works the save file through GameSaveDataManager: a new game's defaults, a save and reload, the
 * main file's fallback to its backup, old-version and awaken resets, clearing the account, and the
 * clock check. Reopen drops the save and statistics singletons so the next Instance loads from
 * disk. For that reason every test reassigns save after calling it. IndexOf looks for raw bytes in
 * the file to show a value is not stored in plain form.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The save file through GameSaveDataManager as the game uses it: a new game, save and load through the
// encryption, the backup, the awaken reset, the clock-tamper check and old block versions.
public class SaveDataTests
{
    /// <summary>
    /// Both singletons are disabled and a frame is run before Instance is read again. The returned
    /// manager is a new one that loads from the files, and the caller's old reference no longer
    /// reflects the file.
    /// </summary>
    static GameSaveDataManager Reopen()
    {
        BlSingleton<GameSaveDataManager>.DisableInstance();
        BlSingleton<StatisticsDataManager>.DisableInstance();
        EngineLoop.RunFrame();
        return BlSingleton<GameSaveDataManager>.Instance;
    }

    /// <summary>
    /// A plain byte-by-byte search returning the first index where needle starts in haystack, or
    /// -1. An empty needle matches at 0.
    /// </summary>
    static int IndexOf(byte[] haystack, byte[] needle)
    {
        for (int i = 0; i + needle.Length <= haystack.Length; i++)
        {
            int j = 0;
            while (j < needle.Length && haystack[i + j] == needle[j]) j++;
            if (j == needle.Length) return i;
        }
        return -1;
    }

    [Fact]
    public void NewGameStartsEveryPartAndProgressComesBackAfterALoad()
    {
        TestWorld.Begin();
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        // TestWorld.Begin has already written a new game's file.
        Assert.True(save.FileExists());
        Assert.Equal(1, save.stage.currentTier);
        Assert.False(save.awaken.introSceneWatch);
        // A new game holds one free ticket each of kinds 8, 3 and 9.
        Assert.Equal(1, save.gnb_itemShop.freeTicket.GetTicketCount(8));
        Assert.Equal(1, save.gnb_itemShop.freeTicket.GetTicketCount(3));
        Assert.Equal(1, save.gnb_itemShop.freeTicket.GetTicketCount(9));

        save.stage.currentTier = 7;
        save.stage.bossState = GameSaveDataStage.BossState.Flee;
        save.resource.enzyme = 12345.5;
        save.gnb_heroes.gnb_heroes_weaponLevel[1] = 42;
        save.gnb_implant.openImplant.Add(3);
        save.eventReward.Add("EVENT1");
        save.awaken.introSceneWatch = true;
        save.FileSave();
        // The body is encrypted: the saved value does not stand in the file as plain bytes.
        Assert.Equal(-1, IndexOf(File.ReadAllBytes(save.FilePath()), BitConverter.GetBytes(12345.5)));

        // After the reload every changed field comes back, including the boss state, the enzyme's
        // fraction, the implant list and the event code.
        save = Reopen();
        Assert.Equal(7, save.stage.currentTier);
        Assert.Equal(GameSaveDataStage.BossState.Flee, save.stage.bossState);
        Assert.Equal(12345.5, (double)save.resource.enzyme);
        Assert.Equal(42, (int)save.gnb_heroes.gnb_heroes_weaponLevel[1]);
        Assert.Equal(new[] { 3 }, save.gnb_implant.openImplant.ToArray());
        Assert.True(save.eventReward.CheckEventCode("EVENT1"));
        Assert.True(save.awaken.introSceneWatch);
        // The gift is given once: the loaded game does not get the tickets again.
        Assert.Equal(3, save.gnb_itemShop.freeTicket.GetTicketCount());
    }

    [Fact]
    public void ADamagedMainFileOrOneOfANewerBuildLoadsFromTheBackup()
    {
        TestWorld.Begin();
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        save.stage.currentTier = 12;
        save.FileSave();
        save = Reopen();
        // After a save and a reload the backup file exists, which the next two reloads fall back
        // to.
        Assert.True(save.FileBackUpExists());

        byte[] bytes = File.ReadAllBytes(save.FilePath());
        // The clone is damaged while bytes keeps the good file for the version test below.
        byte[] damaged = (byte[])bytes.Clone();
        // XORing one byte in the middle alters the encrypted body so the main file no longer
        // loads.
        damaged[damaged.Length / 2] ^= 0x5A;
        File.WriteAllBytes(save.FilePath(), damaged);

        save = Reopen();
        Assert.Equal(12, save.stage.currentTier);

        // A newer build's save: its block version is above the latest this build reads, 108.
        BitConverter.GetBytes(109).CopyTo(bytes, 0);
        File.WriteAllBytes(save.FilePath(), bytes);

        save = Reopen();
        Assert.Equal(12, save.stage.currentTier);
    }

    [Fact]
    public void AnOldBlockVersionIsDiscarded()
    {
        TestWorld.Begin();
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        save.stage.currentTier = 9;
        save.FileSave();
        byte[] bytes = File.ReadAllBytes(save.FilePath());
        // Writing version 100 over an otherwise good file makes the manager start a new game, so
        // the tier falls back to 1.
        BitConverter.GetBytes(100).CopyTo(bytes, 0);
        File.WriteAllBytes(save.FilePath(), bytes);

        save = Reopen();
        Assert.Equal(1, save.stage.currentTier);
    }

    [Fact]
    public void AwakenResetsProgressAndKeepsSettingsTrophiesTutorialAndTickets()
    {
        TestWorld.Begin();
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        save.stage.currentTier = 31;
        save.resource.enzyme = 999;
        save.gnb_lab.GNB_Lab_UpgradeLevel[0] = 5;
        save.gnb_heroes.gnb_heroes_opened[2] = true;
        save.gnb_setting.soundPlay = false;
        save.gnb_trophy.levelArray[0] = 4;
        save.tutorial.Complete(TutorialIdentifier.GuideBattle, true);

        // AwakenFileInitialize resets the run in memory. The checks show progress (tier, enzyme,
        // lab, opened heroes) cleared while settings, trophies, tutorial and the three tickets
        // stay.
        save.AwakenFileInitialize();

        Assert.Equal(1, save.stage.currentTier);
        Assert.Equal(0, (double)save.resource.enzyme);
        Assert.Equal(0, (int)save.gnb_lab.GNB_Lab_UpgradeLevel[0]);
        Assert.False(save.gnb_heroes.gnb_heroes_opened[2]);
        Assert.False(save.gnb_setting.soundPlay);
        Assert.Equal(4, save.gnb_trophy.levelArray[0]);
        Assert.True(save.tutorial.Complete(TutorialIdentifier.GuideBattle));
        Assert.Equal(3, save.gnb_itemShop.freeTicket.GetTicketCount());
        // Reopening still gives tier 1, so the reset was also written to the file.
        Assert.Equal(1, Reopen().stage.currentTier);
    }

    [Fact]
    public void TheLoadingScreensClearButtonStartsANewGame()
    {
        TestWorld.Begin();
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        save.stage.currentTier = 5;
        save.tutorial.Complete(TutorialIdentifier.GuideBattle, true);
        save.FileSave();

        UnityEngine.SceneManagement.SceneManager.LoadNow("SceneLoading");
        EngineLoop.RunFrame();
        // The loading screen's ClearButton sends the game to SplashScene with a fresh save: tier 1
        // and the battle guide not done.
        TestWorld.Tap(GameObject.Find("Canvas/ClearButton"));
        Assert.Equal("SplashScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        save = BlSingleton<GameSaveDataManager>.Instance;
        Assert.Equal(1, save.stage.currentTier);
        Assert.False(save.tutorial.Complete(TutorialIdentifier.GuideBattle));

        // The new game's battle guide ends with the bottom bar back in its place, its buttons under the finger.
        Assert.True(TestWorld.RunUntil(() => save.tutorial.Complete(TutorialIdentifier.GuideBattle), 60 * 120), "the guide did not finish");
        // When the guide ends, the bar is expected at local y -580, and a tap on its hero icon
        // opens the hero layer within 0.6 s.
        Assert.Equal(-580f, GameObject.Find("GMB").transform.localPosition.y);
        TestWorld.Tap(GameObject.Find("GMB").transform.Find("IconHero").gameObject);
        EngineLoop.RunSeconds(0.6f);
        Assert.True(BlSingleton<UILayerController>.Instance.CurrentLayer is UIHeroLayer, "the heroes are not open");
    }

    [Fact]
    public void ClearingTheAccountDeletesTheFilesAndTheNewGameFromTheSplashRunsItsBattleGuide()
    {
        string folder = TestWorld.Begin();
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        save.tutorial.Complete(TutorialIdentifier.GuideBattle, true);
        save.FileSave();
        save = Reopen();
        Assert.True(save.FileBackUpExists());
        string[] files = Directory.GetFiles(folder, "*.dat");
        // After a save and a reload the folder holds four .dat files, and clearing the account
        // must delete every one.
        Assert.Equal(4, files.Length);
        TestWorld.EnterBattle();

        // OnClearAccount is called on a new login object while the battle runs. After one frame
        // the game is back at SplashScene.
        new GameObject("Login").AddComponent<TZLoginProcess>().OnClearAccount();
        Assert.All(files, file => Assert.False(File.Exists(file), file));
        EngineLoop.RunFrame();
        Assert.Equal("SplashScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        // The new game reaches the battle and its guide runs to the end.
        Assert.True(TestWorld.RunUntil(() => BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle), 60 * 120), "the guide did not finish");
        Assert.Equal("ScenePlay", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(EngineLoop.ExceptionCount == 0, EngineLoop.LastException == null ? "" : EngineLoop.LastException.ToString());
    }

    [Fact]
    public void AClockSetBackIsCountedAsAbuseAtTheNextStart()
    {
        TestWorld.Begin();
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        save.tutorial.Complete(TutorialIdentifier.GuideBattle, true);

        // The clock less than a minute behind the last play time: not counted.
        save.systemInfo.lastPlayTime = DateTime.UtcNow.AddSeconds(30);
        save.FileSave();
        TestWorld.EnterBattle();
        // At 30 s behind, entering the battle leaves abuseCount at 0.
        Assert.Equal(0, save.systemInfo.abuseCount);

        // Two hours behind: counted at the start, and the battle warns.
        save.systemInfo.lastPlayTime = DateTime.UtcNow.AddHours(2);
        save.FileSave();
        // Restart and a new battle make the start-up check run again. Save is then read afresh
        // from the singleton.
        TestWorld.Restart();
        TestWorld.EnterBattle();
        save = BlSingleton<GameSaveDataManager>.Instance;
        Assert.Equal(1, save.systemInfo.abuseCount);
        Assert.Equal(1, save.systemInfo.accumulatedAbuseCount);
        // One count raises both counters to 1 but does not yet set bAbused. After a second the
        // one-button popup's second Text contains the abp002 string.
        Assert.False(save.systemInfo.bAbused);
        EngineLoop.RunSeconds(1f);
        Assert.Contains(BlSingleton<StringDataTable>.Instance.Get("abp002"), UIPopupManager.oneButtonPopup.GetComponentsInChildren<UnityEngine.UI.Text>()[1].text);
    }
}
