using UnityEngine;

/// <summary>
/// 하단 바 버튼과 영웅 탭 위에 붙는 알림 뱃지. UINotificationManager 가 빌려주고 돌려받는다.
/// 나타날 때는 0 에서 조금 넘치게 커졌다가 1 이 되고, 사라질 때는 0 으로 줄어든 뒤 꺼진다.
/// </summary>
public class UINotificationTag : MonoBehaviour
{
	private enum AnimationType
	{
		None,
		Appear,
		Disappear,
	}

	#region Members
	private const float AppearTime = 0.3f;
	private const float DisappearTime = 0.2f;

	private AnimationType m_animationType = AnimationType.None;
	private float m_animationTimer;
	private Vector3 m_disappearStartScale;
	#endregion

	#region Properties
	public RectTransform rectTransform
	{
		get { return (RectTransform)transform; }
	}
	#endregion

	#region Functions
	public void PlayAnimation()
	{
		m_animationType = AnimationType.Appear;
		m_animationTimer = 0f;
		rectTransform.localScale = Vector3.zero;
	}

	public void PlayDisappearAnimation()
	{
		if (!gameObject.activeInHierarchy)
		{
			Stop();
			return;
		}
		m_animationType = AnimationType.Disappear;
		m_animationTimer = 0f;
		m_disappearStartScale = rectTransform.localScale;
	}

	private void Stop()
	{
		m_animationType = AnimationType.None;
		rectTransform.localScale = Vector3.one;
		gameObject.SetActive(false);
	}
	#endregion

	#region Unity Functions
	private void Update()
	{
		if (m_animationType == AnimationType.None)
			return;

		m_animationTimer += Time.deltaTime;
		switch (m_animationType)
		{
		case AnimationType.Appear:
		{
			// 팝업과 같은 곡선: sin(0 ~ 110도) * 1.0641 은 1.0 을 조금 넘었다가 1.0 에서 끝난다.
			float rate = Mathf.Clamp01(m_animationTimer / AppearTime);
			rectTransform.localScale = Vector3.one * (Mathf.Sin(rate * 110f * Mathf.Deg2Rad) * 1.0641f);
			if (rate >= 1f)
			{
				rectTransform.localScale = Vector3.one;
				m_animationType = AnimationType.None;
			}
			break;
		}
		case AnimationType.Disappear:
		{
			float rate = Mathf.Clamp01(m_animationTimer / DisappearTime);
			rectTransform.localScale = m_disappearStartScale * (1f - rate);
			if (rate >= 1f)
				Stop();
			break;
		}
		}
	}
	#endregion
}
