/*
 * Builds the three-step item shop tutorial. Its lesson is spending a free skill-reset ticket while
 * a hero skill is cooling down. Converted saves with awakenings or a tier above 1 are finished
 * immediately. The first step fires after the Amy skill guide, under Jason skill-state conditions.
 * It grants one reset ticket, disables skill cooldown and asks for the shop button. The second
 * step locks and offsets the shop scroll and waits for the reset item. The last step restores
 * scrolling and cooldown and completes the tutorial. The finger follows the icon, then the shop
 * cell's button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TutorialExtensionGuideEtcUnit_GuideGNB_ItemShop : TutorialExtensionGuideEtcUnitBase
{
    private Transform upgradeButtonTM;
    private Vector2 upgradeButtonPos;
    
    public TutorialExtensionGuideEtcUnit_GuideGNB_ItemShop() : base(TutorialIdentifier.GuideGNB_ItemShop)
    {
    }

    protected override void SubStep_Initialize()
    {
        TutorialSubStep subStep;

        if (BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists(TutorialExtensionGuideEtcUnit_EventBoard.Event.ConvertFromVer1ToVer3))
        {
            if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0.0 || (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 1)
            {
                BlSingleton<TutorialManager>.Instance.SetState(this.identifier, TutorialItem.State.Finished);
                    
                return;
            }
        }

        subStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_ItemShop);
        this.subStepList.Add (subStep);
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.CompleteTutorial, TutorialIdentifier.GuideBattle_AmySkill);
        // Checks Jason's remaining cooldown rate against 0.99, together with the skill-state
        // condition on the next line.
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.SkillRemainingCoolTimeRate, HeroScriptData.Identifier.Jason, 0.99f);
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.HeroSkillState, HeroScriptData.Identifier.Jason, HeroSkill.State.WaitingCoolTime);
        // The count 2 and the string "or" are passed along with the two boss-guide identifiers
        // that this condition checks.
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.NotCompletedTutorial, 2, "or", TutorialIdentifier.Guide_Battle_Boss_Success, TutorialIdentifier.Guide_Battle_Boss_Retry);
        subStep.condition.AddCondition(TutorialSubStepCondition.Type.MaximumStageCondition, this.identifier, 1);
        subStep.result.AddResult (TutorialSubStepResult.Type.CloseSubMenu, null);
        subStep.result.AddResult (TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.ItemShopStep1, "ntu003", "ntu013");
        subStep.result.AddResult (TutorialSubStepResult.Type.GetItemFreeTicket, ItemShopType.ResetSkills, 1);
        // Cooldown stays disabled until the last step re-enables it. Skipping the last step would
        // leave it off.
        subStep.result.AddResult (TutorialSubStepResult.Type.DisableSkillCooldown);
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.GNB_Select, GMBController.GNBButtonOrder.ItemShop);

        subStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_ItemShop);
        this.subStepList.Add (subStep);
        subStep.condition.AddCondition (TutorialSubStepCondition.Type.GNB_Select, GMBController.GNBButtonOrder.ItemShop);
        // Scrolling is switched off so the targeted cell stays put while the finger points at it.
        // The final step switches it back on.
        subStep.result.AddResult (TutorialSubStepResult.Type.SetActiveSubMenuShopScroll, false);
        // The offset is the order of price-table entry 4 for the Google market, minus 5. An entry
        // with order 12 gives an offset of 7.
        subStep.result.AddResult (TutorialSubStepResult.Type.SetSubMenuShopScrollOffset, BlSingleton<ItemPriceTable>.Instance.Get (Market.Google, 4).order - 5);
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.SelectShopTableItem, ItemShopType.ResetSkills);

        subStep = new TutorialSubStep(TutorialIdentifier.GuideGNB_ItemShop);
        this.subStepList.Add (subStep);
        subStep.result.AddResult (TutorialSubStepResult.Type.CreatePopup, TutorialPopupManager.Type.ItemShopStep2, "ntu003", "ntu014", "bat007");
        subStep.result.AddResult (TutorialSubStepResult.Type.SetActiveSubMenuShopScroll, true);
        subStep.result.AddResult (TutorialSubStepResult.Type.CompleteTutorial, TutorialIdentifier.GuideGNB_ItemShop);
        subStep.result.AddResult (TutorialSubStepResult.Type.EnableSkillCooldown);
        subStep.userAction.AddUserAction (TutorialSubStepUserAction.Type.ClosePopup);
    }

    protected override Vector2 FingerControllerPosition()
    {
        switch (subStepCurrentIndex)
        {
        case 0:
            {
                GameObject target = GameObject.Find ("GMB").transform.Find ("IconShop").gameObject;
                return target.transform.position.ToVector2 ().MoveY (TutorialExtensionGuideFingerController.SpriteSize().y * 1.0f);
            }
            
            case 1:
            {
                // Assumes layer 4 is the item shop layer. The cast throws if it is any other type.
                this.upgradeButtonTM = ((UIItemShopLayer)BlSingleton<UILayerController>.Instance.LayerArray[4]).GetButtonTransformAboutItemCell (ItemShopType.ResetSkills);
                FingerPositionUpdate();
                return upgradeButtonPos;
            }
            
            default:
            // Steps without a target get a far-away point.
            return BlVector2Helper.Create (-10000.0f, -10000.0f);
        }
    }
    
    protected override float FingerSpriteRotationAngle ()
    {
        return 0.0f;
    }
    
    protected override int FingerSpriteSiblingOrderInCanvas ()
    {
        // Uses an offset of 1000 after GMB instead of 1, as the survivors guide also does.
        return GameObject.Find ("GMB").transform.GetSiblingIndex() + 1000;
    }
    
    protected override void UpdateFingerPosition ()
    {
        switch(subStepCurrentIndex)
        {
        case 1:
            {
                // Re-reads the shop cell button each frame so the finger tracks it as the list
                // lays out.
                this.FingerPositionUpdate();
                
                fingerController.UpdatePosition (this.upgradeButtonPos);
            }
            break;
        }
    }
    
    void FingerPositionUpdate()
    {
        // Needs upgradeButtonTM from step 1's position lookup, or this throws.
        upgradeButtonPos = upgradeButtonTM.position;
        upgradeButtonPos.y += TutorialExtensionGuideFingerController.SpriteSize().y * 1.0f;
    }
}
