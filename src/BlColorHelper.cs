using UnityEngine;

// 각 성분은 0 ~ 1 로 잘라 둡니다.
public class BlColorHelper {
    public static Color Create() {
        return Color.white;
    }

    public static Color Create(float r, float g, float b) {
        return Create(r, g, b, 1f);
    }

    public static Color Create(float r, float g, float b, float a) {
        return new Color(Mathf.Clamp01(r), Mathf.Clamp01(g), Mathf.Clamp01(b), Mathf.Clamp01(a));
    }

    // color 의 투명도만 opacity 로 바꾼 색
    public static Color Create(Color color, float opacity) {
        return Create(color.r, color.g, color.b, opacity);
    }
}
