/*
 * Stores the factory's open flag and gold level in the save stream. Opening is decided lazily in
 * GNB_Factory_Opened: the current tier is compared with a threshold from the system table, and the
 * flag stays set once it is turned on.
 */
using UnityEngine;

public class GameSaveDataGNBFactory : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
	private const int latestVersion = 1;
	private int version = latestVersion;

	// 기본정보
	public bool Is_GNB_Factory_Open = false;
	public int gnb_factory_goldLevel;

	public int GNB_Factory_MinimumTierIdentifierToOpen()	{ return (int)BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.ContentsOpenMine ).value; }
	/// <summary>
	/// For example, if the table value is 10, tier 9 returns false and tier 10 sets the flag and
	/// returns true. After that, any tier, even 3, returns true without reading the table again.
	/// </summary>
	public bool GNB_Factory_Opened(int currentTierIdentifier)
	{
		// 한번 열리면 계속 열려 있다.
		if( !Is_GNB_Factory_Open && currentTierIdentifier >= GNB_Factory_MinimumTierIdentifierToOpen() )
		{
			Is_GNB_Factory_Open = true;
		}
		return Is_GNB_Factory_Open;
	}

	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;

		Is_GNB_Factory_Open = false;
		// Gold level starts at 1, not 0.
		gnb_factory_goldLevel = 1;
	}//public void Initialize()

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

		destination.Write( Is_GNB_Factory_Open );
		destination.Write( gnb_factory_goldLevel );
	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;

		Initialize();

		version = source.ReadInt();
		switch( version )
		{
		case 1:
			Is_GNB_Factory_Open = source.ReadBool();
			gnb_factory_goldLevel = source.ReadInt();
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
