/*
 * On Awake, scales a RectTransform to the screen using the canvas scale factor from
 * BlCanvasManager. It fits height scaled by sizeDelta.y/960 and keeps the aspect ratio.
 */
using UnityEngine;

public class UIResizeResolution : MonoBehaviour {
	public RectTransform rectTransform;

	private void Awake() {
		this.ResizeByResolution(Screen.width, Screen.height, BlSingleton<BlCanvasManager>.Instance.GetCanvas().scaleFactor);
	}

	private void ResizeByResolution(float screenX, float screenY, float scalfactor) {
		float scaleFactor = scalfactor;
		// For example, a 640×960 rect with scale factor 1 on a 1080×1920 screen gives a ratio of 1
		// and a height of 1920. The width is 1280, which is over 1080, so the width becomes 1026
		// and the height 1539, giving a scale of about 1.603.
		float ScaleRatio = rectTransform.sizeDelta.y / 960f;
		float rectX = rectTransform.sizeDelta.x * scaleFactor;
		float rectY = rectTransform.sizeDelta.y * scaleFactor;
		Vector2 newScale = new Vector2();
		newScale.y = screenY * 1.0f * ScaleRatio;
		newScale.x = newScale.y * rectX / rectY;

		if (newScale.x > screenX) {
			newScale.x = screenX * 0.95f * ScaleRatio;
			newScale.y = newScale.x * rectY / rectX;
		}
		else if (newScale.y > screenY) {
			newScale.y = screenY * 0.95f * ScaleRatio;
			newScale.x = newScale.y * rectX / rectY;
		}

		newScale.x = newScale.x / rectX;
		newScale.y = newScale.y / rectY;
		rectTransform.localScale = newScale;;
	}
}
