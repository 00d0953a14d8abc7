/*
 * Drives one on-screen message panel through the statuses Ready, Opening, Show, Closing and
 * Finish. Initialize stores the data and sets Ready. Show activates the object and enters Opening.
 * After that, OnUpdate and the sprite animator's end event advance the status, and OnUpdate skips
 * ahead when animation is off. Each SetStatus call reports the new status to the registered
 * callback before running its own entry actions, so the owner can adjust positions before an
 * animation captures them. Finish deactivates the object, which is what the manager's pool checks
 * when it looks for a free controller.
 */
using UnityEngine;

public class DynamicMessageController : BlMonoBehaviourObject
{
	/// <summary>
	/// Durations passed to the animator's ImageAnimation coroutine for the open and close moves.
	/// </summary>
	private float m_openAnimationTime = 0.5f;
	private float m_closeAnimationTime = 0.5f;

	// cache value
	private RectTransform m_rectTransform;
	private OnStatusCallback m_statusCallback = null;
	/// <summary>
	/// The status lives in this struct copy and is read back by the owner through the data
	/// property.
	/// </summary>
	private DynamicMessageData m_data;

	// UI
	public UIImageText m_messageImage;

	// Logic
	private bool m_bResize = false;

	// Animation
	public UISpriteAnimator m_animator;
	/// <summary>
	/// Panel position captured when an open or close animation starts; the animation lambdas
	/// interpolate from it.
	/// </summary>
	private Vector3 m_tempPosition;
	private Vector3 m_openAnimationDistance;
	private Vector3 m_closeAnimationDistance;
	private Vector3 m_openAnimationPosition;
	private Vector3 m_closeAnimationPosition;
	private bool m_useAnimation;

	// use only update prcess logic
	private float m_currentTime;


	/// <summary>
	/// Position of this panel among the visible ones, assigned by the owner; it stays -1 until
	/// Initialize.
	/// </summary>
	[HideInInspector]
	public int alignmentOrder = -1;


	public RectTransform rectTransform {
		get { return m_rectTransform; }
	}

	public DynamicMessageData data {
		get { return m_data; }
	}

	public Vector3 openAnimationPosition {
		get { return m_openAnimationPosition; }
		set { m_openAnimationPosition = value; }
	}

	public Vector3 closeAnimationPosition {
		get { return m_closeAnimationPosition; }
		set { m_closeAnimationPosition = value; }
	}

	public bool useAnimation {
		get { return m_useAnimation; }
	}



	protected override void OnAwake() {
		m_rectTransform = GetComponent<RectTransform>();
		// The animator's end event is what moves an animated panel from Opening to Show and from
		// Closing to Finish.
		m_animator.Callback = OnAnimationEventCallback;
	}

	public void Initialize(DynamicMessageData messageData, int alignment, OnStatusCallback animationCallback = null) {
		m_data = messageData;
		alignmentOrder = alignment;
		m_statusCallback = animationCallback;

		m_messageImage.UIText.text = m_data.message;

		SetStatus(DynamicMessageStatus.Ready);
	}

	/// <summary>
	/// Only an animated show applies the positions; otherwise the panel keeps where it is.
	/// m_useAnimation must be set before SetStatus(Opening), because that call reads it to decide
	/// whether to start OpenAnimation.
	/// </summary>
	public void Show(bool animation = false, Vector3 startPosition = new Vector3(), Vector3 openAnimationDistance = new Vector3(), Vector3 closeAnimationDistance = new Vector3(), Vector3 openAnimationPosition = new Vector3(), Vector3 closeAnimationPosition = new Vector3()) {
		if (animation == true) {
			m_rectTransform.localPosition = startPosition;
			m_openAnimationDistance = openAnimationDistance;
			m_closeAnimationDistance = closeAnimationDistance;
			m_openAnimationPosition = openAnimationPosition;
			m_closeAnimationPosition = closeAnimationPosition;
		}

		gameObject.SetActive(true);
		m_useAnimation = animation;

		SetStatus(DynamicMessageStatus.Opening);
	}

	/// <summary>
	/// Clears per-show state but not the status; without clearing m_bResize, the next message would
	/// keep the previous panel size.
	/// </summary>
	public void Reset() {
		m_statusCallback = null;
		m_bResize = false;
		m_currentTime = 0;
	}

	protected override void OnUpdate() {
		switch (m_data.status) {
		case DynamicMessageStatus.Ready:
			break;
		case DynamicMessageStatus.Opening:
			// Resizing runs once per show, on the first frame in Opening, after Initialize has set
			// the text.
			if (m_bResize == false) {
				ResizeMesssageImage();
				m_bResize = true;
			}
			if (m_useAnimation == false) {
				SetStatus(DynamicMessageStatus.Show);
			}
			break;
		case DynamicMessageStatus.Show:
			m_currentTime += BlMonoBehaviourObjectManager.deltaTime;
			// With showingTime 2, the panel closes on the first frame whose accumulated time
			// exceeds 2.
			if (m_currentTime > m_data.showingTime) {
				SetStatus(DynamicMessageStatus.Closing);
			}
			break;
		case DynamicMessageStatus.Closing:
			if (m_useAnimation == false) {
				SetStatus(DynamicMessageStatus.Finish);
			}
			break;
		case DynamicMessageStatus.Finish:
			break;
		}
	}

	private void SetStatus(DynamicMessageStatus status) {
		m_data.status = status;
		// The callback runs before the entry actions below, so the owner can set
		// closeAnimationPosition before CloseAnimation captures its start position.
		if (m_statusCallback != null) {
			m_statusCallback(this, m_data.status);
		}

		switch (m_data.status) {
		case DynamicMessageStatus.Ready:
			break;
		case DynamicMessageStatus.Opening:
			// Each timed phase starts its timer from zero.
			m_currentTime = 0;
			if (m_useAnimation == true) {
				OpenAnimation();
			}
			break;
		case DynamicMessageStatus.Show:
			m_currentTime = 0;
			break;
		case DynamicMessageStatus.Closing:
			m_currentTime = 0;
			if (m_useAnimation == true) {
				CloseAnimation();
			}
			break;
		case DynamicMessageStatus.Finish:
			gameObject.SetActive(false);
			break;
		}
	}

	public void ResizeMesssageImage() {
		// preferred를 사용하여 text field의 width를 가져온다
		Vector2 rectSize;
		rectSize = new Vector2();
		// Pads the text's preferred size by 50 horizontally and 20 vertically, and caps the width
		// at 450: a preferred size of 500 by 30 gives 450 by 50.
		rectSize.x = m_messageImage.UIText.preferredWidth + 50;
		rectSize.y = m_messageImage.UIText.preferredHeight + 20;
		if (rectSize.x > 450.0f) {
			rectSize.x = 450.0f;
		}
		m_rectTransform.sizeDelta = rectSize;
	}

	private void OpenAnimation() {
		m_tempPosition = m_rectTransform.localPosition;
		 	
		StartCoroutine(m_animator.ImageAnimation(m_openAnimationTime, 0.0f, 1.0f, (float data) => {
			Vector3 tempPosition = m_tempPosition;
			// The target is m_openAnimationPosition plus the distance and is re-read every frame,
			// so realigning during the animation redirects the panel. From start (0,50,0) to
			// target (0,0,0), data 0.5 places it at (0,25,0).
			tempPosition = m_tempPosition + (m_openAnimationPosition - m_tempPosition + m_openAnimationDistance) * data;
			m_rectTransform.localPosition = tempPosition;

			Color imageColor = m_messageImage.UIImage.color;
			// The background fades up to alpha 0.5 while the text goes to full alpha.
			imageColor.a = 0.5f * data;
			m_messageImage.UIImage.color = imageColor;

			imageColor = m_messageImage.UIText.color;
			imageColor.a = 1.0f * data;
			m_messageImage.UIText.color = imageColor;
		}));
	}

	private void CloseAnimation() {
		m_tempPosition = m_rectTransform.localPosition;
		StartCoroutine(m_animator.ImageAnimation(m_closeAnimationTime, 0.0f, 1.0f, (float data) => {
			Vector3 tempPosition = m_tempPosition;
			// When the owner sets the close position to the current position, only the distance
			// remains, so (0,50,0) lifts the panel 50 units while both alphas fall to zero.
			tempPosition = m_tempPosition + (m_closeAnimationPosition - m_tempPosition + m_closeAnimationDistance) * data;
			m_rectTransform.localPosition = tempPosition;

			Color imageColor = m_messageImage.UIImage.color;
			imageColor.a = 0.5f - 0.5f * data;
			m_messageImage.UIImage.color = imageColor;

			imageColor = m_messageImage.UIText.color;
			imageColor.a = 1.0f - 1.0f * data;
			m_messageImage.UIText.color = imageColor;
		}));
	}

	private void OnAnimationEventCallback(UISpriteAnimator sender, UISpriteAnimator.EventAnimation eventAnimation) {
		switch (eventAnimation) {
		// Any unlisted event is ignored, the same as the start event.
		default:
		case UISpriteAnimator.EventAnimation.AnimationStart:
			break;
		case UISpriteAnimator.EventAnimation.AnimationEnd:
			// The end event only advances Opening and Closing; in any other state it does nothing.
			if (m_data.status == DynamicMessageStatus.Opening) {
				SetStatus(DynamicMessageStatus.Show);
			}
			else if (m_data.status == DynamicMessageStatus.Closing) {
				SetStatus(DynamicMessageStatus.Finish);
			}
			break;
		}
	}

	/// <summary>
	/// SetStatus never fills the trailing params array.
	/// </summary>
	public delegate void OnStatusCallback(DynamicMessageController sender, DynamicMessageStatus status, params object[] data);
}
