/*
 * Declares contracts that other code implements: a pooled-object callback, platform achievement
 * and leaderboard calls that answer through Action<bool>, table layout and cell supply, cell
 * animation, and data tables loaded step by step.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


using System.Security.Cryptography;


public interface BlGameObjectMemoryPoolInterface
{
	void AwakeFromGameObjectMemoryPool();
}


public interface BlGameCenterInterface
{
	void Initialize();
	void Authenticate(Action<bool> successCallback);
	bool IsAuthenticated();
	void SetAchievementData(string achievementID, double progress, Action<bool> successCallback);
	void SetIncreasementAchievementData(string achievementID, double progress, Action<bool> successCallback);
	void SetLeaderboardScore(string leaderboardID, long score, Action<bool> successCallback);
	void ShowAchievementUI();
	void ShowLeaderboardUI();
}


public interface BlITableUser
{
	Vector3 MaskLayerPosition(BlTable table);
	Vector2 MaskLayerSize(BlTable table);
	Vector2 DistanceOfBetweenCell();
	int NumberOfCellDataInTable(BlTable table);
	RectTransform CellDataAtIndex(BlTable table, BlTableCell cell, int index);
	void PreUpdateCellList();
}

//
interface BlTableAnimation
{
	Vector2 EndPosition
	{
		set;
	}
	bool UpdateAnimation();

	void StartAnimation(BlTableCell cell, Vector2 endPosition);

	void EndAnimation();
}



//
public interface DataTableBaseInterface
{
	/// <summary>
	/// Init returns an IEnumerator, so its body only runs as it is iterated, for example as a Unity
	/// coroutine, and isDoneParsing is read apart from it.
	/// </summary>
	bool isDoneParsing
	{
		get;
	}

	// 현재 버전에 필요한 데이터를 요청한다.
	IEnumerator Init(int version = -777);
}
