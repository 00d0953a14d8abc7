using UnityEngine;

/// <summary>
/// UIScrollLayer 안의 Cell. 높이는 자신의 RectTransform 높이다.
/// </summary>
public class UIScrollLayerCell : MonoBehaviour
{
    /// <summary>
    /// 창이 보일 때 UIScrollLayer 가 Cell 을 놓기 전에 부른다. 내용이 바뀌는 Cell 이 덮어쓴다 (더미 Cell 은 그대로).
    /// </summary>
    public virtual void Refresh()
    {
    }
}
