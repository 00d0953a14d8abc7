/*
 * Shows a reusable popup with a title, a resized picture and two buttons. Initialize fills the
 * title and image and adds each caller's click callback beside the close handler that OnStart
 * attaches, so a click runs the callback and also closes. When the close animation ends, the popup
 * clears its content, drops every listener, re-adds only the close handler and deactivates, ready
 * for the next Initialize.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPopupImageTwoButton : UIPopup 
{
    [SerializeField]
    protected UILayerButton m_leftButton;

    [SerializeField]
    protected UILayerButton m_rightButton;

    [SerializeField]
    protected Image m_contextImage;

    protected override AnimationType OpenAnimationType()
    {
        return AnimationType.Scale;
    }

    protected override AnimationType CloseAnimationType()
    {
        return AnimationType.Scale;
    }

    /// <summary>
    /// Clearing the listeners removes the callbacks added by the last Initialize, and re-adding
    /// OnButtonClicked keeps the popup closable the next time it is shown.
    /// </summary>
    protected override void OnFinishClosedAnimation()
    {
        SetTitleText(string.Empty);
        SetContextImage(null);
        m_leftButton.ButtonText.text = string.Empty;
        m_leftButton.UIButton.onClick.RemoveAllListeners();
        m_leftButton.UIButton.onClick.AddListener(OnButtonClicked);
        
        m_rightButton.ButtonText.text = string.Empty;
        m_rightButton.UIButton.onClick.RemoveAllListeners();
        m_rightButton.UIButton.onClick.AddListener(OnButtonClicked);

        gameObject.SetActive(false);
    }

    protected override void OnAwake() 
    {
    }

    protected override void OnStart()
	{
        if(m_leftButton != null)
        {
            m_leftButton.UIButton.onClick.AddListener(OnButtonClicked);
        }

        if(m_rightButton != null)
        {
            m_rightButton.UIButton.onClick.AddListener(OnButtonClicked);
        }
	}

    void Update()
    {
        // Escape counts as a click on the left button, callback included, unless a close is
        // already underway.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(!m_bClosing)
                m_leftButton.UIButton.onClick.Invoke();
        }
    }

    public void Initialize(string titleText, Sprite contextImage, string leftButtonText, string rightButtonText, UnityEngine.Events.UnityAction leftOnClick, UnityEngine.Events.UnityAction rightOnClick)
	{
        SetButton(ref m_leftButton, leftButtonText, leftOnClick);
        SetButton(ref m_rightButton, rightButtonText, rightOnClick);

        SetTitleText(titleText);
        SetContextImage(contextImage);
	}

    public void SetContextImage(Sprite spriteImage)
    {
        m_contextImage.sprite = spriteImage;

        // A null sprite leaves the previous size in place.
        if (spriteImage != null)
        {
            m_contextImage.rectTransform.sizeDelta = ResizeImage(spriteImage.rect.size);
        }
    }

    /// <summary>
    /// Sets the label and appends onclick to the button's existing listeners; a null button is
    /// skipped, and a null onclick only sets the label.
    /// </summary>
    protected void SetButton(ref UILayerButton button, string buttonText, UnityEngine.Events.UnityAction onclick)
    {
        if(button != null)
        {
            button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, buttonText);

            if(onclick != null)
            {
                button.UIButton.onClick.AddListener(onclick);
            }
        }
    }

    public override void Reset()
    {
        base.Reset();
    }

    public void OnButtonClicked()
    {
        Close();
    }

    /// <summary>
    /// Fits the sprite inside MaxImageSize while keeping its aspect ratio, and never scales a
    /// smaller sprite up. With a 600x400 limit, a 300x200 sprite stays 300x200. A 1200x400 sprite
    /// first gets height 400 and width 1200, which is too wide, so the width drops to 600 and the
    /// height to 200.
    /// </summary>
    private Vector2 ResizeImage(Vector2 spriteSize)
    {
        Vector2 sizeDelta = new Vector2();
        Vector2 maxSize = MaxImageSize;

        if(spriteSize.x < MaxImageSize.x && spriteSize.y < MaxImageSize.y)
        {
            maxSize = spriteSize;
        }

        sizeDelta.y = maxSize.y;
        sizeDelta.x = sizeDelta.y * spriteSize.x / spriteSize.y;

        if (sizeDelta.x > MaxImageSize.x)
        {
            sizeDelta.x = maxSize.x;
            sizeDelta.y = sizeDelta.x * spriteSize.y / spriteSize.x;
        }

        return sizeDelta;
    }
}
