using UnityEngine;

public static class BlColorExtension {
    // 같은 색에 투명도만 opacity 로 바꾼 복사본
    public static Color Clone(this Color thisColor, float opacity) {
        return BlColorHelper.Create(thisColor, opacity);
    }
}
