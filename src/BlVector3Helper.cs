/*
 * Builds a Vector3 from its three components as a static helper.
 */
using UnityEngine;

public class BlVector3Helper {
    public static Vector3 Create(float x, float y, float z) {
        return new Vector3(x, y, z);
    }
}
