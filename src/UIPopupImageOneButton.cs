/*
 * Popup with a title, an image and one button, built to be reused. Initialize sets the text, the
 * image and an extra click handler, and OnFinishClosedAnimation clears them and hides the object
 * instead of destroying it. The button keeps OnButtonClicked, which closes the popup, and Escape
 * invokes every listener on the button, including the caller's.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIPopupImageOneButton : UIPopup
{
    [SerializeField]
    protected UILayerButton m_button;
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
    /// Removing all listeners drops the handler given to Initialize; OnButtonClicked is added back
    /// so the next use still closes.
    /// </summary>
    protected override void OnFinishClosedAnimation()
    {
        SetTitleText(string.Empty);
        SetContextImage(null);
		m_button.ButtonText.text = string.Empty;
        m_button.UIButton.onClick.RemoveAllListeners();
        m_button.UIButton.onClick.AddListener(OnButtonClicked);
        gameObject.SetActive(false);
    }

    protected override void OnAwake()
    {
    }

    protected override void OnStart()
    {
        // buttongs
        if (m_button != null)
        {
            // Added once in OnStart; later uses rely on the re-add in OnFinishClosedAnimation.
            m_button.UIButton.onClick.AddListener(OnButtonClicked);
        }
    }

	void Update()
    {
        // The m_bClosing check stops Escape from firing the handlers again while the popup is
        // closing.
        if (Input.GetKeyDown(KeyCode.Escape) && !m_bClosing)
        {
            m_button.UIButton.onClick.Invoke();
        }
    }

    public void Initialize(string titleText, Sprite contextImage, string buttonText, UnityAction onClick)
    {
        SetButton(ref m_button, buttonText, onClick);
        SetTitleText(titleText);
        SetContextImage(contextImage);
    }

    public void SetContextImage(Sprite spriteImage)
    {
        m_contextImage.sprite = spriteImage;

        if (spriteImage != null)
        {
            m_contextImage.rectTransform.sizeDelta = ResizeImage(spriteImage.rect.size);
        }
    }

    protected void SetButton(ref UILayerButton button, string buttonText, UnityEngine.Events.UnityAction onclick)
    {
        if (button != null)
        {
            button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, buttonText);
            if (onclick != null)
            {
                button.UIButton.onClick.AddListener(onclick);
            }
        }
    }

    override public void Reset()
    {
        base.Reset();
    }

    public void OnButtonClicked()
	{
		Close();
	}

    /// <summary>
    /// Fits the sprite inside MaxImageSize while keeping its aspect ratio; a sprite smaller than
    /// the limit on both axes keeps its own size. Example: 1000x500 first gives height 630 and
    /// width 1260, which is too wide, so it becomes 500x250. A 400x800 sprite gives 315x630.
    /// </summary>
    private Vector2 ResizeImage(Vector2 spriteSize)
    {
        Vector2 newSize;
        newSize = new Vector2();

        Vector2 maxSize = MaxImageSize;
        if (spriteSize.x < MaxImageSize.x && spriteSize.y < MaxImageSize.y)
        {
            maxSize = spriteSize;
        }

        newSize.y = maxSize.y;
        newSize.x = newSize.y * spriteSize.x / spriteSize.y;

        if (newSize.x > MaxImageSize.x)
        {
            newSize.x = maxSize.x;
            newSize.y = newSize.x * spriteSize.y / spriteSize.x;
        }
        return newSize;
    }
}
