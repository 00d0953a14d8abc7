using System.Collections.Generic;
using UnityEngine;

public static class BlGameObjectExtension {
    // 자신과 모든 자식(비활성 포함)에 붙은 T 컴포넌트
    public static List<T> GetAllComponentsInHierarchy<T>(this GameObject thisGameObject) {
        return new List<T>(thisGameObject.GetComponentsInChildren<T>(true));
    }
}
