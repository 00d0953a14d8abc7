/*
 * Creates tutorial popups through UIPopupManager, with title, body and button text looked up in
 * the string data table by index. The latest popup is kept in a static field, so ClosePopup and
 * the user-action polling can reach it without holding this instance. Only the most recent popup
 * is tracked, because each create call replaces the reference.
 */
using System;

public class TutorialPopupManager : BlSingleton<TutorialPopupManager>
{
    public enum Type
    {
        SurvivorsLevelUpStep1 = 0,
        SurvivorsLevelUpStep2,
        SurvivorsSkillStep1,
        SurvivorsSkillStep2,
        GoldMineStep1,
        GoldMineStep2,
        ItemShopStep1,
        ItemShopStep2,
        LabStep1,
        LabStep2,
        LabStep3,
        BossStep1,
        BossSuccessStep1,
        BossRetryStep1,
        BossRetryStep2,
        BossRetryFailStep1,
        BossRetrySuccessStep1,
        ImplantStep1,
        ImplantStep2,
        ImplantStep3,
    }

    /// <summary>
    /// Static and shared. TutorialSubStepUserAction polls it to detect that a popup was closed.
    /// </summary>
    public static UIPopup currentPopup = null;

    public void CreateNotiPopup(Type type, string titleStringTableIndex, string contextStringTableIndex)
    {
        currentPopup = UIPopupManager.CreateNotiPopup(BlSingleton<StringDataTable>.Instance.Get(titleStringTableIndex), BlSingleton<StringDataTable>.Instance.Get(contextStringTableIndex));
    }

    public void CreateOneButtonPopup(Type type, string titleStringTableIndex, string contextStringTableIndex, string buttonStringTableIndex, UnityEngine.Events.UnityAction onButtonClick = null, bool needCloseBtn = false)
    {
        // Only the LabStep3 popup passes true for needCloseBtn; other callers here leave it false.
        currentPopup = UIPopupManager.CreateOneButtonPopup(
            BlSingleton<StringDataTable>.Instance.Get(titleStringTableIndex), 
            BlSingleton<StringDataTable>.Instance.Get(contextStringTableIndex), 
            BlSingleton<StringDataTable>.Instance.Get(buttonStringTableIndex), 
            onButtonClick, 
            needCloseBtn);
    }

    public void ClosePopup()
    {
        // Close, reset, then clear the reference, so a second call does nothing.
        if (currentPopup != null)
        {
            currentPopup.Close();
            currentPopup.Reset();
            currentPopup = null;
        }
    }
}
