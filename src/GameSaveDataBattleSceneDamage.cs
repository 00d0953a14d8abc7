/*
 * Keeps a rolling record of recent damage values, each stamped with the UTC time it was added. Add
 * drops entries more than sixty seconds old and then appends, so the list stays short. WriteTo and
 * ReadFrom carry the list through the save stream as a version number, a count, and then one
 * damage and time pair per entry.
 */
using System;
using System.Collections.Generic;

public class GameSaveDataBattleSceneDamage : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
	private const int latestVersion = 1;
	private int version = latestVersion;

	// 최근 전투에서 준 데미지 기록 (기록 보관 시간이 지나면 지운다)
	private const double keepSeconds = 60.0;
	private List<GameSaveDataBattleSceneDamageItem> m_itemList = new List<GameSaveDataBattleSceneDamageItem>();

	public void Add(double damage)
	{
		DateTime now = DateTime.UtcNow;
		// Entries older than keepSeconds are pruned only here, so entries loaded from a save stay
		// until the next Add. For example, an entry stamped 61 seconds before now is removed, and
		// one stamped 59 seconds before is kept.
		m_itemList.RemoveAll( item => ( now - DateTime.FromBinary( item.generatedTime ) ).TotalSeconds > keepSeconds );

		// The item is a value type: each field is set on the local before the copy is added.
		GameSaveDataBattleSceneDamageItem newItem;
		newItem.damage = damage;
		newItem.generatedTime = now.ToBinary();
		m_itemList.Add( newItem );
	}

	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;

		m_itemList = new List<GameSaveDataBattleSceneDamageItem>();
	}//public void Initialize()

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

		destination.Write( m_itemList.Count );
		// The field order must match ReadFrom: a damage double, then a time long.
		for( int index = 0; index < m_itemList.Count; ++index )
		{
			destination.Write( m_itemList[ index ].damage );
			destination.Write( m_itemList[ index ].generatedTime );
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
			int count = source.ReadInt();
			for( int index = 0; index < count; ++index )
			{
				GameSaveDataBattleSceneDamageItem item;
				item.damage = source.ReadDouble();
				item.generatedTime = source.ReadLong();
				m_itemList.Add( item );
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
