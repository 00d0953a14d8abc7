/*
 * Holds the ordered effects a step produces, each a type with positional untyped arguments, and
 * Activate applies them in the order they were added. Reward results pay at most once per tutorial
 * identifier: each checks the save data's received list and then adds the identifier, so under one
 * tutorial only the first reward type that runs is paid. The other results change live UI, battle
 * updating, cooldown counting or tutorial state directly. UserActionValid lets a step veto a GNB
 * selection while it holds a DisableGNBSelection result.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialSubStepResult
{
    public enum Type
    {
        CreatePopup,            // 안내 메시지 팝업 생성
        GetItemFreeTicket,      // 아이템 무료 티켓 받기
        GetEnzyme,              // 튜토리얼 보상 enzyme 양으로 받기
        GetGold,                // 튜토리얼 보상 gold 받기
        HideRetryButton,        //재도전 버튼 숨기기
        ShowRetryButton,        //재도전 버튼 보여주기
        CloseSubMenu,           //서브 메뉴 닫기
        DisableGNBSelection,        // GNB 메뉴를 강제로 닫기
        SetActiveSubMenuShopScroll,   // 튜토리얼 도중 서브메뉴 스크롤 활성화 유무
        SetSubMenuShopScrollOffset,          // 튜토리얼 도중 서브메뉴 스크롤 오프셋 위치 강제
        CompleteTutorial,       // 완료가 되지 않은 튜토리얼 식별자를 받아서 강제 종료.
        SetBattleUpdate,          // 배틀모드 강제 일시정지
        GNBHeroFocusSomeone,      //히어로 포커스를 강제로 특정 히어로로 바꿈
        DisableSkillCooldown,   // 스킬 쿨타임 카운트를 끕니다.
        EnableSkillCooldown,    // 스킬 쿨타임 카운트를 켭니다.
    }

    private class Result
    {
        public Type type;
        public object[] values;
    }

    private List<Result> resultList = new List<Result>();

    public TutorialSubStepResult(TutorialIdentifier tutorialIdentifier)
    {
        // Stored as an int because the save data's received-reward list is keyed by it.
        this.tutorialIdentifier = (int)tutorialIdentifier;
    }

    public int tutorialIdentifier { get; private set; }

    public void AddResult(Type type, params object[] values)
    {
        Result result = new Result();
        result.type = type;
        result.values = values;
        resultList.Add(result);
    }

    public void Activate()
    {
        int count = resultList.Count;
        for (int i = 0; i < count; i++)
        {
            // The order of addition matters, for example a popup created before a CompleteTutorial
            // result in the same step.
            Activate(resultList[i]);
        }
    }

    /// <summary>
    /// A presence check only; the arguments are ignored.
    /// </summary>
    public bool Valid(Type type)
    {
        int resultCount = resultList.Count;
        for (int i = 0; i < resultCount; i++)
        {
            if (resultList[i].type == type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only GNB_Select can be vetoed. Every other action type is allowed.
    /// </summary>
    public bool UserActionValid(TutorialSubStepUserAction.Type type)
    {
        switch (type)
        {
            case TutorialSubStepUserAction.Type.GNB_Select:
                {
                    if (Valid(Type.DisableGNBSelection))
                    {
                        return false;
                    }
                }
                break;
        }
        return true;
    }

    private void Activate(Result result)
    {
        switch (result.type)
        {
            case Type.CreatePopup:
                {
                    ActivePopup(result);
                }
                break;
            case Type.GetItemFreeTicket:
                {
                    // values[0] and values[1] must be boxed ints, passed in that order to the item
                    // shop's free ticket store.
                    if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.RewardRecrivedTutorialIdentifierList_Received(tutorialIdentifier))
                    {
                        BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.Add((int)result.values[0], (int)result.values[1]);
                        BlSingleton<GameSaveDataManager>.Instance.tutorial.RewardRecrivedTutorialIdentifierList_Add(tutorialIdentifier);
                    }
                }
                break;
            case Type.GetEnzyme:
                {
                    if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.RewardRecrivedTutorialIdentifierList_Received(tutorialIdentifier))
                    {
                        // The amount must be a boxed double.
                        BlSingleton<GameSaveDataManager>.Instance.resource.enzyme += (double)result.values[0];
                        BlSingleton<GameSaveDataManager>.Instance.tutorial.RewardRecrivedTutorialIdentifierList_Add(tutorialIdentifier);
                    }
                }
                break;
            case Type.GetGold:
                {
                    if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.RewardRecrivedTutorialIdentifierList_Received(tutorialIdentifier))
                    {
                        BlSingleton<GameSaveDataManager>.Instance.resource.gold += (double)result.values[0];
                        // Gold is capped at the mine manager's maximum. For example, 900 gold plus
                        // a 200 reward against a 1000 cap ends at 1000.
                        if (BlSingleton<GameSaveDataManager>.Instance.resource.gold > VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.maxGoldNum)
                            BlSingleton<GameSaveDataManager>.Instance.resource.gold = VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.maxGoldNum;
                        BlSingleton<GameSaveDataManager>.Instance.tutorial.RewardRecrivedTutorialIdentifierList_Add(tutorialIdentifier);
                    }
                }
                break;
            case Type.HideRetryButton:
                {
                    // Looks up the button by the child name "BossRetryButton". Transform.Find
                    // returns null if that name changes, and SetActive then throws. Registering
                    // the event lets the event board report that the button is hidden.
                    TZSceneHelper.Scene().GetZombieHealthBarController().rectTransform.Find("BossRetryButton").gameObject.SetActive(false);
                    BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Register(TutorialExtensionGuideEtcUnit_EventBoard.Event.HideRetryButton);
                }
                break;
            case Type.ShowRetryButton:
                {
                    // 버튼이 보여지고, 제거 하지 않은 경우, 예외를 제거하고 버튼이 갱신 되도록 다른 관리 모듈에 맡김.
                    TZSceneHelper.Scene().GetZombieHealthBarController().rectTransform.Find("BossRetryButton").gameObject.SetActive(true);
                    // Unregistering clears the hidden-button event, so event-board checks no
                    // longer see it.
                    BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Unregister(TutorialExtensionGuideEtcUnit_EventBoard.Event.HideRetryButton);
                }
                break;
            case Type.DisableGNBSelection:
                {
                    // Only closes the layer that is open now. Later selections are blocked through
                    // UserActionValid while this result is present.
                    if (BlSingleton<UILayerController>.Instance.CurrentLayer != null)
                    {
                        BlSingleton<UILayerController>.Instance.CurrentLayer.Close();
                    }
                }
                break;
            case Type.CloseSubMenu:
                {

                }
                break;
            case Type.SetActiveSubMenuShopScroll:
                {
                    // Depends on objects named "Canvas" and "UIItemShop" existing in the scene.
                    // values[0] is a boxed bool.
                    GameObject.Find("Canvas").transform.Find("UIItemShop").GetComponentInChildren<global::BlTable>().SetScrollEnable((bool)result.values[0]);
                }
                break;
            // Takes slot 4 of the layer array as the item shop layer. The cast throws
            // InvalidCastException if another layer type is in that slot. values[0] is an int
            // offset.
            case Type.SetSubMenuShopScrollOffset:
                {
                    ((UIItemShopLayer)BlSingleton<UILayerController>.Instance.LayerArray[4]).SetForceOffsetPosition((int)result.values[0]);
                }
                break;
            case Type.CompleteTutorial:
                {
                    // Goes through TutorialManager so the completion is saved. An unregistered
                    // identifier does nothing.
                    BlSingleton<TutorialManager>.Instance.SetState((TutorialIdentifier)result.values[0], TutorialItem.State.Finished);
                }
                break;
            case Type.SetBattleUpdate:
                {
                    // values[0] is a boxed bool handed straight to the object manager's
                    // UpdateValid.
                    BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid((bool)result.values[0]);
                    break;
                }
            case Type.GNBHeroFocusSomeone:
                {
                    // Takes slot 0 of the layer array as the hero layer and selects the hero in
                    // values[0].
                    UIHeroLayer uiHeroLayer = (UIHeroLayer)BlSingleton<UILayerController>.Instance.LayerArray[0];
                    uiHeroLayer.SelectHero((HeroScriptData.Identifier)result.values[0]);
                    break;
                }
            case Type.DisableSkillCooldown:
                {
                    // A flag in the hero save data; EnableSkillCooldown sets it back.
                    BlSingleton<GameSaveDataManager>.Instance.hero.enableCountSkillCooldown = false;
                    break;
                }
            case Type.EnableSkillCooldown:
                {
                    BlSingleton<GameSaveDataManager>.Instance.hero.enableCountSkillCooldown = true;
                    break;
                }
        }
    }

    /// <summary>
    /// values[0] is the popup type and values[1] and values[2] are the title and body string
    /// indexes. Button popups add the button text index at values[3] and an optional UnityAction at
    /// values[4]. Every popup type maps to one of the three branches: text only, one button, or one
    /// button with a close button.
    /// </summary>
    private void ActivePopup(Result result)
    {
        TutorialPopupManager.Type popupType = (TutorialPopupManager.Type)result.values[0];
        switch (popupType)
        {
            case TutorialPopupManager.Type.SurvivorsLevelUpStep1:
            case TutorialPopupManager.Type.SurvivorsSkillStep1:
            case TutorialPopupManager.Type.GoldMineStep1:
            case TutorialPopupManager.Type.ItemShopStep1:
            case TutorialPopupManager.Type.LabStep1:
            case TutorialPopupManager.Type.ImplantStep1:
                {
                    BlSingleton<TutorialPopupManager>.Instance.CreateNotiPopup(popupType, (string)result.values[1], (string)result.values[2]);
                }
                break;
            case TutorialPopupManager.Type.SurvivorsLevelUpStep2:
            case TutorialPopupManager.Type.SurvivorsSkillStep2:
            case TutorialPopupManager.Type.GoldMineStep2:
            case TutorialPopupManager.Type.ItemShopStep2:
            case TutorialPopupManager.Type.LabStep2:
            case TutorialPopupManager.Type.BossStep1:
            case TutorialPopupManager.Type.BossSuccessStep1:
            case TutorialPopupManager.Type.BossRetryStep1:
            case TutorialPopupManager.Type.BossRetryStep2:
            case TutorialPopupManager.Type.BossRetryFailStep1:
            case TutorialPopupManager.Type.BossRetrySuccessStep1:
            case TutorialPopupManager.Type.ImplantStep2:
            case TutorialPopupManager.Type.ImplantStep3:
                {
                    UnityEngine.Events.UnityAction onButtonClick = null;
                    // The callback is optional, so four arguments are enough for a button popup.
                    if (result.values.Length >= 5)
                    {
                        onButtonClick = (UnityEngine.Events.UnityAction)result.values[4];
                    }
                    BlSingleton<TutorialPopupManager>.Instance.CreateOneButtonPopup(popupType, (string)result.values[1], (string)result.values[2], (string)result.values[3], onButtonClick);
                }
                break;
            case TutorialPopupManager.Type.LabStep3:
                {
                    UnityEngine.Events.UnityAction onButtonClick = null;
                    if (result.values.Length >= 5)
                    {
                        onButtonClick = (UnityEngine.Events.UnityAction)result.values[4];
                    }
                    // LabStep3 is the only type that also shows a close button.
                    BlSingleton<TutorialPopupManager>.Instance.CreateOneButtonPopup(popupType, (string)result.values[1], (string)result.values[2], (string)result.values[3], onButtonClick, true);
                }
                break;

        }
    }
}
