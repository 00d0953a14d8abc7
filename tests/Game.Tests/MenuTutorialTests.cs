using System;
using UnityEngine;
using Xunit;

// The menu tutorials of the battle as the console player's person follows them (taps where the finger points,
// presses the popups' buttons) on the battle scene's menu layers: each guide, reached from a save that stands
// where it starts, runs to its end without an exception.
public class MenuTutorialTests
{
    [Theory]
    [InlineData(TutorialIdentifier.GuideGNB_ItemShop)]
    [InlineData(TutorialIdentifier.GuideGNB_GoldMine)]
    [InlineData(TutorialIdentifier.GuideGNB_Lab)]
    [InlineData(TutorialIdentifier.GuideGNB_Implant)]
    public void TheMenuGuideRunsToItsEndAsThePlayerFollowsIt(TutorialIdentifier guide)
    {
        TestWorld.Begin();
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        // The item shop guide starts at tier 1 while the boss guides are still ahead; the mine and lab guides
        // at tier 10 (the lab's after the mine's), the implant guide at the awaken tier.
        var ahead = guide == TutorialIdentifier.GuideGNB_ItemShop
            ? new[] { guide, TutorialIdentifier.Guide_Battle_Boss_Success, TutorialIdentifier.Guide_Battle_Boss_Retry }
            : new[] { guide };
        for (TutorialIdentifier t = TutorialIdentifier.GuideBattle; t < TutorialIdentifier.Max; t++)
            save.tutorial.Complete(t, Array.IndexOf(ahead, t) < 0);
        if (guide == TutorialIdentifier.GuideGNB_GoldMine || guide == TutorialIdentifier.GuideGNB_Lab) save.stage.currentTier = 10;
        if (guide == TutorialIdentifier.GuideGNB_Implant)
        {
            TestWorld.LoadTable<SystemDataTable>();
            save.stage.currentTier = save.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen();
        }
        save.FileSave();
        ScenePlayManager play = TestWorld.EnterBattle();

        // The player's person; the item shop guide waits for Jason's skill to have just been used.
        var person = new Program.Person();
        for (int frame = 1; frame <= 60 * 60 && !save.tutorial.Complete(guide) && EngineLoop.ExceptionCount == 0; frame++)
        {
            if (frame == 60) play.HeroManager_Get().Hero(0).skill.Use();
            person.Act(frame);
            EngineLoop.RunFrame();
        }
        Assert.True(EngineLoop.ExceptionCount == 0, EngineLoop.LastException == null ? "" : EngineLoop.LastException.ToString());
        Assert.True(save.tutorial.Complete(guide), guide + " did not end");
    }
}
