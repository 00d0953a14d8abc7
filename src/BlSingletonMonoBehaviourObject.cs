using UnityEngine;

/// <summary>
/// MonoBehaviour 컴포넌트 하나를 싱글톤으로 쓰기 위한 홀더
/// 처음 부를 때 GameObject 를 만들어 T 를 붙이고 씬이 바뀌어도 유지한다.
/// </summary>
public class BlSingletonMonoBehaviourObject<T> where T : MonoBehaviour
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
				Object.DontDestroyOnLoad(instanceObject);
				m_instance = instanceObject.AddComponent<T>();
			}
			return m_instance;
		}
	}
	#endregion
}
