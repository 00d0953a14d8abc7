using UnityEngine;

/// <summary>
/// 임플란트 특수능력 해금 애니메이션
/// </summary>
public class UIImplantTableAnimation : MonoBehaviour, BlTableAnimation
{
    /// <summary>(이동시켜야할 표준 localPosition)의 마지막 좌표</summary>
    public Vector2 EndPosition
    {
        set
        {
            this.m_endPosition = value;
        }
    }
    private BlTableCell m_animationCell;
    private float       m_animationTimer;
    private Vector2     m_startPosition;
    private Vector2     m_endPosition;          
    private Vector2     m_moveDistance;         
    private float       m_animationTime = 0.4f;

    /// <summary>
    /// 애니메이션을 갱신한다.
    /// </summary>
    public bool UpdateAnimation()
    {
        bool isEndAnimation = false;

        m_animationTimer += Time.deltaTime;

        if (m_animationTimer < m_animationTime)
        {
            float percent = m_animationTimer / m_animationTime;
            m_moveDistance = m_endPosition - m_startPosition;

            m_animationCell.RectTransform.localPosition = m_startPosition + m_moveDistance * Mathf.Sin(Mathf.PI * 0.5f * percent);
        }
        else
        { isEndAnimation = true; }

        return isEndAnimation;
    }

    /// <summary>
    /// 이미지 움직임 시작
    /// </summary>
    public void StartAnimation(BlTableCell cell, Vector2 endPosition)
    {
        m_animationCell = cell;
        m_endPosition = endPosition;
        
        // 캐릭터 셀처럼 +500 위에서 내려오도록 시작 좌표를 정한다.
        m_startPosition = m_endPosition;
        m_startPosition.y += 500;

        m_animationTimer = 0;
    }

    /// <summary>
    /// 이미지 움직임 강제 중단
    /// </summary>
    public void EndAnimation()
    {
        m_animationCell.RectTransform.localPosition = m_endPosition;
        m_animationTimer = m_animationTime;
    }
}
