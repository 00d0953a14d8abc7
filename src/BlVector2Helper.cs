/*
 * Builds Vector2 values from two components, or from one value used for both axes.
 */
using UnityEngine;

public class BlVector2Helper {
    public static Vector2 Create(float x, float y) {
        return new Vector2(x, y);
    }

    public static Vector2 Create(float value) {
        return new Vector2(value, value);
    }
}
