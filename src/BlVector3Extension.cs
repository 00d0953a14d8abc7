/*
 * Extension methods that drop z to make a Vector2, shift a Vector3 by offsets on chosen axes, and
 * rotate a point about a pivot through Euler angles by way of a quaternion.
 */
using UnityEngine;

public static class BlVector3Extension {
    public static Vector2 ToVector2(this Vector3 thisVector) {
        return new Vector2(thisVector.x, thisVector.y);
    }

    #region Move
    public static Vector3 MoveX(this Vector3 thisVector, float x) {
        return new Vector3(thisVector.x + x, thisVector.y, thisVector.z);
    }

    public static Vector3 MoveY(this Vector3 thisVector, float y) {
        return new Vector3(thisVector.x, thisVector.y + y, thisVector.z);
    }

    public static Vector3 Move(this Vector3 thisVector, float x, float y, float z) {
        return new Vector3(thisVector.x + x, thisVector.y + y, thisVector.z + z);
    }
    #endregion

    // pivot 을 중심으로 eulerAngles(도) 만큼 회전한 위치
    public static Vector3 RotateAroundPivot(this Vector3 thisVector, Vector3 pivot, Vector3 eulerAngles) {
        Quaternion rotation = Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);

        // Rotation happens about the origin, so the point is made relative to the pivot, rotated,
        // then shifted back; e.g. point (2,0,0), pivot (1,0,0), z 90 gives (1,1,0).
        return Rotate(rotation, thisVector - pivot) + pivot;
    }

    // q * v * q⁻¹
    private static Vector3 Rotate(Quaternion q, Vector3 v) {
        Vector3 axis = new Vector3(q.x, q.y, q.z);
        Vector3 t = Vector3.Cross(axis, v) * 2f;

        // With t = 2(u × v), the sum v + w·t + u × t equals q v q⁻¹ for a unit quaternion, which
        // Quaternion.Euler produces.
        return v + t * q.w + Vector3.Cross(axis, t);
    }
}
