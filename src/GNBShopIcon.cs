using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop button pop-out of the bottom bar (gem shop and data shop icons); it slides its icons up out
/// of a mask like GNBExtraIcon does.
/// </summary>
public class GNBShopIcon : MonoBehaviour
{
    #region Members
    private Vector3 m_maskUpPosition;
    private Vector3 m_maskDownPosition;

    private float m_animationTimeLength = 0.2f;

    private Mask m_maskObject;

    private GNBIconAnimation[] m_iconList;
    private Vector3 m_iconDownPosition;

    private bool m_bPlayAnimation = false;
    private bool m_bOpenAnimation = false;

    private float m_animationTimer = 0.0f;
    #endregion

    public bool IsOpened
    {
        get
        {
            return m_bOpenAnimation;
        }
    }

    public delegate void      AnimationCallback( GNBShopIcon sender, AnimationType eventType );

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
        m_iconList = GetComponentsInChildren<GNBIconAnimation>();
        m_maskObject = GetComponentInChildren<Mask>();
        // The mask rests where the scene placed it.
        m_maskDownPosition = m_maskObject.rectTransform.localPosition;
        m_maskUpPosition = m_maskDownPosition;
    }

    /// <summary>
    /// Sizes the mask to hold all icons but one plus a 9-unit margin, as GNBExtraIcon does; the
    /// hidden icon position is that height below zero.
    /// </summary>
    public void Initialize( float resizedHeightDiffrence )
    {
        if( m_iconList.Length > 0 )
        {
            Vector3 iconGap = new Vector3( 0.0f, m_iconList[0].rectTransform.sizeDelta.y, 0.0f );
            Vector2 maskSize = new Vector2();

            maskSize.x = m_iconList[0].rectTransform.sizeDelta.x;
            maskSize.y = ( m_iconList.Length - 1 ) * iconGap.y + 9.0f;
            m_maskObject.rectTransform.sizeDelta = maskSize;

            m_maskUpPosition.y = m_maskDownPosition.y + iconGap.y + maskSize.y + resizedHeightDiffrence / 2.0f;

            m_iconDownPosition = new Vector3( 0.0f, -maskSize.y, 0.0f );
        }
    }

    void Update()
    {
        if( m_bPlayAnimation == false )
        {
            return;
        }

        m_animationTimer += Time.deltaTime;
        if( m_animationTimer > m_animationTimeLength )
        {
            m_bPlayAnimation = false;
            if( m_bOpenAnimation == true )
            {
                SendEvent( AnimationType.EndOpenAnimation );
            }
            else
            {
                // The mask goes back down only once the icons have slid out of sight.
                m_maskObject.rectTransform.localPosition = m_maskDownPosition;
                SendEvent( AnimationType.EndCloseAnimation );
            }
        }
    }

    public void OnShopIconClick()
    {
        OnShopIconClick( !m_bOpenAnimation );
    }

    public void OnShopIconClick( bool bOpen )
    {
        // A request for the current state is ignored.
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
        m_animationTimer = 0.0f;

        if( m_iconList.Length == 0 )
        {
            return;
        }

        if( m_bOpenAnimation == true )
        {
            m_maskObject.rectTransform.localPosition = m_maskUpPosition;

            Vector3 openIconPos = Vector3.zero;
            openIconPos.y = -9.0f;
            m_iconList[0].PlayMoveAnimation( m_animationTimeLength, m_iconDownPosition, openIconPos );

            SendEvent( AnimationType.StartOpenAnimation );
        }
        else
        {
            m_iconList[0].PlayMoveAnimation( m_animationTimeLength, m_iconList[0].Position, m_iconDownPosition );

            SendEvent( AnimationType.StartCloseAnimation );
        }
    }

    private void SendEvent( AnimationType eventType )
    {
        if( eventCallback != null )
        {
            eventCallback( this, eventType );
        }
    }
}
