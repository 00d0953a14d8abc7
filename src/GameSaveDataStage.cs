/*
 * Saves the stage progress: the tier, the wave, the boss flee state and its counters. The two
 * BossStageClearTryCount methods must be called in order: Begin starts the count at 1, and each
 * Retry adds one.
 */
using UnityEngine;

public class GameSaveDataStage : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
	private const int latestVersion = 1;
	private int version = latestVersion;

	public enum BossState
	{
		Normal,
		Flee,			// 보스를 피해서 일반 웨이브를 반복 중
		RetryBossStage,	// 피했던 보스 웨이브로 돌아간다
	}

	// 현재 진행 정보
	public int currentTier;
	public int currentWave;
	public BossState bossState;
	public int bossFleeWave;
	public int fleeStateContinuousWaveCount;
	// 보스 스테이지를 깨기까지 시도한 횟수
	private int bossStageClearTryCount;

	/// <summary>
	/// For example, Begin followed by two Retry calls leaves the count at 3.
	/// </summary>
	public void BossStageClearTryCount_BeginBossStage()	{ bossStageClearTryCount = 1; }
	public void BossStageClearTryCount_RetryBossStage()	{ ++bossStageClearTryCount; }

	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;

		// Tier and wave start at 1, and the flee and try counters start at 0.
		currentTier = 1;
		currentWave = 1;
		bossState = BossState.Normal;
		bossFleeWave = 0;
		fleeStateContinuousWaveCount = 0;
		bossStageClearTryCount = 0;
	}//public void Initialize()

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);

		destination.Write(currentTier);
		destination.Write(currentWave);
		// The enum is stored as its int value, and ReadFrom casts that int straight back.
		destination.Write((int)bossState);
		destination.Write(bossFleeWave);
		destination.Write(fleeStateContinuousWaveCount);
		destination.Write(bossStageClearTryCount);
	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;

		Initialize();

		version = source.ReadInt();
		switch( version )
		{
		case 1:
			currentTier = source.ReadInt();
			currentWave = source.ReadInt();
			bossState = (BossState)source.ReadInt();
			bossFleeWave = source.ReadInt();
			fleeStateContinuousWaveCount = source.ReadInt();
			bossStageClearTryCount = source.ReadInt();
			break;
		}
		if (version > latestVersion)
		{
			readSuccess = false;
		}
		version = latestVersion;

		return readSuccess;
	}//void ReadFrom

	public void OnSuspend()
	{
	}

	public void OnResume()
	{
	}
	#endregion
}
