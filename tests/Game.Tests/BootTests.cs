/*
 * ScenesUntilTheBattle starts at SplashScene and runs the world until ScenePlay is active, logging
 * each change of active scene. The single test runs it on a fresh TestWorld, checks that the
 * tables have parsed and the save file exists, then saves, restarts and runs it again to compare
 * the shorter scene sequence; both runs must end with no engine exceptions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Boot and loading: from the splash through SceneLoadingManager's steps to the battle, on a new save and on
// the save that the first start left.
public class BootTests
{
    static List<string> ScenesUntilTheBattle()
    {
        var scenes = new List<string>();
        SceneManager.LoadNow("SplashScene");
        TestWorld.RunUntil(() =>
        {
            string name = SceneManager.GetActiveScene().name;
            // A name is added only when it differs from the last one recorded, so a scene that
            // stays active over many checks appears once: Splash, Splash, Loading gives [Splash,
            // Loading].
            if (scenes.Count == 0 || scenes[scenes.Count - 1] != name) scenes.Add(name);
            return name == "ScenePlay";
        }, 3000);
        return scenes;
    }

    [Fact]
    public void ANewGameLoadsEveryTableAndTheSaveThenWatchesTheIntroAndLaterGoesStraightToTheBattle()
    {
        TestWorld.Begin();
        Assert.Equal(new[] { "SplashScene", "SceneLoading", "SceneAwaken", "ScenePlay" }, ScenesUntilTheBattle().ToArray());

        foreach (DataTableBaseInterface table in new DataTableBaseInterface[] {
            BlSingleton<SystemDataTable>.Instance, BlSingleton<StringDataTable>.Instance, BlSingleton<ExpMarkDataTable>.Instance,
            BlSingleton<ZombieDataTableStage>.Instance, BlSingleton<HeroDataTableSkill>.Instance, BlSingleton<GNBDataTableLab>.Instance,
            BlSingleton<PriceDataTable>.Instance, BlSingleton<ItemPriceTable>.Instance, BlSingleton<GNBDataTableTrophy>.Instance })
            Assert.True(table.isDoneParsing, table.GetType().Name);
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        Assert.True(save.FileExists());
        Assert.True(save.awaken.introSceneWatch);
        Assert.Equal(0, EngineLoop.ExceptionCount);

        // The save, with the intro marked as watched, is written to disk before the restart, and
        // the second boot is expected to pass from SceneLoading straight to ScenePlay without
        // SceneAwaken.
        save.FileSave();
        TestWorld.Restart();
        Assert.Equal(new[] { "SplashScene", "SceneLoading", "ScenePlay" }, ScenesUntilTheBattle().ToArray());
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
