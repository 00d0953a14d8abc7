/*
 * Sets the canvas scaler's match mode once at startup: screens taller than 1.5 times their width
 * match width, others match height.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs a CanvasScaler on the same object. For example, 1920/1080 ≈ 1.78 is above 1.5, so it gives
/// 0 (match width), while 1024/768 ≈ 1.33 gives 1 (match height).
/// </summary>
public class AdjustCanvasSetting : MonoBehaviour
{
	void Awake ()
	{
		CanvasScaler canvasScaler = GetComponent<CanvasScaler> ();
		float ratio = (float)Screen.height / (float)Screen.width;
		const float base_line = 1.5f;
		if (ratio > base_line) {
			canvasScaler.matchWidthOrHeight = 0f;
		} else {
			canvasScaler.matchWidthOrHeight = 1f;
		}
	}
}
