using UnityEngine;
using DG.Tweening;

public class FleeButtonHandler : MonoBehaviour
{
    /// <summary>
    /// Flees from the boss wave through the wave info bar (ZombieHealthBarController).
    /// </summary>
    public void Clicked()
    {
        TZSceneHelper.Scene().GetZombieHealthBarController().OnBossFleeButtonClicked();
    }
}
