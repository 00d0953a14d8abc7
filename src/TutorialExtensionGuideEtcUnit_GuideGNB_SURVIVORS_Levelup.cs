/*
 * Supplies only finger placement for the hero level-up guide. The finger sits one sprite height
 * above the hero view's LevelUpButton, with no rotation, right after GMB in sibling order. It adds
 * no sub-steps.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class TutorialExtensionGuideEtcUnit_GuideGNB_SURVIVORS_Levelup : TutorialExtensionGuideEtcUnitBase
{
    public TutorialExtensionGuideEtcUnit_GuideGNB_SURVIVORS_Levelup() : base(TutorialIdentifier.GuideGNB_SURVIVORS_Levelup)
    {
    }

    protected override Vector2 FingerControllerPosition()
    {
        GameObject target = GameObject.Find ("Canvas").transform.Find ("UIHero").Find ("HeroDataView").Find ("LevelUpButton").gameObject;
        // Throws if the button has no Image component or any object on the path is missing.
        return target.GetComponent<Image>().transform.position.ToVector2 ().MoveY (TutorialExtensionGuideFingerController.SpriteSize().y * 1.0f);
    }
    
    protected override float FingerSpriteRotationAngle ()
    {
        return 0.0f;
    }

    protected override int FingerSpriteSiblingOrderInCanvas ()
    {
        return GameObject.Find ("GMB").transform.GetSiblingIndex () + 1;
    }
}
