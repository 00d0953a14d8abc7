/*
 * On Awake, sizes the assigned RectTransform to the screen's pixel width and height.
 */
using UnityEngine;

public class UIResizeByScreen : MonoBehaviour {
	public RectTransform rectTransform;

	private void Awake() {
		Vector2 rectSize = new Vector2((float)Screen.width, (float)Screen.height);
		rectTransform.sizeDelta = rectSize;
	}
}
