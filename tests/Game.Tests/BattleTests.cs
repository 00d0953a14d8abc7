/*
 * Runs whole battles frame by frame: each test writes a save through Battle, enters the battle
 * scene, then advances the engine loop while killing zombies or letting time pass, and checks the
 * stage state in the save, the wave UI and manager fields. Progress turns four stage fields into
 * one string, and ClearWave keeps killing and stepping until that string changes, so any change in
 * tier, wave, boss state or flee count counts as a cleared wave. The helpers read global
 * singletons, so each test calls Battle before using any of them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The battle through ScenePlayManager as the ScenePlay builder joins it: waves and stages, boss waves
// with flee and retry, coins and fever mode, and the stage table's values reaching the zombies. Each test
// starts a player who has done the tutorials (they pause the battle for guides) at a given tier and wave.
// Zombies are killed through their own damage method, as a weapon's hit does.
public class BattleTests
{
    #region helpers
    /// <summary>
    /// Reads the singleton on each access instead of caching it, so it follows whatever instance is
    /// current after TestWorld.Begin.
    /// </summary>
    static GameSaveDataManager Save { get { return BlSingleton<GameSaveDataManager>.Instance; } }

    /// <summary>
    /// Order matters: TestWorld.Begin runs first, every save field is then set, and FileSave writes
    /// them before EnterBattle builds the scene.
    /// </summary>
    static ScenePlayManager Battle(int tier, int wave)
    {
        TestWorld.Begin();
        // The loop starts at 1 and stops before TutorialIdentifier.Max, so it completes every
        // identifier in between but neither 0 nor Max itself.
        for (int t = 1; t < (int)TutorialIdentifier.Max; t++) Save.tutorial.Complete((TutorialIdentifier)t, true);
        Save.awaken.introSceneWatch = true;
        Save.stage.currentTier = tier;
        Save.stage.currentWave = wave;
        Save.FileSave();
        return TestWorld.EnterBattle();
    }

    /// <summary>
    /// Returns the manager's live list; callers that kill zombies while walking it take a copy
    /// first.
    /// </summary>
    static List<ZombieController> Zombies(ScenePlayManager play) { return play.zombieManager.ZombieList(); }

    static void KillTheZombiesInReach(ScenePlayManager play)
    {
        // The list is copied first so that a kill, which can take the zombie out of the manager's
        // list, does not change the collection the loop walks. Only zombies whose AttackPossible
        // is true are hit, each with damage equal to its whole health, so one call kills every
        // zombie in reach.
        foreach (ZombieController zombie in Zombies(play).ToArray())
            if (zombie.AttackPossible()) zombie.Attacked(zombie.health, 0.1f);
    }

    // Kills every zombie of the wave as it comes until the next wave is prepared.
    static void ClearWave(ScenePlayManager play)
    {
        GameSaveDataStage stage = Save.stage;
        string before = Progress();
        // At most 3600 frames. The loop stops on the first frame where Progress differs from the
        // snapshot, and it kills before each frame so newly arrived zombies die on the next pass.
        for (int frame = 0; frame < 60 * 60 && Progress() == before; frame++)
        {
            KillTheZombiesInReach(play);
            EngineLoop.RunFrame();
        }
        Assert.True(Progress() != before, "the wave " + before + " was not cleared");
        // One more frame runs after the change is seen, giving the newly prepared wave a frame
        // before the caller inspects it.
        EngineLoop.RunFrame();
    }

    /// <summary>
    /// For example "1-4 Normal 0" becomes "1-5 Normal 0" when wave 4 is cleared, and the last field
    /// grows while the boss is fled even if tier and wave stay the same.
    /// </summary>
    static string Progress()
    {
        GameSaveDataStage stage = Save.stage;
        return stage.currentTier + "-" + stage.currentWave + " " + stage.bossState + " " + stage.fleeStateContinuousWaveCount;
    }

    static ZombieController FirstZombie(ScenePlayManager play)
    {
        // Waits up to 120 frames. The zombie returned is the first in the manager's list, which
        // the tests treat as the wave's first arrival.
        Assert.True(TestWorld.RunUntil(() => Zombies(play).Count > 0, 120), "no zombie came");
        return Zombies(play)[0];
    }

    static GameObject WaveInfoButton(ScenePlayManager play, string name) { return play.GetZombieHealthBarController().rectTransform.Find(name).gameObject; }

    /// <summary>
    /// Shows text in the form "tier - wave/10", for example "1 - 3/10".
    /// </summary>
    static string WaveShown(ScenePlayManager play) { return play.GetZombieHealthBarController().waveText.text; }

    static bool BossWarningShown() { return BlSingleton<BossWarningAnimationManager>.Instance.Animation().activeSelf; }

    // A tap on the wave info's button, which only an active button answers.
    static void Press(ScenePlayManager play, string button)
    {
        GameObject go = WaveInfoButton(play, button);
        // activeInHierarchy is checked, not activeSelf, so a button under a hidden parent also
        // fails the check.
        Assert.True(go.activeInHierarchy, button + " is not shown");
        TestWorld.Tap(go);
    }

    static void NoExceptions()
    {
        Assert.True(EngineLoop.ExceptionCount == 0, EngineLoop.LastException == null ? "" : EngineLoop.LastException.ToString());
    }

    static double Reward(ZombieController zombie)
    {
        // Combines the value and exponent into one total, for example 1.5 with exponent 1 gives
        // 15.
        return CurrencyHelper.GetExponentialCurrencyToTotal(zombie.attribute.rewardEnzymeValue, zombie.attribute.rewardEnzymeExponent);
    }

    static List<DynamicCoinController> FlyingCoins(ScenePlayManager play)
    {
        // The coin list is private, so it is read by reflection. The result is copied into a new
        // list so that later changes to the manager's list leave the snapshot unchanged.
        FieldInfo list = typeof(DynamicCoinManager).GetField("m_coinList", BindingFlags.Instance | BindingFlags.NonPublic);
        return new List<DynamicCoinController>((List<DynamicCoinController>)list.GetValue(play.coinManager));
    }
    #endregion

    [Fact]
    public void TheFirstWaveSpawnsAndEachClearedWavePreparesTheNextUpToTheNextTier()
    {
        ScenePlayManager play = Battle(1, 1);
        Assert.Equal(ZombieAttribute.ZombieType.Normal, FirstZombie(play).attribute.zombieType);
        Assert.Equal("1 - 1/10", WaveShown(play));

        // Each pass clears the previous wave, then checks the wave that was prepared, so the loop
        // ends at wave 10 of tier 1.
        for (int wave = 2; wave <= 10; wave++)
        {
            ClearWave(play);
            Assert.Equal(1, Save.stage.currentTier);
            Assert.Equal(wave, Save.stage.currentWave);
            ZombieController first = FirstZombie(play);
            Assert.Equal("1 - " + wave + "/10", WaveShown(play));
            // Waves 5 and 10 are boss waves: the boss comes first, under the warning.
            ZombieAttribute.ZombieType expected = wave == 5 ? ZombieAttribute.ZombieType.MiddleBoss : wave == 10 ? ZombieAttribute.ZombieType.Boss : ZombieAttribute.ZombieType.Normal;
            Assert.Equal(expected, first.attribute.zombieType);
            // The bossWave flag and the warning must both be true on waves 5 and 10 and false on
            // every other wave.
            Assert.Equal(wave == 5 || wave == 10, play.zombieManager.waveManager.bossWave);
            Assert.Equal(wave == 5 || wave == 10, BossWarningShown());
        }

        // The boss of wave 10 cleared: the background shows the new tier, then tier 2 begins.
        ClearWave(play);
        Assert.Equal(2, Save.stage.currentTier);
        Assert.Equal(1, Save.stage.currentWave);
        // The banner shows the new tier number, here "2", in its child Text.
        GameObject newLevel = play.backgroundManager.newLevelObject;
        Assert.True(newLevel.activeSelf);
        Assert.Equal("2", newLevel.GetComponentInChildren<Text>().text);
        FirstZombie(play);
        Assert.Equal("2 - 1/10", WaveShown(play));
        // Waits up to 120 frames for the background to return to NORMAL and hide the banner.
        Assert.True(TestWorld.RunUntil(() => play.backgroundManager.state == BackgroundManager.State.NORMAL && !newLevel.activeSelf, 120));
        NoExceptions();
    }

    [Fact]
    public void ABossNotKilledInTimeIsFledAndTheFledBossCanBeRetriedAndFledAgain()
    {
        // Starts directly on the boss wave 10 of tier 1.
        ScenePlayManager play = Battle(1, 10);
        Assert.Equal(ZombieAttribute.ZombieType.Boss, FirstZombie(play).attribute.zombieType);
        Assert.True(BossWarningShown());
        // Before any flee, only the flee button is shown on the boss wave.
        Assert.True(WaveInfoButton(play, "BossFleeButton").activeSelf);
        Assert.False(WaveInfoButton(play, "BossRetryButton").activeSelf);

        // Nobody shoots: when the boss time runs out the boss is fled and a normal wave of the tier repeats.
        // The boss time runs at the battle's speed, which the fever of the zombies at the barricade may raise.
        float start = Time.time;
        // Waits at most 2400 frames for the boss state to become Flee.
        Assert.True(TestWorld.RunUntil(() => Save.stage.bossState == GameSaveDataStage.BossState.Flee, 60 * 40));
        // The bound divides 20 by the level-4 speed value, so it still holds if the battle ran at
        // that speed the whole time; with a value of 2 it needs more than 10 seconds of Time.time.
        Assert.True(Time.time - start > 20f / BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.FeverMode_Level4Speed).value);
        // bossFleeWave remembers wave 10 so that retry can return there, while currentWave moves
        // to a wave of normal type whose number is not asserted.
        Assert.Equal(10, Save.stage.bossFleeWave);
        Assert.Equal(1, Save.stage.currentTier);
        Assert.Equal(ZombieDataTableStageRecordWaveInfo.WaveType.Normal, ZombieDataTableStageRecordWaveInfo.GetWaveType(Save.stage.currentWave));
        // The flee count starts at 1 here and grows by one per cleared wave while fleeing,
        // reaching 2 below.
        Assert.Equal(1, Save.stage.fleeStateContinuousWaveCount);
        Assert.False(BossWarningShown());
        // The flee resets the fever level to 0.
        Assert.Equal(0, play.feverModeController.GetFeverLevel());
        Assert.Equal(ZombieAttribute.ZombieType.Normal, FirstZombie(play).attribute.zombieType);
        Assert.True(Zombies(play).TrueForAll(z => z.attribute.zombieType == ZombieAttribute.ZombieType.Normal));
        Assert.Equal("1 - " + Save.stage.currentWave + "/10", WaveShown(play));
        Assert.False(WaveInfoButton(play, "BossFleeButton").activeSelf);

        // While fleeing, a cleared wave gives another normal wave of the same tier.
        ClearWave(play);
        Assert.Equal(GameSaveDataStage.BossState.Flee, Save.stage.bossState);
        Assert.Equal(1, Save.stage.currentTier);
        Assert.Equal(2, Save.stage.fleeStateContinuousWaveCount);
        Assert.Equal(ZombieDataTableStageRecordWaveInfo.WaveType.Normal, ZombieDataTableStageRecordWaveInfo.GetWaveType(Save.stage.currentWave));

        // Retry: back to the fled boss wave, with the warning.
        Press(play, "BossRetryButton");
        // The state and wave are checked immediately after the tap, while the button visibility is
        // checked only after two more frames.
        Assert.Equal(GameSaveDataStage.BossState.Normal, Save.stage.bossState);
        Assert.Equal(10, Save.stage.currentWave);
        Assert.True(BossWarningShown());
        Assert.Equal(ZombieAttribute.ZombieType.Boss, FirstZombie(play).attribute.zombieType);
        EngineLoop.RunFrames(2);
        Assert.False(WaveInfoButton(play, "BossRetryButton").activeSelf);
        Assert.Equal("1 - 10/10", WaveShown(play));

        // Flee by the button.
        Press(play, "BossFleeButton");
        Assert.Equal(GameSaveDataStage.BossState.Flee, Save.stage.bossState);
        Assert.Equal(10, Save.stage.bossFleeWave);
        Assert.Equal(ZombieDataTableStageRecordWaveInfo.WaveType.Normal, ZombieDataTableStageRecordWaveInfo.GetWaveType(Save.stage.currentWave));
        // The buttons update over frames, so two frames run before the retry button is expected
        // again.
        EngineLoop.RunFrames(2);
        Assert.True(WaveInfoButton(play, "BossRetryButton").activeSelf);
        NoExceptions();
    }

    [Fact]
    public void AKilledZombieDropsACoinThatFliesToTheCounterAndAddsItsEnzymeReward()
    {
        ScenePlayManager play = Battle(1, 1);
        ZombieController zombie = FirstZombie(play);
        // AttackPossible is the same gate KillTheZombiesInReach uses; waits up to 60 frames for
        // it.
        Assert.True(TestWorld.RunUntil(() => zombie.AttackPossible(), 60));
        // The reward is read before the kill, from the zombie's own attributes.
        double reward = Reward(zombie);
        double enzyme = Save.resource.enzyme;
        // Snapshot of the coins already flying, so the coin from this kill can be told apart
        // below.
        List<DynamicCoinController> before = FlyingCoins(play);

        zombie.Attacked(zombie.health, 0.1f);
        EngineLoop.RunFrame();
        DynamicCoinController coin = FlyingCoins(play).Find(c => !before.Contains(c));
        Assert.NotNull(coin);
        Assert.Equal(DynamicCoinController.CoinType.Enzyme, coin.coinType);
        // The coin carries the whole reward as value and exponent, compared to 9 decimal places.
        Assert.Equal(reward, CurrencyHelper.GetExponentialCurrencyToTotal(coin.value, coin.exponent), 9);
        // Right after the kill the enzyme has not changed yet.
        Assert.Equal(enzyme, (double)Save.resource.enzyme);

        // The enzyme is added when the coin reaches the counter, not before.
        int frames = 0;
        double enzymeBefore = enzyme;
        // Each pass records the enzyme before the frame runs, so when the coin leaves the list,
        // enzymeBefore holds the value from the frame just before arrival. The count is capped at
        // 600 frames.
        while (FlyingCoins(play).Contains(coin) && frames++ < 600)
        {
            enzymeBefore = Save.resource.enzyme;
            EngineLoop.RunFrame();
        }
        Assert.DoesNotContain(coin, FlyingCoins(play));
        // More than 60 frames in flight shows that the coin travelled rather than paying at once.
        Assert.True(frames > 60, "the coin did not fly");
        Assert.Equal(enzyme, enzymeBefore);
        Assert.Equal(enzyme + reward, (double)Save.resource.enzyme, 9);
        // The arrived coin is deactivated, and its object is still reachable.
        Assert.False(coin.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void ZombiesAtTheBarricadeOfABossWaveStartTheFeverWhichEndsWithTheWave()
    {
        // Starts on wave 4 so that clearing it leads to the middle-boss wave 5.
        ScenePlayManager play = Battle(1, 4);
        FeverModeController fever = play.feverModeController;
        float barricade = play.zombieManager.barricade.position.y;
        // Zombies walk toward smaller y, so any zombie with a y at or below the barricade's y
        // counts as having reached it.
        Func<int> reached = () => Zombies(play).FindAll(z => z.zombieTransform.position.y <= barricade).Count;
        Func<bool> atTheBarricade = () => reached() > 0;

        // A normal wave: zombies reach the barricade, no fever.
        Assert.True(TestWorld.RunUntil(atTheBarricade, 60 * 20), "no zombie reached the barricade");
        EngineLoop.RunFrames(2);
        Assert.False(fever.IsFeverMode());
        // With no fever the battle speed stays at 1.
        Assert.Equal(1f, BlMonoBehaviourObjectManager.timeScale);

        ClearWave(play);
        Assert.Equal(5, Save.stage.currentWave);
        // A boss without minions brings no second zombie: flee and retry until its pattern has them.
        while (((ZombieControllerList)Zombies(play)).maxCount < 2)
        {
            Press(play, "BossFleeButton");
            EngineLoop.RunFrames(2);
            Press(play, "BossRetryButton");
            EngineLoop.RunFrames(2);
        }
        Assert.True(TestWorld.RunUntil(atTheBarricade, 60 * 20), "no zombie of the boss wave reached the barricade");
        EngineLoop.RunFrames(2);
        Assert.True(fever.IsFeverMode());
        Assert.True(fever.m_feverBackgroundImage.gameObject.activeSelf);

        // Each zombie at the barricade raises the fever a level, once, up to 4.
        Assert.True(TestWorld.RunUntil(() => reached() >= 2, 60 * 20), "no second zombie of the boss wave reached the barricade");
        EngineLoop.RunFrames(2);
        int level = fever.GetFeverLevel();
        // For example, two zombies at the barricade give level 2, and five give level 4 because
        // the level is capped.
        Assert.Equal(Math.Min(4, reached()), level);
        // The speed entry is found by offset from FeverMode_Level1Speed: level 2 reads the entry
        // one after it. This only works while the four speed entries are consecutive in the enum.
        Assert.Equal((float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.FeverMode_Level1Speed + level - 1).value, BlMonoBehaviourObjectManager.timeScale);

        ClearWave(play);
        Assert.Equal(6, Save.stage.currentWave);
        // Clearing the boss wave ends the fever and resets its level and speed in the same step,
        // while the background image fades over up to 120 frames.
        Assert.False(fever.IsFeverMode());
        Assert.Equal(0, fever.GetFeverLevel());
        Assert.Equal(1f, BlMonoBehaviourObjectManager.timeScale);
        Assert.True(TestWorld.RunUntil(() => !fever.m_feverBackgroundImage.gameObject.activeSelf, 120));
        NoExceptions();
    }

    [Fact]
    public void TheStageTableGivesTheWaveItsHealthAndRewardSharedByItsZombies()
    {
        // Tier 100 wave 1 is a normal wave.
        ScenePlayManager play = Battle(100, 1);
        ZombieDataTableStageRecord record = BlSingleton<ZombieDataTableStage>.Instance.Get(100);
        ZombieDataTableStageRecordWaveInfo normal = record.WaveInfo(ZombieDataTableStageRecordWaveInfo.WaveType.Normal);
        // ZombieWaves.csv, tier 100: health 1.38 x 10^9, reward 1.203125517 x 10^7, 7 to 9 zombies.
        Assert.Equal(1.38e9, normal.TotalHealth(), 1e9 * 1e-6);
        Assert.Equal(12031255.17, normal.TotalRewardEnzyme(), 1.0);

        ZombieController zombie = FirstZombie(play);
        // maxCount is taken as the number of zombies the wave was split into and must lie within
        // the table's range for this tier.
        int count = ((ZombieControllerList)Zombies(play)).maxCount;
        Assert.InRange(count, record.minimumZombieCount, record.maximumZombieCount);
        Assert.Equal(normal.TotalHealth(), play.zombieManager.waveManager.waveHealthTotal, 1.0);
        // Each zombie gets an equal share of the wave total; with 8 zombies, 1.38e9 / 8 = 1.725e8
        // health each.
        Assert.Equal(normal.TotalHealth() / count, zombie.health, 1e-3);
        // initialHealth matches health because nothing has hit the zombie yet.
        Assert.Equal(zombie.health, zombie.initialHealth);
        Assert.Equal(normal.TotalRewardEnzyme() / count, Reward(zombie), 1e-3);
        NoExceptions();
    }
}
