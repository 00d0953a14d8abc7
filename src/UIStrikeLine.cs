/*
 * Sizes a strike-through line image and sets its pivot from an alignment, so changing the length
 * grows the line from its left edge, right edge or center.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStrikeLine : MonoBehaviour
{
    public enum LineAlignment
    {
        LeftAlignment,
        RightAlignment,
        MiddleAlignment,
    }

    public Image lineImage { get; private set; }
    RectTransform m_rectTransform;
    [SerializeField]
    LineAlignment m_lineAlignment;
    public LineAlignment lineAlignment { get { return m_lineAlignment; } }

    /// <summary>
    /// Reads and writes sizeDelta, which equals the actual size only when the anchors sit together.
    /// </summary>
    public float thickness {
        get { return m_rectTransform.sizeDelta.y; }
        set {
            var sizeDelta = m_rectTransform.sizeDelta;
            sizeDelta.y = value;
            m_rectTransform.sizeDelta = sizeDelta;
        }
    }

    public float length {
        get { return m_rectTransform.sizeDelta.x; }
        set {
            var sizeDelta = m_rectTransform.sizeDelta;
            sizeDelta.x = value;
            m_rectTransform.sizeDelta = sizeDelta;
        }
    }

    /// <summary>
    /// The properties and SetAlignment use m_rectTransform, so they need Awake to have run.
    /// </summary>
    void Awake() {
        m_rectTransform = GetComponent<RectTransform>();
        lineImage = GetComponent<Image>();
        SetAlignment(m_lineAlignment);
    }

    /// <summary>
    /// With LeftAlignment, pivot x becomes 0, so a larger length extends rightward only.
    /// </summary>
    public void SetAlignment(LineAlignment alignment) {
        m_lineAlignment = alignment;
        switch (alignment) {
            case LineAlignment.LeftAlignment: m_rectTransform.pivot = new Vector2(0, 0.5f); break;
            case LineAlignment.RightAlignment: m_rectTransform.pivot = new Vector2(1, 0.5f); break;
            case LineAlignment.MiddleAlignment: m_rectTransform.pivot = new Vector2(0.5f, 0.5f); break;
        }
    }
}
