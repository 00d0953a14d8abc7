using System;
using UnityEngine;

public static class BlVector2Extension {
    #region Coordinate
    // 화면 좌표(픽셀) → 월드 좌표
    public static Vector2 ToWorldCoordinatePosition(this Vector2 thisVector) {
        return BlScreenCoordinate2D.ScreenToWorldCoordinatePosition(thisVector);
    }

    // 월드 좌표 → 화면 좌표(픽셀)
    public static Vector2 ToScreenCoordinatePosition(this Vector2 thisVector) {
        Camera camera = BlScreenCoordinate2D.MainCamera();
        if (camera == null) {
            return thisVector;
        }

        return camera.WorldToScreenPoint(thisVector);
    }

    public static Vector3 ToVector3(this Vector2 thisVector) {
        return new Vector3(thisVector.x, thisVector.y, 0f);
    }
    #endregion

    #region Move
    public static Vector2 MoveX(this Vector2 thisVector, float x) {
        return new Vector2(thisVector.x + x, thisVector.y);
    }

    public static Vector2 MoveY(this Vector2 thisVector, float y) {
        return new Vector2(thisVector.x, thisVector.y + y);
    }
    #endregion

    #region Direction
    // 이 위치에서 target 으로 향하는 길이 1 의 방향
    public static Vector2 DirectionVector(this Vector2 thisVector, Vector2 target) {
        return (target - thisVector).normalized;
    }

    // 이 위치에서 target 을 바라보는 z 회전각(도). 0도는 위쪽(+y), 반시계 방향이 + 이므로
    // 위를 향한 스프라이트를 이 각도만큼 z 로 돌리면 target 을 가리킵니다.
    public static float Angle(this Vector2 thisVector, Vector2 target) {
        Vector2 delta = target - thisVector;

        return (float)(Math.Atan2(delta.y, delta.x) * (180.0 / Math.PI)) - 90f;
    }
    #endregion
}
