/*
 * Opens and closes a vertical strip of child icons behind a Mask. Initialize sizes the mask and
 * computes its raised position and the icons' hidden offset. A click flips the open state,
 * PlayButtonAnimation moves the mask and slides the first child icon, and Update reports the end
 * through eventCallback after about 0.2 seconds. eventCallback must be assigned before the first
 * click, since start and end events are invoked on it directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class GNBExtraIcon : MonoBehaviour
{
    private Vector2 m_maskSize
    {
        get
        {
            return m_maskObject.rectTransform.sizeDelta;
        }
    }

    private Vector3 m_maskUpPosition = new Vector3( 257.5f, 0.0f, 0.0f );
    private Vector3 m_maskDownPosition = new Vector3( 257.5f, -51.0f, 0.0f );

    private float m_animationTimeLength = 0.2f;

    private Mask m_maskObject;

    private GNBIconAnimation[] m_iconList;
    private Vector3 m_iconGap;
    private Vector3 m_iconDownPosition;

    private bool m_bPlayAnimation = false;
    private bool m_bOpenAnimation = false;

    private float m_animationLatency;
    private float m_animationTimer = 0.0f;

    public bool IsOpened
    {
        get
        {
            return m_bOpenAnimation;
        }
    }

    public delegate void      AnimationCallback( GNBExtraIcon sender, AnimationType eventType );

    public AnimationCallback  eventCallback;

    public enum               AnimationType
    {
        StartOpenAnimation,
        EndOpenAnimation,
        StartCloseAnimation,
        EndCloseAnimation
    }


    void Awake()
    {
        // Collects every child icon and the first child Mask once; Initialize and the animation
        // depend on both.
        m_iconList = GetComponentsInChildren<GNBIconAnimation>();
        m_maskObject = GetComponentInChildren<Mask>();
    }

    /// <summary>
    /// Example with four icons 50 units tall: gap 50, mask height 3 × 50 + 9 = 159, raised mask y =
    /// -51 + 50 + 159 + diff / 2 = 158 + diff / 2, and hidden icon offset (0, -159). Does nothing
    /// when no icons were found.
    /// </summary>
    public void Initialize( float resizedHeightDiffrence )
    {
        if( m_iconList.Length > 0 )
        {
            m_iconGap = new Vector3( 0.0f, m_iconList[0].rectTransform.sizeDelta.y, 0.0f );
            Vector2 maskSize = new Vector2();

            maskSize.x = m_iconList[0].rectTransform.sizeDelta.x;
            maskSize.y = (m_iconList.Length - 1) * m_iconGap.y + 9.0f;
            m_maskObject.rectTransform.sizeDelta = maskSize;

            m_maskUpPosition.y = m_maskDownPosition.y + m_iconGap.y + maskSize.y + resizedHeightDiffrence / 2.0f;

            // Reuses maskSize to build the hidden icon position: x 0 and y the negated mask
            // height.
            maskSize.x = 0.0f;
            maskSize.y = -maskSize.y;
            m_iconDownPosition = maskSize;
        }
    }

    void Update()
    {
        if( m_bPlayAnimation == true )
        {
            m_animationTimer += Time.deltaTime;

            // On close the mask drops back to its lowered position before the end is reported; on
            // open it stays raised.
            if( m_animationTimer > m_animationTimeLength )
            {
                if( m_bOpenAnimation == true )
                {
                    eventCallback( this, AnimationType.EndOpenAnimation );

                    m_bPlayAnimation = false;
                }
                else if( m_bOpenAnimation == false )
                {
                    m_bPlayAnimation = false;
                    m_maskObject.rectTransform.localPosition = m_maskDownPosition;

                    eventCallback( this, AnimationType.EndCloseAnimation );
                }
            }
        }
    }

    public void OnExtraIconClick()
    {
        OnExtraIconClick( !m_bOpenAnimation );
    }

    public void OnExtraIconClick( bool bOpen )
    {
        // A request matching the current state is ignored, so no animation is restarted.
        if( m_bOpenAnimation == bOpen )
        {
            return;
        }

        m_bOpenAnimation = bOpen;
        PlayButtonAnimation();
    }

    private void PlayButtonAnimation()
    {
        m_bPlayAnimation = true;

        m_animationLatency = m_animationTimeLength / ( m_iconList.Length - 1 );
        // The timer starts at the latency instead of zero, so the end fires earlier than 0.2 s:
        // four icons give a latency of 0.2 / 3 ≈ 0.067, and the end comes after about 0.133 s.
        m_animationTimer = m_animationLatency;

        if( m_bOpenAnimation == true )
        {
            // The mask is raised at once on open, while the first icon slides from the hidden
            // offset up to y -9 over 0.2 s.
            m_maskObject.rectTransform.localPosition = m_maskUpPosition;

            Vector3 openIconPos = Vector3.zero;
            openIconPos.y = -9.0f;
            m_iconList[0].PlayMoveAnimation( m_animationTimeLength, m_iconDownPosition, openIconPos );

            eventCallback( this, AnimationType.StartOpenAnimation );
        }
        else
        {
            // Closing starts from wherever the icon is now, so it can reverse an open that is
            // still moving.
            m_iconList[0].PlayMoveAnimation( m_animationTimeLength, m_iconList[0].Position, m_iconDownPosition );

            eventCallback( this, AnimationType.StartCloseAnimation );
        }
    }
}
