// Stand-in for the Unity player: the console program that plays the host's part. It registers a builder for
// each scene the game loads, loads SplashScene and runs frames for the seconds given on the command line,
// printing the game's log and, every five seconds, what the battle shows. In the battle it taps the
// zombies as a person would.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const float DefaultSeconds = 60f;
    const float StatusInterval = 5f;
    const int TapFrames = 12;

    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : DefaultSeconds;
        SceneBuilders.RegisterAll();
        TimeServer.OnlineClockServer clock = TimeServer.OnlineClockServer.Shared;
        SceneManager.sceneMissing += name => Application.Quit();
        SceneManager.LoadNow("SplashScene");
        int frames = (int)Math.Ceiling(seconds / EngineLoop.FrameTime);
        int statusFrames = (int)(StatusInterval / EngineLoop.FrameTime);
        for (int frame = 1; frame <= frames && !EngineLoop.QuitRequested; frame++)
        {
            if (frame % TapFrames == 0) TapAZombie();
            EngineLoop.RunFrame();
            if (frame % statusFrames == 0) PrintStatus();
        }
        EngineLoop.SendToAll("OnApplicationQuit");
        Console.WriteLine("Player stopped after " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s of game time.");
        return 0;
    }

    // The person holding the device: in the battle they tap a zombie five times a second.
    static void TapAZombie()
    {
        ScenePlayManager play = UnityEngine.Object.FindObjectOfType<ScenePlayManager>();
        if (play == null || play.zombieManager == null || play.zombieManager.ZombieList().Count == 0 || Camera.main == null) return;
        Vector3 zombie = play.zombieManager.ZombieList()[0].transform.position;
        Input.SimulateTouch(Camera.main.WorldToScreenPoint(zombie));
    }

    // What a person would see on the screen: the battle's stage, the zombies on it and the counters.
    static void PrintStatus()
    {
        ScenePlayManager play = UnityEngine.Object.FindObjectOfType<ScenePlayManager>();
        if (play == null || play.zombieManager == null) return;
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "[{0:0}s] tier {1} wave {2}, {3} zombies on screen, enzyme {4:0}, gold {5:0}, crystals {6}",
            Time.time, save.stage.currentTier, save.stage.currentWave, play.zombieManager.ZombieList().Count,
            (double)save.resource.enzyme, (double)save.resource.gold, save.resource.crystal.Get()));
    }
}
