/*
 * Stores a rectangle as a serialized corner plus a public size, and computes each edge from them,
 * so changing size moves Right and Top; Include tests points against those edges.
 */
using UnityEngine;

// 왼쪽 아래 꼭짓점(m_position)과 크기(size)로 나타낸 사각형. y 는 위로 커집니다.
[System.Serializable]
public class BlRect2D {
    #region Members
    [SerializeField]
    private Vector2 m_position;
    public Vector2 size;
    #endregion

    #region Create
    public static BlRect2D Create(float x, float y, float width, float height) {
        BlRect2D rect = new BlRect2D();
        rect.m_position = new Vector2(x, y);
        rect.size = new Vector2(width, height);

        return rect;
    }

    /// <summary>
    /// Keeps only the x and y of the Bounds, so a box with min (1,2) and size (4,3) gives Left 1
    /// and Right 5.
    /// </summary>
    public static BlRect2D Create(Bounds bounds) {
        return Create(bounds.min.x, bounds.min.y, bounds.size.x, bounds.size.y);
    }
    #endregion

    #region Edges
    public float Left() {
        return m_position.x;
    }

    public float Right() {
        return m_position.x + size.x;
    }

    public float Bottom() {
        return m_position.y;
    }

    public float Top() {
        return m_position.y + size.y;
    }
    #endregion

    // 경계 위의 점도 포함합니다. z 는 보지 않습니다.
    public bool Include(Vector3 position) {
        return position.x >= Left() && position.x <= Right() && position.y >= Bottom() && position.y <= Top();
    }
}
