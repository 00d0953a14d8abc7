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
