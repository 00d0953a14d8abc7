/*
 * Copies the main camera's rotation in LateUpdate, after all Update calls, and does nothing when
 * there is no main camera.
 */
using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// 让物体（BSplineHolder 的起点、终点标记）始终面向主摄像机。
    /// </summary>
    [DisallowMultipleComponent]
    public class SimpleBillboard : MonoBehaviour
    {
        void LateUpdate()
        {
            Camera cam = Camera.main;
            if (cam == null)
                return;

            transform.rotation = cam.transform.rotation;
        }
    }
}
