// Stand-in for the Unity player: the console program that plays the host's part. It registers a builder for
// each scene the game loads, loads SplashScene and runs frames for the seconds given on the command line,
// printing the game's log.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const float DefaultSeconds = 60f;

    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : DefaultSeconds;
        SceneBuilders.RegisterAll();
        SceneManager.sceneMissing += name => Application.Quit();
        SceneManager.LoadNow("SplashScene");
        EngineLoop.RunSeconds(seconds);
        EngineLoop.SendToAll("OnApplicationQuit");
        Console.WriteLine("Player stopped after " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s of game time.");
        return 0;
    }
}
