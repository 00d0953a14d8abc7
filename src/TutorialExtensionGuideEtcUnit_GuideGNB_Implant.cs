/*
 * Builds the three-step implant tutorial and points a finger at the implant button during the
 * first step. Converted saves that have awakenings, or a tier past the one where awakening opens,
 * are marked finished with no steps. Otherwise the first step waits for that opening tier and asks
 * for the implant button. The next two steps each show an explanation popup and wait for it to
 * close. The last step also completes the tutorial. Only step 0 has a finger target; later steps
 * get a far-away point.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TutorialExtensionGuideEtcUnit_GuideGNB_Implant : TutorialExtensionGuideEtcUnitBase
{
    private Transform upgradeButtonTM;

    public TutorialExtensionGuideEtcUnit_GuideGNB_Implant() : base(TutorialIdentifier.GuideGNB_Implant)
    {
    }

    protected override void SubStep_Initialize()
    {
        TutorialSubStep subStep;

        if (BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists(TutorialExtensionGuideEtcUnit_EventBoard.Event.ConvertFromVer1ToVer3))
        {
            // Unlike the other guides, the skip threshold here is the tier at which awakening
            // opens, not a fixed number.
            if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0.0 || (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > BlSingleton<GameSaveDataManager>.Instance.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen())
            {
                BlSingleton<TutorialManager>.Instance.SetState(this.identifier, TutorialItem.State.Finished);
                    
                return;
            }
        }

        subStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_Implant);
        this.subStepList.Add (subStep);
        // The same opening tier is used for the wave trigger and the stage limit below, so both
        // move together if it changes.
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.EnterWave, GameSaveDataStage.BossState.Normal, BlSingleton<GameSaveDataManager>.Instance.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen(), 1);
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.SceneChangeAnimationFinished, null);
        subStep.condition.AddCondition(TutorialSubStepCondition.Type.MaximumStageCondition, this.identifier, BlSingleton<GameSaveDataManager>.Instance.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen());
        subStep.result.AddResult (TutorialSubStepResult.Type.CloseSubMenu, null);
        subStep.result.AddResult(TutorialSubStepResult.Type.DisableGNBSelection, null);
        subStep.result.AddResult (TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.ImplantStep1, "ImplantTitle", "ImplantFTUE1");
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.GNB_Select, GMBController.GNBButtonOrder.Implant);

        // This step carries no finger target, because FingerControllerPosition handles only index
        // 0.
        subStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_Implant);
        this.subStepList.Add (subStep);
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.GNB_Select, UILayerController.GNBLayer.Implant);
        subStep.result.AddResult (TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.ImplantStep2, "ImplantTitle", "ImplantFTUE2", "bat007");
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.ClosePopup);

        subStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_Implant);
        this.subStepList.Add (subStep);
        subStep.result.AddResult (TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.ImplantStep3, "ImplantTitle", "ImplantFTUE3", "bat007");
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.ClosePopup);
        subStep.result.AddResult (TutorialSubStepResult.Type.CompleteTutorial, TutorialIdentifier.GuideGNB_Implant);
    }

    protected override Vector2 FingerControllerPosition()
    {
        switch (subStepCurrentIndex)
        {
            case 0:
            {
                // Looks up the implant icon under GMB by name. If the object is renamed, Find
                // returns null and the next line throws.
                GameObject target = GameObject.Find ("GMB").transform.Find ("IconImplant").gameObject;
                return target.transform.position.ToVector2 ().MoveY (TutorialExtensionGuideFingerController.SpriteSize().y * 1.0f);
            }
        }

        // Every step except 0 falls through to a far-away point.
        return BlVector2Helper.Create (-10000.0f, -10000.0f);
    }
    
    protected override float FingerSpriteRotationAngle ()
    {
        return 0.0f;
    }
    
    protected override int FingerSpriteSiblingOrderInCanvas ()
    {
        // Orders the finger right after GMB among its siblings.
        return GameObject.Find ("GMB").transform.GetSiblingIndex() + 1;
    }
}
