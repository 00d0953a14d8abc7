using UnityEngine;

public static class BlTransformExtension {
    // parent 의 자식으로 붙입니다. 로컬 위치·회전·크기는 그대로 두므로 parent 기준으로 놓입니다.
    public static void AttachTo(this Transform thisTransform, Component parent) {
        thisTransform.SetParent(parent.transform, false);
    }

    // 로컬 위치 0, 회전 없음, 크기 1
    public static void Initialize(this Transform thisTransform) {
        thisTransform.localPosition = Vector3.zero;
        thisTransform.localRotation = Quaternion.identity;
        thisTransform.localScale = Vector3.one;
    }
}
