/*
 * Builds the four-step laboratory tutorial. It starts once the gold mine tutorial is complete and
 * the sub-menu is closed, unless a converted save with awakenings or a tier above 10 marks it
 * finished first. The first step asks for the lab button. The second grants exactly the gold for
 * level 1 zombie research and waits for that upgrade. A level-up popup follows. The last popup
 * completes the tutorial. The finger points at the lab icon in step 0 and follows the zombie cell
 * button in step 1.
 */
using UnityEngine;
using UnityEngine.Events;

public class TutorialExtensionGuideEtcUnit_GuideGNB_Lab : TutorialExtensionGuideEtcUnitBase
{
    private Transform upgradeButtonTM;
    private Vector2 upgradeButtonPos;
    
    public TutorialExtensionGuideEtcUnit_GuideGNB_Lab() : base(TutorialIdentifier.GuideGNB_Lab)
    {
    }

    protected override void SubStep_Initialize()
    {
        if (BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists(TutorialExtensionGuideEtcUnit_EventBoard.Event.ConvertFromVer1ToVer3))
        {
            if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0.0 || (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 10)
            {
                BlSingleton<TutorialManager>.Instance.SetState(this.identifier, TutorialItem.State.Finished);
    
                return;
            }
        }

        TutorialSubStep subStep;

        subStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_Lab);
        this.subStepList.Add (subStep);
        // Chains this guide after the gold mine guide.
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.CompleteTutorial, TutorialIdentifier.GuideGNB_GoldMine);
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.SubMenu_Closed, null);
        subStep.condition.AddCondition(TutorialSubStepCondition.Type.MaximumStageCondition, this.identifier, 10);
        subStep.result.AddResult (TutorialSubStepResult.Type.CloseSubMenu, null);
        subStep.result.AddResult (TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.LabStep1, "ntu005", "ntu018");
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.GNB_Select, GMBController.GNBButtonOrder.Laboratory);

        subStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_Lab);
        this.subStepList.Add (subStep);
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.GNB_Select, UILayerController.GNBLayer.Laboratory);
        // Always reads the level 1 record, unlike the gold mine guide, which uses the current
        // level plus one.
        GNBDataTableLabRecord record = BlSingleton<GNBDataTableLab>.Instance.Get (GNBDataTableLab.Type.ZombieResearch, 1);
        double levelUpGold = BlSingleton<ExpMarkDataTable>.Instance.GetValue (record.requiredGoldAmount, (int)record.requiredGoldAmountExponent);
        // Grants exactly the converted cost, so the player can afford the one upgrade the next
        // action asks for.
        subStep.result.AddResult (TutorialSubStepResult.Type.GetGold, levelUpGold);
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.SelectLabUpgradeItem, GNBDataTableLab.Type.ZombieResearch);

        subStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_Lab);
        this.subStepList.Add (subStep);
        // The popup's button callback closes the laboratory layer if it is open.
        subStep.result.AddResult (TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.LabStep2, "ntu005", "ntu019", "bat007", new UnityAction (OnLevelUpCompletePopupClicked));
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.ClosePopup);

        subStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_Lab);
        this.subStepList.Add (subStep);
        // A closing tip popup; its remind-me button turns push notifications on.
        subStep.result.AddResult (TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.LabStep3, "tip", "backContent", "remindMe", new UnityAction(OnRemindMe));
        subStep.result.AddResult (TutorialSubStepResult.Type.CompleteTutorial, TutorialIdentifier.GuideGNB_Lab);
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.ClosePopup);
    }

    protected override Vector2 FingerControllerPosition()
    {
        if (subStepCurrentIndex == 0)
        {
            GameObject target = GameObject.Find ("GMB").transform.Find ("IconResearch").gameObject;
            return target.transform.position.ToVector2 ().MoveY (TutorialExtensionGuideFingerController.SpriteSize().y * 1.0f);
        }

        if (subStepCurrentIndex == 1)
        {
            // Walks a fixed path under Canvas. Renaming any object on this path makes Find return
            // null and this line throw.
            GameObject target = GameObject.Find ("Canvas").transform.Find ("UILaboratory").Find ("LaboratoryCellList").Find ("ZombiesCell").Find ("Button").gameObject;
            upgradeButtonTM = target.transform;
            FingerPositionUpdate();
            
            return this.upgradeButtonPos;
        }

        // Any later step gets a far-away point, built from the single-argument overload.
        return BlVector2Helper.Create (-100000.0f);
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

    private void OnLevelUpCompletePopupClicked()
    {
        // Closes layer 1 only if it is currently showing.
        if (BlSingleton<UILayerController>.Instance.LayerArray[1].gameObject.activeSelf)
        {
            BlSingleton<UILayerController>.Instance.LayerArray[1].Close();
        }
    }

    /// <summary>
    /// Turns the saved push setting on first, then calls Initialize on the notification manager.
    /// </summary>
    private void OnRemindMe()
    {
        Debug.Log ("remind me!!!");
        BlSingleton<GameSaveDataManager>.Instance.gnb_setting.pushState = true;
        BlSingleton<TZNotification_Manager>.Instance.Initialize();
    }

    protected override void UpdateFingerPosition ()
    {
        switch(subStepCurrentIndex)
        {
        case 1:
            {
                // Keeps the finger on the research button each frame while step 1 is active.
                this.FingerPositionUpdate();

                fingerController.UpdatePosition (this.upgradeButtonPos);
            }
            break;
        }
    }
    
    void FingerPositionUpdate()
    {
        // Needs upgradeButtonTM from step 1's lookup, or this throws.
        upgradeButtonPos = upgradeButtonTM.position;
        upgradeButtonPos.y += TutorialExtensionGuideFingerController.SpriteSize().y * 1.0f;
    }
}
