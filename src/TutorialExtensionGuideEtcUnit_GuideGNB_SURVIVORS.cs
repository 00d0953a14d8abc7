/*
 * Builds the three-step survivors tutorial, which teaches a hero level-up. Converted saves past
 * tier 1 or wave 1, with awakenings, or with Jason at level 2 or higher are marked finished with
 * no steps. The first step waits until enzyme exceeds the cost from the hero table and asks for
 * the heroes button. The second step focuses Jason and waits for an upgrade. The third step shows
 * a completion popup and ends the tutorial. The finger points at the hero icon, then follows the
 * level-up button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class TutorialExtensionGuideEtcUnit_GuideGNB_SURVIVORS : TutorialExtensionGuideEtcUnitBase
{
    private Transform upgradeButtonTM;
    private Vector2 upgradeButtonPos;
    
    public TutorialExtensionGuideEtcUnit_GuideGNB_SURVIVORS() : base(TutorialIdentifier.GuideGNB_SURVIVORS)
    {
    }

    protected override void SubStep_Initialize()
    {
        if (BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists(TutorialExtensionGuideEtcUnit_EventBoard.Event.ConvertFromVer1ToVer3))
        {
            // Any one of the four signs of progress is enough to skip the guide.
            if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0.0 || (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 1 || (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave > 1 || BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.HeroLevel(HeroScriptData.Identifier.Jason) >= 2)
            {
                BlSingleton<TutorialManager>.Instance.SetState(this.identifier, TutorialItem.State.Finished);
    
                return;
            }
        }

        TutorialSubStep subStep;

        subStep = new TutorialSubStep (TutorialIdentifier.GuideGNB_SURVIVORS);
        this.subStepList.Add (subStep);
        // The threshold comes from hero table record (1, 2) and is converted from its amount and
        // exponent with GetValue.
        HeroDataTableCharactersRecord heroDataTableCharactersRecord = BlSingleton<HeroDataTableCharacters>.Instance.Get (1, 2);
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.EnzymeIsOver, BlSingleton<ExpMarkDataTable>.Instance.GetValue (heroDataTableCharactersRecord.requiredEnzymeAmount, heroDataTableCharactersRecord.requiredEnzymeExponent));
        // The stage limit of 1 matches the tier check in the skip test above.
        subStep.condition.AddCondition(TutorialSubStepCondition.Type.MaximumStageCondition, this.identifier, 1);
        subStep.result.AddResult (TutorialSubStepResult.Type.CloseSubMenu, null);
        subStep.result.AddResult (TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.SurvivorsLevelUpStep1, "ntu001", "ntu009");
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.GNB_Select, GMBController.GNBButtonOrder.Heroes);

        subStep = new TutorialSubStep (TutorialIdentifier.GuideGNB_SURVIVORS);
        this.subStepList.Add (subStep);
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.GNB_Select, UILayerController.GNBLayer.Heroes);
        // Focuses Jason, so step 1's finger target is his level-up button.
        subStep.result.AddResult (TutorialSubStepResult.Type.GNBHeroFocusSomeone, HeroScriptData.Identifier.Jason);
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.SubMenu_Upgrade, GMBController.GNBButtonOrder.Heroes);

        subStep = new TutorialSubStep (TutorialIdentifier.GuideGNB_SURVIVORS);
        this.subStepList.Add (subStep);
        subStep.result.AddResult (TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.SurvivorsLevelUpStep2, "ntu001", "ntu010", "bat007", new UnityAction (OnLevelUpCompletePopupClicked));
        subStep.result.AddResult (TutorialSubStepResult.Type.CompleteTutorial, TutorialIdentifier.GuideGNB_SURVIVORS);
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.ClosePopup);
    }

    protected override Vector2 FingerControllerPosition()
    {
        switch (subStepCurrentIndex)
        {
            case 0:
            {
                GameObject target = GameObject.Find ("GMB").transform.Find ("IconHero").gameObject;
                return target.transform.position.ToVector2 ().MoveY (TutorialExtensionGuideFingerController.SpriteSize().y * 1.0f);
            }

            case 1:
            {
                // Caches the level-up button in the hero view for per-frame tracking.
                GameObject target = GameObject.Find ("Canvas").transform.Find ("UIHero").Find ("HeroDataView").Find ("LevelUpButton").gameObject;
                upgradeButtonTM = target.transform;
                FingerPositionUpdate();

                return this.upgradeButtonPos;
            }
        }

        // Any other step gets a far-away point.
        return BlVector2Helper.Create (-10000.0f);
    }

    protected override float FingerSpriteRotationAngle ()
    {
        return 0.0f;
    }
    
    protected override int FingerSpriteSiblingOrderInCanvas ()
    {
        // An offset of 1000 after GMB, as in the item shop guide.
        return GameObject.Find ("GMB").transform.GetSiblingIndex () + 1000;
    }

    protected override void UpdateFingerPosition ()
    {
        switch(subStepCurrentIndex)
        {
        case 1:
            {
                // Follows the button each frame while step 1 is active.
                this.FingerPositionUpdate();

                fingerController.UpdatePosition (this.upgradeButtonPos);
            }
            break;
        }
    }

    private void OnLevelUpCompletePopupClicked()
    {
        // Closes layer 0 only if it is currently showing.
        if (BlSingleton<UILayerController>.Instance.LayerArray[0].gameObject.activeSelf)
        {
            BlSingleton<UILayerController>.Instance.LayerArray[0].Close();
        }
    }

    void FingerPositionUpdate()
    {
        // Needs upgradeButtonTM from step 1's lookup, or this throws.
        upgradeButtonPos = upgradeButtonTM.position;
        upgradeButtonPos.y += TutorialExtensionGuideFingerController.SpriteSize().y * 1.0f;
    }
}
