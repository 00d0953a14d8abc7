/*
 * Records which player actions a step waits for and sets a flag once a matching one is seen.
 * Nothing here clears the flag, so one match satisfies the step for the rest of this object's
 * life. Valid is called with the action the player just took and its arguments, and compares them
 * with the first registered entry of that type. OnUpdate sets the same flag by polling the
 * tutorial popup for a ClosePopup action. A step with no registered actions counts as already
 * satisfied.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialSubStepUserAction
{
    public enum Type
    {
        GNB_Select,             // 특정 GNB 선택
        SubMenu_Upgrade,        // 메뉴별 특정 업그레이드 확인
        ActivateHeroSkill,      // 특정 히어로 스킬 활성화
        ClosePopup,             // Popup 준비 완성 이후 Popup을 닫을 때
        SelectShopTableItem,    // 상점에서 일반/특수구매/크리스탈/티켓 등 특정 구매 항목 선택 시
        SelectLabUpgradeItem,   // 연구소에서 특정 업그레이드 항목 선택 시
        Battle_Select_RetryButton,  // 전투 화면내 재도전 버튼 선택 시
        Etc,
    }

    private class UserAction
    {
        public Type type;
        public object[] values;
    }

    private bool enteredValidUserAction;
    private List<UserAction> userActionList = new List<UserAction>();

    public void AddUserAction(Type type, params object[] values)
    {
        UserAction userAction = new UserAction();
        userAction.type = type;
        userAction.values = values;
        userActionList.Add(userAction);
    }

    public bool EnteredValiedUserAction()
    {
        // An empty list means the step waits for no input.
        if (userActionList.Count == 0)
        {
            return true;
        }
        return enteredValidUserAction;
    }

    public bool Valid(TutorialSubStepUserAction.Type type, params object[] values)
    {
        // An unregistered type gets no case match, so result stays false.
        UserAction userAction = Get(type);
        bool result = false;
        if (userAction != null)
        {
            switch (type)
            {
                case TutorialSubStepUserAction.Type.GNB_Select:
                    {
                        // Both sides are unboxed as int, so the caller's argument must be a boxed
                        // int or an int-based enum.
                        if ((int)userAction.values[0] == (int)values[0])
                        {
                            result = true;
                        }
                    }
                    break;
                case TutorialSubStepUserAction.Type.SubMenu_Upgrade:
                    {
                        // Matches on registration alone, whatever arguments are passed;
                        // Battle_Select_RetryButton behaves the same way.
                        result = true;
                    }
                    break;
                case TutorialSubStepUserAction.Type.ActivateHeroSkill:
                    {
                        if ((HeroScriptData.Identifier)userAction.values[0] == (HeroScriptData.Identifier)values[0])
                        {
                            result = true;
                        }
                    }
                    break;
                // ClosePopup is detected in OnUpdate instead, so here it and Etc return false.
                case TutorialSubStepUserAction.Type.ClosePopup:
                    break;
                case TutorialSubStepUserAction.Type.SelectShopTableItem:
                    {
                        if ((ItemShopType)values[0] == (ItemShopType)userAction.values[0])
                        {
                            result = true;
                        }
                    }
                    break;
                case TutorialSubStepUserAction.Type.SelectLabUpgradeItem:
                    {
                        if ((GNBDataTableLab.Type)values[0] == (GNBDataTableLab.Type)userAction.values[0])
                        {
                            result = true;
                        }
                    }
                    break;
                case TutorialSubStepUserAction.Type.Battle_Select_RetryButton:
                    result = true;
                    break;
            }
        }
        // A false result never clears a flag that was already set.
        if (result == true)
        {
            enteredValidUserAction = true;
        }
        return result;
    }

    /// <summary>
    /// Returns the first entry of the type, so later entries of the same type are never compared.
    /// </summary>
    private UserAction Get(Type type)
    {
        int userActionCount = userActionList.Count;
        for (int i = 0; i < userActionCount; i++)
        {
            if (userActionList[i].type == type)
            {
                return userActionList[i];
            }
        }
        return null;
    }

    public void OnUpdate()
    {
        int userActionCount = userActionList.Count;
        for (int i = 0; i < userActionCount; i++)
        {
            switch (userActionList[i].type)
            {
                case Type.ClosePopup:
                    {
                        // With no current popup, the action counts as done at once. This covers a
                        // popup already closed through ClosePopup, which clears the field.
                        if (TutorialPopupManager.currentPopup == null)
                        {
                            enteredValidUserAction = true;
                        }
                        else
                        {
                            // Otherwise the step waits until the popup reports it is closing.
                            if (TutorialPopupManager.currentPopup != null && TutorialPopupManager.currentPopup.IsClosing)
                            {
                                enteredValidUserAction = true;
                            }
                        }
                    }
                    break;
            }
        }
    }
}
