/*
 * Holds the per-hero open flags and the weapon and skill levels in arrays indexed by the hero
 * identifier. Slot 0 is left unused. Initialize sets every used level to 1 and opens Jason, and
 * ReadFrom replaces all three arrays with what the stream holds.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class GameSaveDataGNBHeroes : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
	private const int latestVersion = 1;
	// HeroScriptData.Identifier 가 1 부터 5 까지이므로 0 번 칸은 쓰지 않는다.
	private const int slotCount = 6;
	private int version = latestVersion;

	public bool[] gnb_heroes_opened;
	public ObscuredInt[] gnb_heroes_weaponLevel;
	public ObscuredInt[] gnb_heroes_skillLevel;

	/// <summary>
	/// Counting starts at index 1 so that the unused slot 0 is never counted. The loop bound is the
	/// array's own length, which after ReadFrom is the saved length rather than slotCount.
	/// </summary>
	public int gnb_heroes_openedCount()
	{
		int count = 0;
		for( int index = 1; index < gnb_heroes_opened.Length; ++index )
		{
			if( gnb_heroes_opened[ index ] ) ++count;
		}
		return count;
	}

	/// <summary>
	/// The weapon level is used as the hero level. The ObscuredInt converts implicitly to int on
	/// return.
	/// </summary>
	public int HeroLevel(HeroScriptData.Identifier identifier)	{ return gnb_heroes_weaponLevel[ (int)identifier ]; }

	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;

		gnb_heroes_opened		= new bool[ slotCount ];
		gnb_heroes_weaponLevel	= new ObscuredInt[ slotCount ];
		gnb_heroes_skillLevel	= new ObscuredInt[ slotCount ];
		// Slot 0 keeps level 0, and every other slot starts at level 1.
		for( int index = 1; index < slotCount; ++index )
		{
			gnb_heroes_weaponLevel[ index ]	= 1;
			gnb_heroes_skillLevel[ index ]	= 1;
		}
		// 제이슨은 처음부터 열려 있다.
		gnb_heroes_opened[ (int)HeroScriptData.Identifier.Jason ] = true;
	}//public void Initialize()

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

		destination.Write( gnb_heroes_opened );
		destination.Write( gnb_heroes_weaponLevel );
		destination.Write( gnb_heroes_skillLevel );
	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;

		Initialize();

		version = source.ReadInt();
		switch( version )
		{
		case 1:
			// These arrays replace the ones Initialize built, so their lengths and slot 0 come
			// from the saved data.
			gnb_heroes_opened		= source.ReadBoolArray();
			gnb_heroes_weaponLevel	= source.ReadObscuredIntArray();
			gnb_heroes_skillLevel	= source.ReadObscuredIntArray();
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
