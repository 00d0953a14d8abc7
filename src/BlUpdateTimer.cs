using UnityEngine;

/// <summary>
/// 주기 타이머
/// </summary>
public class BlUpdateTimer
{
	#region Functions
	// 경과 시간에 이번 프레임 시간을 더하고, 주기가 다 차면 주기만큼 빼고 true 를 돌려준다.
	public static bool UpdateTimer(float time, ref float currentTime)
	{
		currentTime += Time.deltaTime;
		if (currentTime < time) return false;
		currentTime -= time;
		return true;
	}
	#endregion
}
