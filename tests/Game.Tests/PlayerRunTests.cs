using UnityEngine;
using Xunit;

// The console player's run from a new save: the intro, the battle and the new-game tutorial, which the person
// gets through by tapping the bottom bar's hero button, Jason's level-up button in the hero layer and the
// popups' buttons (the engine stand-in's input module turning taps into UI clicks), then leaves it.
public class PlayerRunTests
{
    [Fact]
    public void ANewGamePlayedFor150SecondsGetsThroughTheTutorialAndAdvancesTheTier()
    {
        TestWorld.Begin();
        string log = TestWorld.Logged(() => Program.Play(150f));

        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        Assert.True(EngineLoop.ExceptionCount == 0, EngineLoop.LastException == null ? "" : EngineLoop.LastException.ToString());
        Assert.True(save.tutorial.Complete(TutorialIdentifier.GuideGNB_SURVIVORS));
        Assert.True(save.gnb_heroes.HeroLevel(HeroScriptData.Identifier.Jason) >= 2);
        Assert.True((int)save.stage.currentTier > 1, "tier " + (int)save.stage.currentTier);
        Assert.True((double)save.resource.enzyme > 0);
        // The shots' and hits' sounds end when their clips have played, leaving channels for new sounds.
        Assert.Contains(BlSoundManager.Instance.AudioSources, channel => !channel.isPlaying);
        // Leaving the game at the end pauses it before it quits.
        Assert.Contains("Offline Controller True", log);
    }
}
