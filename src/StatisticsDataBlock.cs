/*
 * Owns one instance of each statistics section and drives them as a group through a shared
 * interface list. The constructor puts the same section objects into interfaceList, so the loops
 * in FileInitialize, AwakenFileInitialize, FileSave and FileLoad act on the public fields that
 * callers also use directly. A save holds the block version followed by each section's own version
 * and data. A load accepts only the exact block version.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// 통계 데이터 전체. 파일에는 블록 버전 다음에 각 통계를 interfaceList 순서대로 쓴다.
/// </summary>
public class StatisticsDataBlock
{
	public StatisticsDataUserInfo		userInfoStatistics		= new StatisticsDataUserInfo();
	public StatisticsDataBattleScene	battleSceneStatistics	= new StatisticsDataBattleScene();
	public StatisticsDataHero			heroStatistics			= new StatisticsDataHero();
	public StatisticsDataLab			labStatistics			= new StatisticsDataLab();
	public StatisticsDataFactory		factoryStatistics		= new StatisticsDataFactory();
	public StatisticsDataImplant		implantStatistics		= new StatisticsDataImplant();
	public StatisticsDataItem			itemStatistics			= new StatisticsDataItem();
	public StatisticsDataNPCInfo		npcInfoStatistics		= new StatisticsDataNPCInfo();
	public StatisticsDataAnalytics		analyticsData			= new StatisticsDataAnalytics();
	public StatisticsDataTrophy			trophyData				= new StatisticsDataTrophy();

	private List<StatisticsDataInterface> interfaceList = new List<StatisticsDataInterface>();

	private const int latestVersion = 1;

	#region Construtors
	public StatisticsDataBlock()
	{
		// 쓰는 순서이자 읽는 순서. 새 통계는 끝에 붙이고 버전을 올린다.
		StatisticsDataInterface[] collection =
					{
						userInfoStatistics,
						battleSceneStatistics,
						heroStatistics,
						labStatistics,
						factoryStatistics,
						implantStatistics,
						itemStatistics,
						npcInfoStatistics,
						analyticsData,
						trophyData
					};
		interfaceList.AddRange(collection);
	}
	#endregion

	#region 파일 입출력
	public void FileInitialize()
	{
		for (int i = 0; i < interfaceList.Count; ++i)
		{
			interfaceList[i].Initialize();
		}
	}

	public void AwakenFileInitialize()
	{
		for (int i = 0; i < interfaceList.Count; ++i)
		{
			interfaceList[i].AwakenInitialize();
		}
	}

	public void FileSave(BlMemoryStream destination)
	{
		// Writes the block constant rather than a stored value, so each save carries the current
		// block version.
		destination.Write(latestVersion);
		for (int i = 0; i < interfaceList.Count; ++i)
		{
			interfaceList[i].WriteTo(destination);
		}
	}

	public void FileLoad(BlMemoryStream source)
	{
		// Rewinds first so loading starts at the block version, whatever the stream position was.
		source.SeekToBegin();
		int readedVersion = source.ReadInt();
		// 모르는 버전이면 읽지 않고 초기값으로 둔다.
		if (readedVersion != latestVersion)
		{
			FileInitialize();
			return;
		}
		for (int i = 0; i < interfaceList.Count; ++i)
		{
			interfaceList[i].ReadFrom(source);
		}
	}
	#endregion
}
