using UnityEngine;

/// <summary>
/// 시스템 단위 설정: 광고 재생 같은 동안의 게임 전체 일시 정지, 화면 꺼짐 시간.
/// 일시 정지 중에는 게임 시계 (BlMonoBehaviourObjectManager.deltaTime) 가 멈춘다.
/// </summary>
public class BlSystemInfo
{
	#region Members
	private static bool m_paused = false;
	#endregion

	#region Functions
	public static void PauseOn()
	{
		m_paused = true;
	}

	public static void PauseOff()
	{
		m_paused = false;
	}

	internal static bool Paused()
	{
		return m_paused;
	}

	// true: 기기 설정의 시간이 지나면 화면이 꺼진다. false: 화면이 꺼지지 않는다.
	public static void ScreenSleepTime(bool sleep)
	{
		Screen.sleepTimeout = sleep ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
	}
	#endregion
}
