/*
 * Holds one hero's skill timers and flags as a versioned block. The parent hero save data writes
 * and reads this block inline. The float timers are stored as doubles in the stream.
 */
using UnityEngine;

public class GameSaveDataHeroRecord : BlMemoryStreamHandler
{
	private const int latestVersion = 1;
	private int version = latestVersion;

	// 영웅 한 명의 스킬 진행 상태
	public float skillRemainingCoolTime;
	public float skillRemainingPlayTime;
	public bool skillRemainingInfoReady;
	public bool skillResetReserved;
	// 드론 보상으로 스킬을 쓰기 전의 쿨타임 (스킬이 끝나면 되돌린다)
	public float skillBackupCoolTime;
	public bool skillCoolTimeBackedUp;

	/// <summary>
	/// Copies the current remaining cooldown and marks it as saved. Initialize clears both values.
	/// </summary>
	public void BackupSkillCoolTime()
	{
		skillBackupCoolTime = skillRemainingCoolTime;
		skillCoolTimeBackedUp = true;
	}

	public void Initialize()
	{
		version = latestVersion;

		skillRemainingCoolTime = 0f;
		skillRemainingPlayTime = 0f;
		skillRemainingInfoReady = false;
		skillResetReserved = false;
		skillBackupCoolTime = 0f;
		skillCoolTimeBackedUp = false;
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

		// Each float is widened to a double for the stream and narrowed back in ReadFrom. A float
		// survives that round trip exactly.
		destination.Write( (double)skillRemainingCoolTime );
		destination.Write( (double)skillRemainingPlayTime );
		destination.Write( skillRemainingInfoReady );
		destination.Write( skillResetReserved );
		destination.Write( (double)skillBackupCoolTime );
		destination.Write( skillCoolTimeBackedUp );
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		Initialize();

		version = source.ReadInt();
		switch( version )
		{
		case 1:
			skillRemainingCoolTime	= (float)source.ReadDouble();
			skillRemainingPlayTime	= (float)source.ReadDouble();
			skillRemainingInfoReady	= source.ReadBool();
			skillResetReserved		= source.ReadBool();
			skillBackupCoolTime		= (float)source.ReadDouble();
			skillCoolTimeBackedUp	= source.ReadBool();
			break;
		}
		// An unknown version that is not newer, such as 0, still returns true and leaves the
		// Initialize defaults. A newer version returns false.
		bool readSuccess = version <= latestVersion;
		version = latestVersion;
		return readSuccess;
	}
}
