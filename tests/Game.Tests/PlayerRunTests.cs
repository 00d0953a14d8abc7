using UnityEngine;
using Xunit;

// The console player's run from a new save: the intro, the battle and the new-game tutorial, which the person
// gets through by tapping the bottom bar's hero button, Jason's level-up button in the hero layer and the
// popups' buttons (the engine stand-in's input module turning taps into UI clicks).
public class PlayerRunTests
{
    [Fact]
    public void ANewGamePlayedFor150SecondsGetsThroughTheTutorialAndAdvancesTheTier()
    {
        TestWorld.Begin();
        Program.Play(150f);

        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        Assert.True(EngineLoop.ExceptionCount == 0, EngineLoop.LastException == null ? "" : EngineLoop.LastException.ToString());
        Assert.True(save.tutorial.Complete(TutorialIdentifier.GuideGNB_SURVIVORS));
        Assert.True(save.gnb_heroes.HeroLevel(HeroScriptData.Identifier.Jason) >= 2);
        Assert.True((int)save.stage.currentTier > 1, "tier " + (int)save.stage.currentTier);
        Assert.True((double)save.resource.enzyme > 0);
    }
}
