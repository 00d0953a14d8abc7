using UnityEngine;

/// <summary>
/// Cell 을 세로로 쌓는 스크롤 창. 보일 때마다 활성인 자식 Cell(UIScrollLayerCell)을 새로 고친 뒤 위에서부터
/// Cell 높이 + 간격만큼 차례로 놓고, 내용 높이를 그 합으로 맞추고 맨 위로 되돌린다.
/// </summary>
public class UIScrollLayer : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_content = null;     // Cell 들의 부모. 비어 있으면 자신
    [SerializeField]
    private float m_spacing = 0f;

    private void OnEnable()
    {
        RectTransform content = m_content != null ? m_content : GetComponent<RectTransform>();
        UIScrollLayerCell[] cells = content.GetComponentsInChildren<UIScrollLayerCell>();

        float top = 0f;
        for (int i = 0; i < cells.Length; ++i)
        {
            // 부모의 OnEnable 이 자식의 Awake 보다 먼저 불리므로 RectTransform 은 여기서 찾는다.
            cells[i].Refresh();
            RectTransform cellTransform = cells[i].GetComponent<RectTransform>();
            float height = cellTransform.sizeDelta.y;
            cellTransform.anchoredPosition = new Vector2(cellTransform.anchoredPosition.x, -top - (1f - cellTransform.pivot.y) * height);
            top += height + m_spacing;
        }
        if (cells.Length > 0)
            top -= m_spacing;

        content.sizeDelta = new Vector2(content.sizeDelta.x, top);
        content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0f);
    }
}
