/*
 * Tests whether a point lies inside a RectTransform's scaled rect.
 */
using UnityEngine;

public class UIResolution : MonoBehaviour {

	/// <summary>
	/// Treats rectTransform.position as the rect's center. Doubling each axis distance and
	/// comparing it to the full scaled width and height is the same as a half-size check. Points
	/// exactly on the edge count as inside.
	/// </summary>
	public static bool CheckPositionInRect(RectTransform rectTransform, float rectScaleFactor, Vector3 position) {
		float rectX = rectTransform.rect.width * rectScaleFactor;
		float rectY = rectTransform.rect.height * rectScaleFactor;

		float radiusX = Mathf.Abs(rectTransform.position.x - position.x) * 2;
		float radiusY = Mathf.Abs(rectTransform.position.y - position.y) * 2;
		bool bChecked = true;
		if (radiusX > rectX || radiusY > rectY) {
			bChecked = false;
		}
		return bChecked;
	}
}
