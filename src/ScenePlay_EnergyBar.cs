/*
 * Self-destroying timer: Update adds the manager's deltaTime to runningTime, clamps it at
 * animationTime and flags the object, which destroys itself at the start of the next Update.
 */
using UnityEngine;

public class ScenePlay_EnergyBar : MonoBehaviour
{
    public BlRect2D barRect;
    public float    rate;

    public Color    color_min;
    public Color    color_max;

    public float    animationTime;
    private float   runningTime;

    private bool            shouldBeTerminated;

    void Update()
    {
        if(shouldBeTerminated)
        {
            Destroy(gameObject);
            return;
        }

        runningTime += BlMonoBehaviourObjectManager.deltaTime;

        if(runningTime >= animationTime)
        {
            runningTime = animationTime;
            shouldBeTerminated = true;
        }
    }

    void OnGUI ()
    {
    }
}
