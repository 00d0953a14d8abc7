/*
 * Represents one hero tab. It has a select button that shows the level when the hero is opened,
 * and moves lower and shows a lock image when it is not. While the hero can be upgraded, the tab
 * holds a notification tag borrowed from UINotificationManager. The controller reparents its
 * shared selection and glow images onto this tab's button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroSelectTap : MonoBehaviour
{
	private RectTransform m_rectTransform;

	[SerializeField]
	private Text m_levelText;

	[SerializeField]
	private UILayerButton m_selectButton;

	[SerializeField]
	private UIImageList m_unlockImage;

	private UINotificationTag m_notiTag;

	//UnLock Button 위치
	private Vector3 m_unlockPosition = Vector3.zero;
	//Lock Button 위치
	private Vector3 m_lockPosition = new Vector3(0, -35.0f, 0);

	public RectTransform rectTransform { get { return m_rectTransform; } }

	void Awake()
	{
		m_rectTransform = GetComponent<RectTransform>();
	}

	public void SetHeroTapButtonState(bool state)
	{
		bool UnLockButtonDown = true;

		m_selectButton.SetButtonImage(state);

		if (m_unlockImage != null)
			m_unlockImage.gameObject.SetActive(!state && UnLockButtonDown);

		m_levelText.gameObject.SetActive(state);

		// Opened tabs sit at their origin, and locked ones shift 35 units down.
		if (state)
			m_selectButton.transform.localPosition = m_unlockPosition;
		else
			m_selectButton.transform.localPosition = m_lockPosition;
	}

	public void SetLockImage(bool bUnLock)
	{
		if (m_unlockImage == null)
			return;

		// Images are swapped only while the lock image is shown, which means only for unopened
		// heroes. Image 1 marks an unlockable hero and image 0 a locked one, each resized to its
		// sprite's native size.
		if (m_unlockImage.gameObject.activeSelf)
		{
			m_unlockImage.SetImage(bUnLock ? 1 : 0, false);
			m_unlockImage.image.SetNativeSize();
		}
	}

	public void SetSelectImage(Image selectImage, Vector3 imageLocalPosition)
	{
		// Passing false keeps the local values, so the next line's position is relative to the
		// button. Sibling index 0 draws the image beneath the button's other children.
		selectImage.rectTransform.SetParent(m_selectButton.transform, false);
		selectImage.rectTransform.localPosition = imageLocalPosition;
		selectImage.rectTransform.SetSiblingIndex(0);
	}

	public void SetLevelText(int level)
	{
		m_levelText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, string.Format("Lv. <color=#1396E6FF>{0:0}</color>", level));
	}

	public void AttachNotificationTag()
	{
		// Returns early when a tag is already held, so repeated refreshes never take a second tag
		// from the pool.
		if (m_notiTag != null)
			return;

		RectTransform rectTransform = m_selectButton.gameObject.GetComponent<RectTransform>();
		
		m_notiTag = BlSingleton<UINotificationManager>.Instance.GetNotificationTag();
		m_notiTag.gameObject.SetActive(true);

		m_notiTag.rectTransform.SetParent(rectTransform);
		m_notiTag.rectTransform.localScale = Vector3.one;
		// The tag is placed at 35% of the button's width and 50% of its height, measured from the
		// button's pivot.
		m_notiTag.rectTransform.localPosition = new Vector3(rectTransform.sizeDelta.x * 0.35f, rectTransform.sizeDelta.y * 0.5f);
		
		m_notiTag.PlayAnimation();
	}

	public void DetachNotificationTag()
	{
		if (m_notiTag == null)
			return;

		BlSingleton<UINotificationManager>.Instance.ReturnNotificationTag(m_notiTag);
		m_notiTag.PlayDisappearAnimation();
		// Clearing the field lets a later Attach take a fresh tag.
		m_notiTag = null;
	}
}
