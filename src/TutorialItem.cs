/*
 * Models one tutorial as a state machine: OnUpdate moves it from Waiting to Processing once every
 * begin condition holds, and from Processing to Finished once every finish condition holds and
 * every sub item's own conditions hold, checked recursively. Sub items form an ordered list walked
 * by an index that starts at -1, so no sub item is current until PrepareNextSubItem is first
 * called. State_Set is the only path here that also records completion in the save data.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialItem
{
    public TutorialItem(TutorialIdentifier tutorialIdentifier, params object[] additionalData)
    {
        this.tutorialIdentifier = tutorialIdentifier;
        this.additionalData = additionalData;
        state = State.Waiting;
        // -1 means no sub item is current, so CurrentProcessingSubItem returns null and
        // CurrentProcessingSubItemIdentifier returns None.
        currentProcessingSubItemIndex = -1;
    }

    public enum State
    {
        Waiting,
        Processing,
        Finished,
        /// <summary>
        /// An alias with the same value as Waiting, so a Waiting item also compares equal to
        /// Prepared.
        /// </summary>
        Prepared = Waiting
    }

    public State state { get; private set; }
    public TutorialIdentifier tutorialIdentifier;
    public object[] additionalData;

    public int currentProcessingSubItemIndex { get; private set; }
    public List<TutorialItem> subTutorialItemList = new List<TutorialItem>();

    public List<TutorialCondition> conditionListForBegin = new List<TutorialCondition>();
    public List<TutorialCondition> conditionListForFinish = new List<TutorialCondition>();

    public void AddSubTutorialItem(TutorialItem childItem)
    {
        subTutorialItemList.Add(childItem);
    }

    public void OnUpdate()
    {
        switch (state)
        {
            case State.Waiting:
                // With no begin conditions, Ready is true and the item starts processing on its
                // first update.
                if (Ready())
                {
                    state = State.Processing;
                }
                break;
            // Finished has no case, so a finished item stays finished however often OnUpdate runs.
            case State.Processing:
                if (Finished())
                {
                    state = State.Finished;
                }
                break;
        }
    }

    public TutorialIdentifier CurrentProcessingSubItemIdentifier()
    {
        TutorialItem subItem = CurrentProcessingSubItem();
        if (subItem == null)
        {
            return TutorialIdentifier.None;
        }
        return subItem.tutorialIdentifier;
    }

    public void PrepareNextSubItem()
    {
        TutorialItem subItem = CurrentProcessingSubItem();
        // The sub item is marked finished directly, not through State_Set, so this does not write
        // its completion to save data.
        if (subItem != null && currentProcessingSubItemIndex >= 0)
        {
            subItem.state = State.Finished;
        }
        // With two sub items, the first call moves the index from -1 to 0, the second finishes
        // item 0 and moves to 1, and the third finishes item 1, reaches 2 and finishes this item.
        currentProcessingSubItemIndex++;
        if (currentProcessingSubItemIndex >= subTutorialItemList.Count)
        {
            state = State.Finished;
        }
    }

    public TutorialItem CurrentProcessingSubItem()
    {
        if (currentProcessingSubItemIndex < 0 || currentProcessingSubItemIndex >= subTutorialItemList.Count)
            return null;
        return subTutorialItemList[currentProcessingSubItemIndex];
    }

    private bool Ready()
    {
        int conditionCount = conditionListForBegin.Count;
        for (int i = 0; i < conditionCount; i++)
        {
            if (conditionListForBegin[i].Fulfilled() == false)
            {
                return false;
            }
        }
        return true;
    }

    private bool Finished()
    {
        int conditionCount = conditionListForFinish.Count;
        for (int i = 0; i < conditionCount; i++)
        {
            if (conditionListForFinish[i].Fulfilled() == false)
            {
                return false;
            }
        }
        int subItemCount = subTutorialItemList.Count;
        for (int i = 0; i < subItemCount; i++)
        {
            // Sub items are judged by their own conditions and children, not by their state field.
            if (subTutorialItemList[i].Finished() == false)
            {
                return false;
            }
        }
        return true;
    }

    public void State_Set(State newState)
    {
        state = newState;
        if (newState == State.Finished)
        {
            // Only a move to Finished is persisted. Setting Waiting or Processing changes the
            // in-memory state alone.
            BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(tutorialIdentifier, true);
        }
    }
}
