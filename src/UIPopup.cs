/*
 * Base class for popups. It places each popup under the shared canvas, scales it to the screen,
 * opens it on Awake, and runs the open and close transitions that subclasses pick through
 * OpenAnimationType and CloseAnimationType. Open and Close keep UILayerController.PopupCount in
 * step and notify the play scene. The Scale transition is ScaneSizeScaleAnimation, which calls
 * OnFinishOpenedAnimation or OnFinishClosedAnimation when done. Awake runs Open before the
 * subclass's OnAwake, and Start sets the title through SetPopupTitleText before OnStart.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public abstract class UIPopup : MonoBehaviour
{
    public enum AnimationType
    {
        None,
        Scale
    }

    protected RectTransform m_rectTransform;
    protected Image m_background;
    [SerializeField]
    protected Text m_popupTitleText;

    /// <summary>
    /// Upper bound, in UI units, that subclasses use when fitting a content image.
    /// </summary>
    public static Vector2 MaxImageSize = new Vector2(500, 630);

    /// <summary>
    /// Set by Close and cleared by Reset; subclasses check it to ignore input while the close
    /// transition runs.
    /// </summary>
    protected bool m_bClosing;
    /// <summary>
    /// Set only when the Scale open transition starts; Open reads it before counting the popup, and
    /// Reset uses it to undo the count.
    /// </summary>
    protected bool m_bOpening;

    private CanvasGroup m_backgroundGroup;

    public RectTransform rectTransform => m_rectTransform;
    public bool IsClosing => m_bClosing;
    public bool IsOpening => m_bOpening;

    virtual protected void OnAwake()
    {
    }

    virtual protected void OnStart()
    {
    }

	virtual protected AnimationType CloseAnimationType()
	{
		return AnimationType.None;
	}

    virtual protected AnimationType OpenAnimationType()
    {
        return AnimationType.None;
    }

    virtual protected void SetPopupTitleText(Text text)
    {
    }

    virtual protected void OnFinishOpenedAnimation()
    {
    }

    virtual protected void OnFinishClosedAnimation()
    {
    }

    /// <summary>
    /// Returns the popup to its closed state, and decrements PopupCount only when m_bOpening shows
    /// the popup is still counted.
    /// </summary>
    virtual public void Reset()
    {
        m_rectTransform.localScale = Vector3.one;
        m_bClosing = false;
        if (m_bOpening)
        {
            m_bOpening = false;
            BlSingleton<UILayerController>.Instance.PopupCount--;
        }
        if (m_background != null)
            m_background.gameObject.SetActive(false);
    }

    void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();

        Canvas canvas = BlSingleton<BlCanvasManager>.Instance.GetCanvas();
        // worldPositionStays false keeps the popup's local layout values relative to the canvas.
        transform.SetParent(canvas.transform, false);

        // GetComponentInChildren also checks this object itself. The image is kept as the
        // background only if its object is named "UILayerBackground", and it starts hidden until
        // Open or the open transition shows it.
        m_background = GetComponentInChildren<Image>();
        if (m_background.gameObject.name.CompareTo("UILayerBackground") != 0)
            m_background = null;

        if (m_background != null)
        {
            m_backgroundGroup = m_background.GetComponent<CanvasGroup>();

            m_background.gameObject.SetActive(false);
        }

        Text[] m_texts = GetComponentsInChildren<Text>();

        // When no title text is assigned in the inspector, the first Text found in the hierarchy
        // is used.
        if (m_popupTitleText == null)
            m_popupTitleText = m_texts[0];

        {
            ResizeByResolution(Screen.width, Screen.height, canvas.scaleFactor);
        }

        // The popup opens itself as soon as it is created, before OnAwake runs.
        Open();

        OnAwake();
    }

    void Start()
    {
        if (m_backgroundGroup != null)
            m_backgroundGroup.blocksRaycasts = true;

        SetPopupTitleText(m_popupTitleText);

        OnStart();
    }

    public void SetTitleText(string titleText)
    {
        m_popupTitleText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Big_A, titleText);
    }

    public void Open()
    {
        // Only the Scale transition sets m_bOpening, so this check only prevents a repeat count
        // once that transition has started.
        if (!m_bOpening)
            BlSingleton<UILayerController>.Instance.PopupCount++;

        switch (OpenAnimationType())
		{
			case AnimationType.None:
                gameObject.SetActive(true);
                if (m_background != null)
                    m_background.gameObject.SetActive(true);
                if (m_backgroundGroup != null)
                    m_backgroundGroup.blocksRaycasts = true;

                OnFinishOpenedAnimation();
				break;
			case AnimationType.Scale:
				StartCoroutine(ScaneSizeScaleAnimation(0.3f, true));
				break;
		}

        if (SceneManager.GetActiveScene().name.Equals("ScenePlay"))
            TZSceneHelper.Scene().PopupEnabled();

        if (m_background != null)
            BlUnityUIObjectHelper.BlockUserInput(m_background.gameObject, false);
    }

    public void Close()
    {
        // An inactive popup is treated as already closed, and PopupCount is left unchanged for it.
        if (!gameObject.activeSelf)
            return;

		BlSingleton<UILayerController>.Instance.PopupCount--;

		m_bClosing = true;
        m_bOpening = false;

        switch (CloseAnimationType())
        {
            case AnimationType.None:
                gameObject.SetActive(false);
                break;
            // With Scale the object stays active while it shrinks; the subclass's
            // OnFinishClosedAnimation decides whether it is destroyed or hidden.
            case AnimationType.Scale:
                StartCoroutine(ScaneSizeScaleAnimation(0.3f, false));

				if (m_background != null)
                    m_background.gameObject.SetActive(false);
                break;
        }

        if (SceneManager.GetActiveScene().name.Equals("ScenePlay"))
            TZSceneHelper.Scene().PopupDisabled();
    }

    /// <summary>
    /// Drives the scale along a sine curve for time seconds. Opening sweeps the angle from 0 to 110
    /// degrees and closing from 110 back to 0. sin(90°) × 1.0641 gives a peak about 6% over size,
    /// and sin(110°) × 1.0641 is about 1.0, so an open ends near the starting scale and a close
    /// ends at 0. Halfway through opening, sin(55°) × 1.0641 is about 0.87.
    /// </summary>
    protected IEnumerator ScaneSizeScaleAnimation(float time, bool bUpScale)
    {
        if (bUpScale)
            m_bOpening = true;

        float StartDegree = 0.0f;
        float EndDegree = 110f;

        var originScale = m_rectTransform.localScale;
        if (!bUpScale)
        {
            StartDegree = 110f;
            EndDegree = -110f;
        }

        StartDegree = StartDegree * Mathf.Deg2Rad;
        EndDegree = EndDegree * Mathf.Deg2Rad;

        float currentTime = 0.0f;

        while (currentTime <= time)
        {
            currentTime += Time.deltaTime;

            float rate = currentTime / time;

            if (rate >= 1.0f)
                break;

            float sinValue = Mathf.Sin(rate * EndDegree + StartDegree) * 1.0641f;

            m_rectTransform.localScale = originScale * sinValue;

            yield return null;
        }

        // The loop breaks before drawing rate 1, so the end scale is set here.
        m_rectTransform.localScale = originScale * Mathf.Sin(EndDegree + StartDegree) * 1.0641f;

        if (bUpScale)
        {
            if (m_background != null)
                m_background.gameObject.SetActive(true);
            if (m_backgroundGroup != null)
                m_backgroundGroup.blocksRaycasts = true;
            OnFinishOpenedAnimation();
        }
        else
            OnFinishClosedAnimation();
		yield return null;
    }

    /// <summary>
    /// Scales the popup so its height takes the same share of the screen height as its design
    /// height takes of 960, keeping the aspect ratio. Example: size 600x480, scale factor 1, screen
    /// 1080x1920. The height target of 960 gives a width of 1200, wider than 1080, so the width
    /// becomes 1080 × 0.95 × 0.5 = 513 and the height 410.4. That is a scale of 0.855 on both axes.
    /// </summary>
    protected void ResizeByResolution(float screenX, float screenY, float scalfactor)
    {
        var factorX = scalfactor;
        var factorY = m_rectTransform.sizeDelta.y / 960;

        var defaultX = m_rectTransform.sizeDelta.x * factorX;
        var defaultY = m_rectTransform.sizeDelta.y * factorX;

        Vector2 newSize;
        newSize.x = 0;
        newSize.y = 0;

        newSize.y = screenY * 1.0f * factorY;
        newSize.x = newSize.y * defaultX / defaultY;

        if (newSize.x > screenX)
        {
            newSize.x = screenX * 0.95f * factorY;
            newSize.y = newSize.x * defaultY / defaultX;
        }
        else if (newSize.y > screenY)
        {
            newSize.y = screenY * 0.95f * factorY;
            newSize.x = newSize.y * defaultX / defaultY;
        }

        newSize.x = newSize.x / defaultX;
        newSize.y = newSize.y / defaultY;

        // The Vector2 converts to a Vector3 with z set to 0.
        m_rectTransform.localScale = newSize;
    }
}
