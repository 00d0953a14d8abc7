using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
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

    // A finger on the screen at the centre of a UI object, then two frames: the event system clicks what lies
    // topmost there, which must be the object (or what takes its clicks).
    public static void Tap(GameObject target)
    {
        Vector2 centre = Centre(target);
        var hits = new List<RaycastResult>();
        EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = centre }, hits);
        GameObject top = hits.Count > 0 ? hits[0].gameObject : null;
        Assert.True(top != null && ExecuteEvents.GetEventHandler<IPointerClickHandler>(top) == target, target.name + " lies under " + (top == null ? "nothing" : top.name));
        Input.SimulateTouch(centre);
        EngineLoop.RunFrames(2);
    }

    // What the game logs (standard output) while act runs.
    public static string Logged(Action act)
    {
        var log = new StringWriter();
        TextWriter output = Console.Out;
        Console.SetOut(log);
        try { act(); }
        finally { Console.SetOut(output); }
        return log.ToString();
    }

    // The screen point at the centre of a UI object.
    public static Vector2 Centre(GameObject target)
    {
        var corners = new Vector3[4];
        ((RectTransform)target.transform).GetWorldCorners(corners);
        return new Vector2((corners[0].x + corners[2].x) / 2f, (corners[0].y + corners[2].y) / 2f);
    }

    // Pops out the bottom bar's extra or shop menu by its button (IconExtra, IconShop), waits for the icons to
    // slide up, taps one and waits for them to slide away.
    public static void TapPopOut(string barButton, string icon)
    {
        Transform bar = GameObject.Find("GMB").transform;
        Tap(bar.Find(barButton).gameObject);
        EngineLoop.RunSeconds(0.3f);
        Tap(bar.GetComponentsInChildren<Transform>().First(t => t.name == icon).gameObject);
        EngineLoop.RunSeconds(0.3f);
    }

}
