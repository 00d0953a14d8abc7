/*
 * Builds the three-step gold mine tutorial and moves an animated finger to the control each step
 * needs. SubStep_Initialize handles converted saves that already have awakenings or a tier above
 * 10 by marking the item finished at once. Otherwise it queues three steps: a popup asking for the
 * mine button, a step that grants the enzyme for the next mine level and waits for an upgrade, and
 * a closing popup that completes the tutorial. FingerControllerPosition picks a target by the
 * current step index. UpdateFingerPosition then keeps the finger on the level-up button while step
 * 1 is active.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class TutorialExtensionGuideEtcUnit_GuideGNB_GoldMine : TutorialExtensionGuideEtcUnitBase
{
    /// <summary>
    /// Set by FingerControllerPosition in step 1. FingerPositionUpdate reads it, so that lookup
    /// must run before any per-frame update.
    /// </summary>
    private Transform upgradeButtonTM;
    private Vector2 upgradeButtonPos;
    
    public TutorialExtensionGuideEtcUnit_GuideGNB_GoldMine() : base(TutorialIdentifier.GuideGNB_GoldMine)
    {
    }

    protected override void SubStep_Initialize()
    {
        if (BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists(TutorialExtensionGuideEtcUnit_EventBoard.Event.ConvertFromVer1ToVer3))
        {
            // Saves that already show this progress skip the guide, returning before any step is
            // added.
            if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0.0 || (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 10)
            {
                BlSingleton<TutorialManager>.Instance.SetState(this.identifier, TutorialItem.State.Finished);
    
                return;
            }
        }

        TutorialSubStep subStep;

        subStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_GoldMine);
        this.subStepList.Add (subStep);
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.EnterWave, GameSaveDataStage.BossState.Normal, 10, 1);
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.SceneChangeAnimationFinished, null);
        subStep.condition.AddCondition(TutorialSubStepCondition.Type.MaximumStageCondition, this.identifier, 10);
        subStep.result.AddResult (TutorialSubStepResult.Type.CloseSubMenu, null);
        subStep.result.AddResult(TutorialSubStepResult.Type.DisableGNBSelection, null);
        subStep.result.AddResult (TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.GoldMineStep1, "ntu004", "ntu016");
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.GNB_Select, GMBController.GNBButtonOrder.MineFactory);

        subStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_GoldMine);
        this.subStepList.Add (subStep);
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.GNB_Select, UILayerController.GNBLayer.MineFactory);
        // Reads the table record for the level after the current mine level, so the grant matches
        // one upgrade. For example, level 3 reads record 4. The amount is fixed here, when the
        // steps are built, not when the step runs.
        GNBDataTableFactoryGoldRecord factoryGoldRecord = BlSingleton<GNBDataTableFactoryGold>.Instance.Get((int)BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel + 1);
        subStep.result.AddResult (TutorialSubStepResult.Type.GetEnzyme, BlSingleton<ExpMarkDataTable>.Instance.GetValue(factoryGoldRecord.requiredEnzymeAmount, (int)factoryGoldRecord.requiredEnzymeAmountExponent));
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.SubMenu_Upgrade, GMBController.GNBButtonOrder.MineFactory);

        subStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_GoldMine);
        this.subStepList.Add (subStep);
        subStep.result.AddResult (TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.GoldMineStep2, "ntu004", "ntu017", "bat007", new UnityAction (OnLevelUpCompletePopupClicked));
        subStep.result.AddResult (TutorialSubStepResult.Type.CompleteTutorial, TutorialIdentifier.GuideGNB_GoldMine);
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.ClosePopup);
    }

    protected override Vector2 FingerControllerPosition()
    {
        switch (subStepCurrentIndex)
        {
        case 0:
            {
                GameObject target = GameObject.Find ("GMB").transform.Find ("IconMine").gameObject;
                // Places the finger one finger-sprite height above the mine icon.
                return target.transform.position.ToVector2 ().MoveY (TutorialExtensionGuideFingerController.SpriteSize().y * 1.0f);
            }
            
            case 1:
            {
                // Caches the button transform so the per-frame update can follow it without
                // repeating this lookup chain.
                GameObject target = GameObject.Find ("Canvas").transform.Find ("UIMine").Find ("Mine").Find ("MineCell").Find ("LevelUpButton").gameObject;
                upgradeButtonTM = target.transform;
                FingerPositionUpdate();
                return upgradeButtonPos;
            }
            
            default:
            {
                // Any other step puts the finger at a point far away from the UI.
                return BlVector2Helper.Create (-10000.0f, -10000.0f);
            }
        }
    }

    protected override float FingerSpriteRotationAngle ()
    {
        return 0.0f;
    }
    
    protected override int FingerSpriteSiblingOrderInCanvas ()
    {
        // Orders the finger right after the GMB object among its siblings.
        return GameObject.Find ("GMB").transform.GetSiblingIndex() + 1;
    }

    private void OnLevelUpCompletePopupClicked()
    {
        // Closes layer 2 only if it is currently showing.
        if (BlSingleton<UILayerController>.Instance.LayerArray[2].gameObject.activeSelf)
        {
            BlSingleton<UILayerController>.Instance.LayerArray[2].Close();
        }
    }

    protected override void UpdateFingerPosition ()
    {
        switch(subStepCurrentIndex)
        {
        case 1:
            {
                // Re-reads the button position every frame so the finger follows the button if it
                // moves.
                this.FingerPositionUpdate();

                fingerController.UpdatePosition (this.upgradeButtonPos);
            }
            break;
        }
    }
    
    void FingerPositionUpdate()
    {
        // The transform's Vector3 position is converted to Vector2, which drops z. The cached
        // transform must already be set, or this throws.
        upgradeButtonPos = upgradeButtonTM.position;
        upgradeButtonPos.y += TutorialExtensionGuideFingerController.SpriteSize().y * 1.0f;
    }
}
