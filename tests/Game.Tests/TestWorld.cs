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
        EngineLoop.Reset();
        SceneBuilders.RegisterAll();
        return folder;
    }

    // Records each scene asked for that the test has not built.
    public static System.Collections.Generic.List<string> RecordMissingScenes()
    {
        var asked = new System.Collections.Generic.List<string>();
        SceneManager.sceneMissing += asked.Add;
        return asked;
    }
}
