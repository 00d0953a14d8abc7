/*
 * Moves a RectTransform from a start point to an end point over a set time with an ease-out curve,
 * and snaps it to the end when the time is up.
 */
using UnityEngine;

public class GNBIconAnimation : MonoBehaviour
{
    private RectTransform m_rectTransform;
    private Vector3 m_distance;

    private Vector3 m_startPos;
    private Vector3 m_endPos;

    private float m_animationTime;
    private float m_timer;

    private bool m_bPlayAnimation = false;

    public RectTransform rectTransform
    {
        get
        {
            return m_rectTransform;
        }
    }

    public Vector3 Position
    {
        get
        {
            return m_rectTransform.localPosition;
        }

        set
        {
            m_rectTransform.localPosition = value;
        }
    }

    public float AnimationRate
    {
        get
        {
            return m_timer / m_animationTime;
        }
    }

    void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        if( m_bPlayAnimation == false )
        {
            return;
        }

        m_timer += Time.deltaTime;

        if( m_timer <= m_animationTime )
        {
            MovePosition();
        }
        else
        {
            EndAnimation();
        }
    }

    /// <summary>
    /// If a move is already running, startPos is ignored and the new move begins from the current
    /// position, so retargeting does not jump.
    /// </summary>
    public void PlayMoveAnimation( float time, Vector3 startPos, Vector3 endPos )
    {
        if( m_bPlayAnimation == false )
        {
            m_rectTransform.localPosition = startPos;
        }

        m_startPos = m_rectTransform.localPosition;
        m_endPos = endPos;

        m_distance = m_endPos - m_rectTransform.localPosition;

        m_animationTime = time;
        m_timer = 0;

        m_bPlayAnimation = true;
    }

    private void EndAnimation()
    {
        m_bPlayAnimation = false;
        // Snapping to the end point removes any gap left by the last eased frame.
        m_rectTransform.localPosition = m_endPos;
    }

    private void MovePosition()
    {
        // Sine of the elapsed fraction times 90 degrees eases out: halfway through, sin(45°) ≈
        // 0.707, so about 71% of the distance is covered.
        float rate = Mathf.Sin( AnimationRate * 90.0f * Mathf.Deg2Rad );
        m_rectTransform.localPosition = m_startPos + m_distance * rate;
    }
}
