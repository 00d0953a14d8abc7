using UnityEngine;
using DG.Tweening;

public class FleeButtonHandler : MonoBehaviour
{
    /// <summary>
    /// Left empty, so clicking this button has no effect.
    /// </summary>
    public void Clicked()
    {
    }
}
