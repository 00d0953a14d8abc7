using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts each test on a fresh engine stand-in, with the player's scene builders and the save folder in a
// new temporary directory.
public static class TestWorld
{
    public static string Begin()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", folder);
        TimeServer.OnlineClockServer clock = TimeServer.OnlineClockServer.Shared;
        Restart();
        return folder;
    }

    // A fresh engine on the same save folder: the game started again, with the game's own static speed and
    // pause back at their start values as in a new process.
    public static void Restart()
    {
        EngineLoop.Reset();
        BlMonoBehaviourObjectManager.timeScale = 1f;
        BlSystemInfo.PauseOff();
        SceneBuilders.RegisterAll();
    }

    // Runs frames until done() holds or the frames run out; returns whether it held.
    public static bool RunUntil(Func<bool> done, int maxFrames)
    {
        for (int frame = 0; frame < maxFrames && !done(); frame++)
            EngineLoop.RunFrame();
        return done();
    }

    // A person's tap at the centre of a UI object, which the event system turns into a click on the next frame.
    public static void Tap(GameObject target)
    {
        var corners = new Vector3[4];
        ((RectTransform)target.transform).GetWorldCorners(corners);
        Input.SimulateTouch(new Vector2((corners[0].x + corners[2].x) / 2f, (corners[0].y + corners[2].y) / 2f));
        EngineLoop.RunFrame();
    }

    // Starts the game at the loading scene, as the splash leaves it, and runs it into the battle. The first
    // start goes through the intro scene; returns the battle's ScenePlayManager once it has started.
    public static ScenePlayManager EnterBattle()
    {
        SceneManager.LoadNow("SceneLoading");
        ScenePlayManager play = null;
        Assert.True(RunUntil(() => (play = UnityEngine.Object.FindObjectOfType<ScenePlayManager>()) != null && play.zombieManager != null, 3000), "the battle did not start");
        EngineLoop.RunFrames(2);
        return play;
    }

    // Loads a data table from the shipped CSV through its own Init coroutine, as SceneLoadingManager starts it.
    public static T LoadTable<T>() where T : DataTableBase<T>
    {
        T table = BlSingleton<T>.Instance;
        int exceptionsBefore = EngineLoop.ExceptionCount;
        new GameObject("TableHost").AddComponent<TableHost>().StartCoroutine(table.Init());
        for (int frame = 0; frame < 600 && !table.isDoneParsing; frame++)
            EngineLoop.RunFrame();
        Assert.True(table.isDoneParsing, typeof(T).Name + " did not finish parsing");
        Assert.Equal(exceptionsBefore, EngineLoop.ExceptionCount);
        return table;
    }

    class TableHost : MonoBehaviour { }

}
