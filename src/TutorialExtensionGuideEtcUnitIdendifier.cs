/*
 * Declares a singleton event board of flags with attached values, together with the concrete guide
 * units built on TutorialExtensionGuideEtcUnitBase. Each unit's SubStep_Initialize describes its
 * guide as sub-steps made of conditions, results, user actions and pre-effects. Several units
 * first consult the event board: when the ConvertFromVer1ToVer3 flag is present and the player has
 * already progressed, they mark themselves Finished and add no sub-steps. The three abstract
 * overrides give where the finger pointer appears, how its sprite is turned, and which sibling
 * order it takes in the canvas when a sub-step starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialExtensionGuideEtcUnit_EventBoard : BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>
{
    /// <summary>
    /// Holds at most one entry per event, and an entry's key always equals its Mail's _event.
    /// </summary>
    Dictionary<Event, Mail> eventDictionary = new Dictionary<Event, Mail>();

    public enum Event
    {
        ConvertFromVer1ToVer3 = 0,
        ClearedBossStage = 1,
        HideRetryButton = 2,
    }

    private class Mail
    {
        public Event _event;
        public System.Object[] values;
    }

    /// <summary>
    /// An event already on the board keeps its first values, and registering it again does nothing.
    /// Calling this with no values stores an empty array.
    /// </summary>
    public void Register( Event newEvent, params System.Object[] values )
    {
        if ( !this.Exists( newEvent ) )
        {
            Mail newEventMail = new Mail();
            newEventMail._event = newEvent;
            newEventMail.values = values;
            this.eventDictionary.Add( newEvent, newEventMail );
        }
    }

    /// <summary>
    /// Removing an event that is not on the board does nothing.
    /// </summary>
    public void Unregister( Event eventToUnregister )
    {
        if ( this.Exists( eventToUnregister ) )
        {
            this.eventDictionary.Remove( eventToUnregister );
        }
    }

    public System.Boolean Exists( Event eventToCheck )
    {
        return this.eventDictionary.ContainsKey( eventToCheck );
    }

    /// <summary>
    /// Returns null both when the event is absent and when it was registered with a null values
    /// array, so callers cannot tell the two cases apart from the result alone.
    /// </summary>
    public System.Object[] GetValues( Event eventToGet )
    {
        if ( this.Exists( eventToGet ) )
        {
            return this.eventDictionary[eventToGet].values;
        }
        return null;
    }
}

public class TutorialExtensionGuideEtcUnit_GuideBattle_AmySkill : TutorialExtensionGuideEtcUnitBase
{
    public TutorialExtensionGuideEtcUnit_GuideBattle_AmySkill() : base( identifier: TutorialIdentifier.GuideBattle_AmySkill ) { }

    protected override void SubStep_Initialize()
    {
        // Converted-save skip: if the player already has an awakening, is past tier 1 or is past
        // wave 2, the guide is marked Finished and no sub-steps are added, which the base class
        // also treats as finished.
        if ( BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists( TutorialExtensionGuideEtcUnit_EventBoard.Event.ConvertFromVer1ToVer3 ) )
        {
            if ( BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0 ||
                 (Int32)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 1 ||
                 BlSingleton<GameSaveDataManager>.Instance.stage.currentWave > 2 )
            {
                BlSingleton<TutorialManager>.Instance.SetState( this.identifier, TutorialItem.State.Finished );
                return;
            }
        }

        {
            // Step 0 needs all four conditions, then closes any sub-menu, opens the first popup
            // and waits for the player to activate Jason's skill. Its DisableSkillCursor
            // pre-effect for Jason is active from the unit's first tick until this step starts.
            TutorialSubStep subStep = new TutorialSubStep( this.identifier );
            this.subStepList.Add( subStep );
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.EnableHeroSkill, HeroScriptData.Identifier.Jason );
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.EnterWave, GameSaveDataStage.BossState.Normal, 1, 2 );
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.AllZombiesGenerated, null );
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.MaximumStageCondition, this.identifier, 1 );
            subStep.result.AddResult( TutorialSubStepResult.Type.CloseSubMenu, null );
            subStep.result.AddResult( TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.SurvivorsSkillStep1, "ntu002", "ntu011" );
            subStep.userAction.AddUserAction( TutorialSubStepUserAction.Type.ActivateHeroSkill, HeroScriptData.Identifier.Jason );
            subStep.preEffect.AddPreEffect( TutorialSubStepPreEffect.Type.DisableSkillCursor, HeroScriptData.Identifier.Jason );
        }

        {
            // Step 1 starts when Jason's skill effect ends. It opens the second popup, passes this
            // guide's own identifier to a CompleteTutorial result, and waits for the popup to
            // close.
            TutorialSubStep subStep = new TutorialSubStep( this.identifier );
            this.subStepList.Add( subStep );
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.EndOfSkillEffect, HeroScriptData.Identifier.Jason );
            subStep.result.AddResult( TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.SurvivorsSkillStep2, "ntu002", "ntu012", "bat007" );
            subStep.result.AddResult( TutorialSubStepResult.Type.CompleteTutorial, this.identifier );
            subStep.userAction.AddUserAction( TutorialSubStepUserAction.Type.ClosePopup );
        }
    }

    protected override Vector2 FingerControllerPosition()
    {
        // Only step 0 points at a scene object: Jason's position in the main camera is converted
        // to screen coordinates and moved along x by one sprite width. Other steps get the fixed
        // point (-100000, -100000).
        if ( this.subStepCurrentIndex == 0 )
        {
            HeroController heroController = TZSceneHelper.Scene().HeroManager_Get().Hero( HeroScriptData.Identifier.Jason );
            return heroController.PositionInMainCamera().ToVector2().ToScreenCoordinatePosition().MoveX( TutorialExtensionGuideFingerController.SpriteSize().x );
        }
        return BlVector2Helper.Create( -100000f, -100000f );
    }

    protected override Single FingerSpriteRotationAngle()
    {
        return -90f;
    }

    protected override Int32 FingerSpriteSiblingOrderInCanvas()
    {
        return TZSceneHelper.Scene().GetZombieHealthBarController().rectTransform.GetSiblingIndex() + 1000;
    }
}

public class TutorialExtensionGuideEtcUnit_GuideBattle_Boss : TutorialExtensionGuideEtcUnitBase
{
    public TutorialExtensionGuideEtcUnit_GuideBattle_Boss() : base( identifier: TutorialIdentifier.Guide_Battle_Boss ) { }

    protected override void SubStep_Initialize()
    {
        // Same converted-save skip as the skill guide, but without the wave test: an awakening or
        // a tier above 1 is enough.
        if ( BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists( TutorialExtensionGuideEtcUnit_EventBoard.Event.ConvertFromVer1ToVer3 ) )
        {
            if ( BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0 ||
                 (Int32)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 1 )
            {
                BlSingleton<TutorialManager>.Instance.SetState( this.identifier, TutorialItem.State.Finished );
                return;
            }
        }

        {
            // This is the only step. Once both conditions hold, the sub-menu closes and the
            // BossStep1 popup opens, and closing the popup ends the guide.
            TutorialSubStep subStep = new TutorialSubStep( this.identifier );
            this.subStepList.Add( subStep );
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.EnterWave, GameSaveDataStage.BossState.Normal, 1, 5 );
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.MaximumStageCondition, this.identifier, 1 );
            subStep.result.AddResult( TutorialSubStepResult.Type.CloseSubMenu, null );
            subStep.result.AddResult( TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.BossStep1, "ntu006", "ntu020", "bat007" );
            subStep.userAction.AddUserAction( TutorialSubStepUserAction.Type.ClosePopup, null );
        }
    }

    /// <summary>
    /// A fixed point that does not depend on any scene object or step index.
    /// </summary>
    protected override Vector2 FingerControllerPosition()
    {
        return BlVector2Helper.Create( -10000f, -10000f );
    }

    protected override Single FingerSpriteRotationAngle()
    {
        return 0f;
    }

    protected override Int32 FingerSpriteSiblingOrderInCanvas()
    {
        // Looks up a scene object named GMB each time a pointer is created and places the pointer
        // 1000 sibling slots after it.
        return GameObject.Find( "GMB" ).transform.GetSiblingIndex() + 1000;
    }
}

public class TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry : TutorialExtensionGuideEtcUnitBase
{
    public TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry() : base( identifier: TutorialIdentifier.Guide_Battle_Boss_Retry ) { }

    /// <summary>
    /// No converted-save skip here, so this guide is built whenever the save data does not mark it
    /// complete. The steps run in this order: a popup on boss failure, a popup once the boss flee
    /// condition reaches 2, a step that shows the retry button and stops battle updates until the
    /// button is selected, and a final step that turns battle updates back on.
    /// </summary>
    protected override void SubStep_Initialize()
    {
        {
            TutorialSubStep subStep = new TutorialSubStep( this.identifier );
            this.subStepList.Add( subStep );
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.BossFailed, null );
            subStep.result.AddResult( TutorialSubStepResult.Type.CloseSubMenu, null );
            subStep.result.AddResult( TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.BossRetryStep1, "ntu007", "ntu022", "bat007" );
            // The retry button is hidden in this step and the next one, and it is shown again only
            // by step 2.
            subStep.result.AddResult( TutorialSubStepResult.Type.HideRetryButton, null );
            // This step passes Guide_Battle_Boss_Success, not this guide's own identifier, to its
            // CompleteTutorial result.
            subStep.result.AddResult( TutorialSubStepResult.Type.CompleteTutorial, TutorialIdentifier.Guide_Battle_Boss_Success );
            subStep.userAction.AddUserAction( TutorialSubStepUserAction.Type.ClosePopup, null );
        }

        {
            TutorialSubStep subStep = new TutorialSubStep( this.identifier );
            this.subStepList.Add( subStep );
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.BossFleeStateContinuousWaveCount, 2 );
            subStep.result.AddResult( TutorialSubStepResult.Type.CloseSubMenu, null );
            subStep.result.AddResult( TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.BossRetryStep2, "ntu008", "ntu023", "bat007" );
            subStep.result.AddResult( TutorialSubStepResult.Type.HideRetryButton, null );
            subStep.userAction.AddUserAction( TutorialSubStepUserAction.Type.ClosePopup, null );

        }

        {
            TutorialSubStep subStep = new TutorialSubStep( this.identifier );
            this.subStepList.Add( subStep );
            subStep.result.AddResult( TutorialSubStepResult.Type.ShowRetryButton, null );
            // Battle updates stay off from here until step 3 switches them back on.
            subStep.result.AddResult( TutorialSubStepResult.Type.SetBattleUpdate, false );
            // Selecting the retry button is the user action that ends step 2, and this is the step
            // where the finger points at the button.
            subStep.userAction.AddUserAction( TutorialSubStepUserAction.Type.Battle_Select_RetryButton, null );

        }

        {
            TutorialSubStep subStep = new TutorialSubStep( this.identifier );
            this.subStepList.Add( subStep );
            subStep.result.AddResult( TutorialSubStepResult.Type.SetBattleUpdate, true );
        }
    }

    protected override Vector2 FingerControllerPosition()
    {
        // Index 2 is the retry-button step. The pointer goes to the BossRetryButton child of the
        // zombie health bar, moved by minus one sprite height on y. Other steps use the fixed
        // point.
        if ( this.subStepCurrentIndex == 2 )
        {
            GameObject gameObject = TZSceneHelper.Scene().GetZombieHealthBarController().rectTransform.Find( "BossRetryButton" ).gameObject;
            return gameObject.GetComponent<Image>().transform.position.ToVector2().MoveY( TutorialExtensionGuideFingerController.SpriteSize().y * -1.0f );
        }

        return BlVector2Helper.Create( -10000f, -10000f );
    }

    protected override Single FingerSpriteRotationAngle()
    {
        return 180f;
    }

    protected override Int32 FingerSpriteSiblingOrderInCanvas()
    {
        return GameObject.Find( "GMB" ).transform.GetSiblingIndex() + 1000;
    }
}

public class TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry_Fail : TutorialExtensionGuideEtcUnitBase
{
    public TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry_Fail() : base( identifier: TutorialIdentifier.Guide_Battle_Boss_Retry_Fail ) { }

    protected override void SubStep_Initialize()
    {
        {
            TutorialSubStep subStep = new TutorialSubStep( this.identifier );
            this.subStepList.Add( subStep );
            // Requires the retry guide to be complete and then a boss failure.
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.CompleteTutorial, TutorialIdentifier.Guide_Battle_Boss_Retry );
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.BossFailed, null );
            subStep.result.AddResult( TutorialSubStepResult.Type.CloseSubMenu, null );
            subStep.result.AddResult( TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.BossRetryFailStep1, "ntu007", "ntu024", "bat007" );
            // Passes Guide_Battle_Boss_Retry_Success to CompleteTutorial. The success guide passes
            // this guide's identifier the same way, which pairs the two outcomes.
            subStep.result.AddResult( TutorialSubStepResult.Type.CompleteTutorial, TutorialIdentifier.Guide_Battle_Boss_Retry_Success );
            subStep.userAction.AddUserAction( TutorialSubStepUserAction.Type.ClosePopup, null );
        }
    }

    protected override Vector2 FingerControllerPosition()
    {
        return BlVector2Helper.Create( -10000f, -10000f );
    }

    protected override Single FingerSpriteRotationAngle()
    {
        return 180f;
    }

    protected override Int32 FingerSpriteSiblingOrderInCanvas()
    {
        return GameObject.Find( "GMB" ).transform.GetSiblingIndex() + 1000;
    }
}

public class TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry_Success : TutorialExtensionGuideEtcUnitBase
{
    public TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry_Success() : base( identifier: TutorialIdentifier.Guide_Battle_Boss_Retry_Success ) { }

    protected override void SubStep_Initialize()
    {
        {
            TutorialSubStep subStep = new TutorialSubStep( this.identifier );
            this.subStepList.Add( subStep );
            // Same prerequisite as the fail guide, but this one waits for the boss to be cleared
            // instead of failed.
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.CompleteTutorial, TutorialIdentifier.Guide_Battle_Boss_Retry );
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.BossCleared, null );
            subStep.result.AddResult( TutorialSubStepResult.Type.CloseSubMenu, null );
            subStep.result.AddResult( TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.BossRetrySuccessStep1, "ntu006", "ntu021", "bat007" );
            subStep.result.AddResult( TutorialSubStepResult.Type.CompleteTutorial, TutorialIdentifier.Guide_Battle_Boss_Retry_Fail );
            subStep.userAction.AddUserAction( TutorialSubStepUserAction.Type.ClosePopup, null );
        }
    }

    protected override Vector2 FingerControllerPosition()
    {
        return BlVector2Helper.Create( -10000f, -10000f );
    }

    protected override Single FingerSpriteRotationAngle()
    {
        return 180f;
    }

    protected override Int32 FingerSpriteSiblingOrderInCanvas()
    {
        return GameObject.Find( "GMB" ).transform.GetSiblingIndex() + 1000;
    }
}

public class TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Success : TutorialExtensionGuideEtcUnitBase
{
    public TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Success() : base( identifier: TutorialIdentifier.Guide_Battle_Boss_Success ) { }

    protected override void SubStep_Initialize()
    {
        // Same converted-save skip as the boss guide: an awakening or a tier above 1 marks this
        // guide Finished before any sub-step is added.
        if ( BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists( TutorialExtensionGuideEtcUnit_EventBoard.Event.ConvertFromVer1ToVer3 ) )
        {
            if ( BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0 ||
                 (Int32)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 1 )
            {
                BlSingleton<TutorialManager>.Instance.SetState( this.identifier, TutorialItem.State.Finished );
                return;
            }
        }

        {
            // Differs from the boss guide only in its EnterWave arguments and in opening the
            // BossSuccessStep1 popup.
            TutorialSubStep subStep = new TutorialSubStep( this.identifier );
            this.subStepList.Add( subStep );
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.EnterWave, GameSaveDataStage.BossState.Normal, 1, 6 );
            subStep.condition.AddCondition( TutorialSubStepCondition.Type.MaximumStageCondition, this.identifier, 1 );
            subStep.result.AddResult( TutorialSubStepResult.Type.CloseSubMenu, null );
            subStep.result.AddResult( TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.BossSuccessStep1, "ntu006", "ntu021", "bat007" );
            subStep.userAction.AddUserAction( TutorialSubStepUserAction.Type.ClosePopup, null );
        }
    }

    protected override Vector2 FingerControllerPosition()
    {
        return BlVector2Helper.Create( -10000f, -10000f );
    }

    protected override Single FingerSpriteRotationAngle()
    {
        return 0f;
    }

    protected override Int32 FingerSpriteSiblingOrderInCanvas()
    {
        return GameObject.Find( "GMB" ).transform.GetSiblingIndex() + 1000;
    }
}

public class TutorialExtensionGuideEtcUnit_GuideBattle_RetryButton : TutorialExtensionGuideEtcUnitBase
{
    /// <summary>
    /// There is no SubStep_Initialize override, so the sub-step list stays empty and the base class
    /// marks the guide Finished on its first Waiting tick.
    /// </summary>
    public TutorialExtensionGuideEtcUnit_GuideBattle_RetryButton() : base( identifier: TutorialIdentifier.GuideBattle_RetryButton ) { }

    /// <summary>
    /// Places the pointer on the BossRetryButton child of the zombie health bar, one sprite height
    /// lower on y, which matches step 2 of the boss retry guide.
    /// </summary>
    protected override Vector2 FingerControllerPosition()
    {
        GameObject gameObject = TZSceneHelper.Scene().GetZombieHealthBarController().rectTransform.Find( "BossRetryButton" ).gameObject;
        return gameObject.GetComponent<Image>().transform.position.ToVector2().MoveY( TutorialExtensionGuideFingerController.SpriteSize().y * -1.0f );
    }

    protected override Single FingerSpriteRotationAngle()
    {
        return 180f;
    }

    protected override Int32 FingerSpriteSiblingOrderInCanvas()
    {
        // The sibling order is the health bar's index plus 1, instead of the plus 1000 used by the
        // other guides here.
        return TZSceneHelper.Scene().GetZombieHealthBarController().rectTransform.GetSiblingIndex() + 1;
    }
}
