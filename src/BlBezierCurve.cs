using UnityEngine;

// 점 네 개로 정하는 3차 베지어 곡선
public class BlBezierCurve {
    #region Members
    private Vector3 m_begin;
    private Vector3 m_control1;
    private Vector3 m_control2;
    private Vector3 m_end;
    #endregion

    public BlBezierCurve(Vector3 begin, Vector3 control1, Vector3 control2, Vector3 end) {
        m_begin = begin;
        m_control1 = control1;
        m_control2 = control2;
        m_end = end;
    }

    public BlBezierCurve(Vector2 begin, Vector2 control1, Vector2 control2, Vector2 end)
        : this((Vector3)begin, (Vector3)control1, (Vector3)control2, (Vector3)end) {
    }

    // totalTime 동안 곡선을 지날 때 time 시점의 위치. time 은 0 ~ totalTime 으로 자릅니다.
    public Vector3 Position(float totalTime, float time) {
        float t = totalTime > 0f ? Mathf.Clamp01(time / totalTime) : 1f;
        float u = 1f - t;

        return m_begin * (u * u * u)
            + m_control1 * (3f * u * u * t)
            + m_control2 * (3f * u * t * t)
            + m_end * (t * t * t);
    }
}
