using System;
using UnityEngine;

// 각도는 모두 도(degree) 단위이고, 0도는 +x 방향, 반시계 방향이 + 입니다.
public class BlMath {
    #region Trigonometry
    public static float SinWithDegree(float degree) {
        return (float)Math.Sin(degree * Mathf.Deg2Rad);
    }

    // progress(0 ~ 1)를 sin 곡선으로 바꾼 값. degree 가 90 이면 처음엔 빠르고 끝에서 느려지며 1 에서 끝납니다.
    public static float ProgressWithSin(float degree, float progress) {
        return SinWithDegree(degree * progress);
    }
    #endregion

    #region Direction
    // from 에서 to 로 향하는 방향의 각도
    public static int AngleDegreeWithPosition(Vector2 from, Vector2 to) {
        Vector2 delta = to - from;

        return (int)Math.Round(Math.Atan2(delta.y, delta.x) * (180.0 / Math.PI));
    }

    public static Vector2 DirectionVector(float degree) {
        double radian = degree * Mathf.Deg2Rad;

        return new Vector2((float)Math.Cos(radian), (float)Math.Sin(radian));
    }

    // 회전된 오브젝트의 위쪽(+y)이 화면에서 가리키는 방향 (길이 1, z = 0)
    public static Vector3 DirectionVector2D(Quaternion rotation) {
        Vector2 direction = DirectionVector(rotation.eulerAngles.z + 90f);

        return new Vector3(direction.x, direction.y, 0f);
    }

    public static Vector2 RotatedDirectionVector(Vector2 direction, float degree) {
        double radian = degree * Mathf.Deg2Rad;
        float cos = (float)Math.Cos(radian);
        float sin = (float)Math.Sin(radian);

        return new Vector2(direction.x * cos - direction.y * sin, direction.x * sin + direction.y * cos);
    }
    #endregion

    // 10^digit 단위로 반올림합니다. RoundNumber(125, 1) 은 130.
    public static int RoundNumber(int value, int digit) {
        double unit = Math.Pow(10, digit);

        return (int)(Math.Round(value / unit, MidpointRounding.AwayFromZero) * unit);
    }
}
