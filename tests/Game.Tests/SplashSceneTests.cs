/*
 * Runs the splash scene on a fresh engine, recording requests for the loading scene, and checks
 * that both logos finish fading in before the loading scene is asked for exactly once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SplashSceneTests
{
    [Fact]
    public void SplashFadesBothLogosThenAsksForTheLoadingScene()
    {
        TestWorld.Begin();
        var asked = new System.Collections.Generic.List<string>();
        // The recording builder stands in for the real loading scene, so the test sees the request
        // without running the loading scene.
        SceneManager.RegisterBuilder("SceneLoading", () => asked.Add("SceneLoading"));
        SceneManager.LoadNow("SplashScene");
        SplashScene splash = Object.FindObjectOfType<SplashScene>();

        // Halfway through the fade, the first logo's alpha is between 0.4 and 0.6, and no scene
        // has been requested yet.
        EngineLoop.RunSeconds(0.5f);
        Assert.InRange(splash.logo1.color.a, 0.4f, 0.6f);
        Assert.Empty(asked);

        EngineLoop.RunSeconds(0.6f);
        Assert.Equal(1f, splash.logo1.color.a);
        Assert.Equal(1f, splash.logo2.color.a);
        Assert.Equal(new[] { "SceneLoading" }, asked.ToArray());
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
