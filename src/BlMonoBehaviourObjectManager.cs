using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BlMonoBehaviourObject 의 일시 정지와 속도를 관리하는 매니저
/// UpdateValid(false) 는 모든 오브젝트의 OnUpdate 를 멈추고 deltaTime 을 0 으로 만든다. UpdateValid(true) 로 다시 움직인다.
/// timeScale 은 게임 자체의 속도 (피버 모드) 로, deltaTime 과 fixedDeltaTime 에 곱해진다.
/// BlSystemInfo.PauseOn 동안에도 deltaTime 은 0 이다.
/// </summary>
public class BlMonoBehaviourObjectManager : BlSingleton<BlMonoBehaviourObjectManager>
{
	#region Members
	private static BlMonoBehaviourObjectManager m_current = null;
	private static float m_timeScale = 1f;

	private bool m_updateValid = true;
	private readonly List<BlMonoBehaviourObject> m_objectList = new List<BlMonoBehaviourObject>();
	#endregion

	#region Properties
	public static float timeScale
	{
		get { return m_timeScale; }
		set { m_timeScale = value; }
	}

	public static float deltaTime
	{
		get { return Running() ? Time.deltaTime * m_timeScale : 0f; }
	}

	// FixedUpdate 안에서 Time.deltaTime 은 고정 프레임 간격을 돌려준다.
	public static float fixedDeltaTime
	{
		get { return Running() ? Time.deltaTime * m_timeScale : 0f; }
	}
	#endregion

	#region Unity Messages
	private void Awake()
	{
		m_current = this;
	}

	private void OnDestroy()
	{
		if (m_current == this) m_current = null;
	}
	#endregion

	#region Functions
	// 매니저가 살아 있는지
	public static bool Valid()
	{
		return m_current != null;
	}

	public bool UpdateValid()
	{
		return m_updateValid;
	}

	// 모든 오브젝트의 유효 상태를 바꾼다. 상태가 바뀐 오브젝트만 OnUpdatePause/OnUpdateResume 을 받는다.
	public void UpdateValid(bool valid)
	{
		m_updateValid = valid;
		m_objectList.RemoveAll(x => x == null);
		BlMonoBehaviourObject[] objectArray = m_objectList.ToArray();
		for (int i = 0; i < objectArray.Length; ++i)
		{
			objectArray[i].UpdateValid(valid);
		}
	}

	internal void Register(BlMonoBehaviourObject target)
	{
		if (!m_objectList.Contains(target)) m_objectList.Add(target);
	}

	internal static void Unregister(BlMonoBehaviourObject target)
	{
		if (m_current != null) m_current.m_objectList.Remove(target);
	}

	private static bool Running()
	{
		if (BlSystemInfo.Paused()) return false;
		return m_current == null || m_current.m_updateValid;
	}
	#endregion
}
