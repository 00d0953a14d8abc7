/*
 * Holds the skill cooldown setting and one GameSaveDataHeroRecord per slot, indexed by hero
 * identifier. WriteTo writes a version number and then delegates to each record's own versioned
 * block. ReadFrom reads the records back in the same slot order.
 */
using UnityEngine;

public class GameSaveDataHero : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
	private const int latestVersion = 1;
	// HeroScriptData.Identifier 가 1 부터 5 까지이므로 0 번 칸은 쓰지 않는다.
	private const int slotCount = 6;
	private int version = latestVersion;

	// 스킬 쿨타임을 셀지 여부 (튜토리얼에서 끈다)
	public bool enableCountSkillCooldown = true;
	private GameSaveDataHeroRecord[] m_records;

	public GameSaveDataHeroRecord Data(HeroScriptData.Identifier identifier)	{ return m_records[ (int)identifier ]; }

	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;

		enableCountSkillCooldown = true;
		m_records = new GameSaveDataHeroRecord[ slotCount ];
		// Slot 0 also gets a record, so every slot is written and read, and the stream layout
		// stays at six blocks.
		for( int index = 0; index < slotCount; ++index )
		{
			m_records[ index ] = new GameSaveDataHeroRecord();
			m_records[ index ].Initialize();
		}
	}//public void Initialize()

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

		// enableCountSkillCooldown is not written, so after loading it is always the true set by
		// Initialize.
		for( int index = 0; index < slotCount; ++index )
		{
			m_records[ index ].WriteTo( destination );
		}
	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;

		Initialize();

		version = source.ReadInt();
		switch( version )
		{
		case 1:
			for( int index = 0; index < slotCount; ++index )
			{
				// With &= one bad record makes the whole read false, but the loop still goes on to
				// read the remaining records.
				readSuccess &= m_records[ index ].ReadFrom( source );
			}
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
