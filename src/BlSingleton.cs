using UnityEngine;

/// <summary>
/// 싱글톤 베이스 클래스
/// Instance 를 처음 부를 때 자신의 GameObject 를 만들고 씬이 바뀌어도 유지한다.
/// </summary>
public class BlSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	#region Members
	private static T m_instance = null;
	#endregion

	#region Properties
	public static T Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject instanceObject = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(instanceObject);
				m_instance = instanceObject.AddComponent<T>();
			}
			return m_instance;
		}
	}
	#endregion

	#region Functions
	// 인스턴스를 지운다. 다음 Instance 호출 때 새로 만든다.
	public static void DisableInstance()
	{
		if (m_instance == null) return;
		Destroy(m_instance.gameObject);
		m_instance = null;
	}
	#endregion
}
