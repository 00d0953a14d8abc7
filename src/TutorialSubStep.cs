/*
 * Bundles the result, condition, pre-effect and user-action parts of one tutorial step, and hands
 * the step's identifier to the result so rewards can be keyed by tutorial.
 */
using UnityEngine;

public class TutorialSubStep
{
    public TutorialSubStepResult result;
    public TutorialSubStepCondition condition = new TutorialSubStepCondition();
    public TutorialSubStepPreEffect preEffect = new TutorialSubStepPreEffect();
    public TutorialSubStepUserAction userAction = new TutorialSubStepUserAction();

    public TutorialSubStep(TutorialIdentifier tutorialIdentifier)
    {
        // Stored as an int, the same form the result uses when checking received rewards.
        this.tutorialIdentifier = (int)tutorialIdentifier;
        result = new TutorialSubStepResult(tutorialIdentifier);
    }

    public int tutorialIdentifier { get; private set; }
}
