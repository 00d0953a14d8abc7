using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 화면에 초당 프레임 수를 보여 준다. 같은 오브젝트의 Text(없으면 붙인다)에 0.5초마다 실제 시간 기준 FPS 를 쓴다.
/// 글꼴은 모든 FPS 표시가 같이 쓰는 sharedFont (씬 로딩에서 튜토리얼 글꼴로 정한다).
/// </summary>
public class BlFPSController : MonoBehaviour
{
	#region Members
	public static Font sharedFont;

	private const float UPDATE_INTERVAL = 0.5f;

	private Text m_text;
	private int m_frameCount;
	private float m_beginTime;
	#endregion

	#region MonoBehaviour
	private void Awake()
	{
		m_text = GetComponent<Text>();
		if (m_text == null)
		{
			m_text = gameObject.AddComponent<Text>();
		}
		if (sharedFont != null)
		{
			m_text.font = sharedFont;
		}
		m_beginTime = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		++m_frameCount;

		float elapsedTime = Time.realtimeSinceStartup - m_beginTime;
		if (elapsedTime >= UPDATE_INTERVAL)
		{
			m_text.text = string.Format("FPS {0:F1}", m_frameCount / elapsedTime);
			m_frameCount = 0;
			m_beginTime = Time.realtimeSinceStartup;
		}
	}
	#endregion
}
