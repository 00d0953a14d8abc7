/*
 * Keeps the flat registry of tutorial items and answers questions about it by identifier. Each
 * lookup is a linear scan that stops at the first match, so an earlier entry hides any later entry
 * with the same identifier. State changes go through the item's State_Set, so finishing an item
 * from here also reaches the save data. Reset empties the registry and asks the battle and etc
 * guide extensions to prepare their own reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : BlSingleton<TutorialManager>
{
    public SceneLoadingManagerResourcesForTutorial resources;

    [HideInInspector]
    public bool active;

    public void Initialize(SceneLoadingManagerResourcesForTutorial resources)
    {
        // Only stores the resources; the registry is not touched.
        this.resources = resources;
    }

    [HideInInspector]
    public List<TutorialItem> totalTutorialItemList = new List<TutorialItem>();

    void Awake()
    {
        active = true;
    }

    /// <summary>
    /// An identifier that is not registered returns false, the same as an item that is registered
    /// but not finished.
    /// </summary>
    public bool Finished(TutorialIdentifier tutorialIdentifier)
    {
        int tutorialItemCount = totalTutorialItemList.Count;
        for (int i = 0; i < tutorialItemCount; i++)
        {
            TutorialItem tutorialItem = totalTutorialItemList[i];
            if (tutorialItem.tutorialIdentifier == tutorialIdentifier)
            {
                if (tutorialItem.state == TutorialItem.State.Finished)
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// 현재 진행중인 튜토리얼이 있는지 체크.
    /// </summary>
    public bool Activated()
    {
        // Only items in the registry list are scanned, not the sub-item lists inside them.
        int totalTutorialCount = totalTutorialItemList.Count;
        for (int i = 0; i < totalTutorialCount; i++)
        {
            TutorialItem tutorialItem = totalTutorialItemList[i];
            if (tutorialItem.state == TutorialItem.State.Processing)
            {
                return true;
            }
        }
        return false;
    }

    public List<TutorialItem> ActiveTutorialItem()
    {
        // A new list is built on every call, and it is empty when nothing is processing.
        List<TutorialItem> list = new List<TutorialItem>();
        int totalTutorialCount = totalTutorialItemList.Count;
        for (int i = 0; i < totalTutorialCount; i++)
        {
            TutorialItem tutorialItem = totalTutorialItemList[i];
            if (tutorialItem.state == TutorialItem.State.Processing)
            {
                list.Add(tutorialItem);
            }
        }
        return list;
    }

    public TutorialItem GetTutorialItem(TutorialIdentifier tutorialIdentifier)
    {
        int tutorialItemCount = totalTutorialItemList.Count;
        for (int i = 0; i < tutorialItemCount; i++)
        {
            TutorialItem tutorialItem = totalTutorialItemList[i];
            if (tutorialItem.tutorialIdentifier == tutorialIdentifier)
            {
                return tutorialItem;
            }
        }
        return null;
    }

    /// <summary>
    /// An unregistered identifier reads as Finished, whereas Finished() returns false for the same
    /// case.
    /// </summary>
    public TutorialItem.State GetState(TutorialIdentifier tutorialIdentifier)
    {
        TutorialItem tutorialItem = GetTutorialItem(tutorialIdentifier);
        if (tutorialItem == null)
        {
            return TutorialItem.State.Finished;
        }
        return tutorialItem.state;
    }

    public void SetState(TutorialIdentifier tutorialIdentifier, TutorialItem.State newState)
    {
        TutorialItem tutorialItem = GetTutorialItem(tutorialIdentifier);
        // An unregistered identifier is silently ignored, so nothing is saved for it.
        if (tutorialItem != null)
        {
            tutorialItem.State_Set(newState);
        }
    }

    public void Reset()
    {
        active = true;
        // After clearing, GetState reports Finished for every identifier until items are
        // registered again.
        totalTutorialItemList.Clear();
        BlSingleton<TutorialExtensionGuideBattle>.Instance.PrepareReset();
        BlSingleton<TutorialExtensionGuideEtc>.Instance.PrepareReset();
    }
}
