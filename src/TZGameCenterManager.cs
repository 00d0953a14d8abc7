using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 게임 센터 (로그인, 업적, 리더보드) 관리자. 엔진의 Social API 위에서 동작한다.
/// 로그인되지 않은 동안의 보고는 보내지 않고 콜백에 false 를 돌려준다.
/// </summary>
public class TZGameCenterManager : BlSingleton<TZGameCenterManager>, BlGameCenterInterface
{
	#region Members
	private bool m_initialized = false;
	// 업적별로 지금까지 보고한 진행도 (퍼센트). 누적 업적이 여기에 더해 간다.
	private Dictionary<string, double> m_achievementProgress = new Dictionary<string, double>();
	#endregion

	#region BlGameCenterInterface
	// 로딩 씬에서 한 번 불리고, 로그인을 시도한다.
	public void Initialize()
	{
		if (m_initialized)
			return;

		m_initialized = true;
		Authenticate(null);
	}

	public void Authenticate(Action<bool> successCallback)
	{
		if (IsAuthenticated())
		{
			Answer(successCallback, true);
			return;
		}

		Social.localUser.Authenticate(success =>
		{
			Debug.Log("TZGameCenterManager.Authenticate : " + success);
			Answer(successCallback, success);
		});
	}

	public bool IsAuthenticated()
	{
		return Social.localUser.authenticated;
	}

	// progress 는 0 ~ 100 퍼센트
	public void SetAchievementData(string achievementID, double progress, Action<bool> successCallback)
	{
		m_achievementProgress[achievementID] = progress;

		if (!IsAuthenticated())
		{
			Answer(successCallback, false);
			return;
		}
		Social.ReportProgress(achievementID, progress, success => Answer(successCallback, success));
	}

	// 지금까지의 진행도에 progress 를 더해서 보고한다. 100 을 넘지 않는다.
	public void SetIncreasementAchievementData(string achievementID, double progress, Action<bool> successCallback)
	{
		double current = 0.0;
		m_achievementProgress.TryGetValue(achievementID, out current);
		SetAchievementData(achievementID, Math.Min(100.0, current + progress), successCallback);
	}

	public void SetLeaderboardScore(string leaderboardID, long score, Action<bool> successCallback)
	{
		if (!IsAuthenticated())
		{
			Answer(successCallback, false);
			return;
		}
		Social.ReportScore(score, leaderboardID, success => Answer(successCallback, success));
	}

	public void ShowAchievementUI()
	{
		if (IsAuthenticated())
			Social.ShowAchievementsUI();
	}

	public void ShowLeaderboardUI()
	{
		if (IsAuthenticated())
			Social.ShowLeaderboardUI();
	}
	#endregion

	#region Functions
	public void SetAchievementData(string achievementID, int percent)
	{
		SetAchievementData(achievementID, (double)percent, null);
	}

	// 로그인되지 않았으면 먼저 로그인을 시도하고, 로그인되면 리더보드를 연다.
	public void ShowLeaderboard()
	{
		Authenticate(success =>
		{
			if (success)
				ShowLeaderboardUI();
		});
	}

	private static void Answer(Action<bool> callback, bool success)
	{
		if (callback != null)
			callback(success);
	}
	#endregion
}
