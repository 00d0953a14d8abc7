/*
 * Returns the smallest axis-aligned Rect around a RectTransform's four world corners, so a rotated
 * element gives its bounding box.
 */
using UnityEngine;

public static class BlRectTransformExtension {
    // 화면 좌표(픽셀)로 본 사각형. Screen Space Overlay 캔버스에서는 월드 꼭짓점이 곧 화면 좌표입니다.
    public static Rect RectScreenCoordinate(this RectTransform thisRectTransform) {
        Vector3[] corners = new Vector3[4];
        thisRectTransform.GetWorldCorners(corners);

        // Starting from corner 0 and scanning the other three works for any corner order.
        float minX = corners[0].x, maxX = corners[0].x, minY = corners[0].y, maxY = corners[0].y;
        for (int index = 1; index < corners.Length; ++index) {
            minX = System.Math.Min(minX, corners[index].x);
            maxX = System.Math.Max(maxX, corners[index].x);
            minY = System.Math.Min(minY, corners[index].y);
            maxY = System.Math.Max(maxY, corners[index].y);
        }

        return new Rect(minX, minY, maxX - minX, maxY - minY);
    }
}
