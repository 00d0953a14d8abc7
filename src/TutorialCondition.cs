/*
 * Decides whether a tutorial item's start condition holds. Fulfilled checks the chosen Type
 * against one of three things: the tutorial manager's finished state, a play timer, or a flag set
 * from outside. For CheckPlayTime to pass, OnUpdate must be called every frame, because the timer
 * only grows there.
 */
using UnityEngine;

public class TutorialCondition
{
    public enum Type
    {
        None,

        FinishOtherItem,
        FinishPreviousItem,
        CheckPlayTime,

        SetManual,
    }

    public TutorialItem owner;
    public Type type;
    public object[] conditionAdditionalValueArray;

    float currentPlayTime;

    public bool fulfilledForManualSet;

    public TutorialCondition(TutorialItem owner, Type type, params object[] conditionAdditionalValueArray)
    {
        this.owner = owner;
        this.type = type;
        this.conditionAdditionalValueArray = conditionAdditionalValueArray;

        this.currentPlayTime = 0.0f;
    }

    public void OnUpdate()
    {
        currentPlayTime += BlMonoBehaviourObjectManager.deltaTime;
    }

    public bool Fulfilled ()
    {
        if (this.type == Type.None)
        {
            return true;
        }
        else if (this.type == Type.FinishOtherItem)
        {
            return BlSingleton<TutorialManager>.Instance.Finished ((TutorialIdentifier)conditionAdditionalValueArray [0]);
        }
        else if (this.type == Type.FinishPreviousItem)
        {
            // This relies on identifiers being consecutive. An owner whose identifier value is 7
            // waits for value 6 to be finished.
            return BlSingleton<TutorialManager>.Instance.Finished ((TutorialIdentifier)((int)this.owner.tutorialIdentifier - 1));
        }
        else if (this.type == Type.CheckPlayTime)
        {
            // The threshold must be stored as a boxed float, because unboxing an int or a double
            // to float throws.
            if (this.currentPlayTime >= (float)conditionAdditionalValueArray [0])
            {
                return true;
            }
        }
        else if (this.type == Type.SetManual)
        {
            return this.fulfilledForManualSet;
        }

        return false;
    }
}
