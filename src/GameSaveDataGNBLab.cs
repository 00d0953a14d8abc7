/*
 * Saves whether the lab is open, plus five lab upgrade levels held as ObscuredInt. Opening is
 * latched: GNB_Lab_Opened sets the flag the first time the tier identifier reaches the threshold
 * taken from SystemDataTable's ContentsOpenLab value. After that it returns true whatever tier is
 * passed, until Initialize clears the flag.
 */
using UnityEngine;



using CodeStage.AntiCheat.ObscuredTypes;

public class GameSaveDataGNBLab : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
private const int latestVersion = 1;
	private int version = latestVersion;

	// 기본정보
	public bool gnb_lab_opened = false;
	public ObscuredInt[] GNB_Lab_UpgradeLevel;

	public int GNB_Lab_MinimumTierIdentifierToOpen()			{ return (int)BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.ContentsOpenLab ).value; }
	public bool GNB_Lab_Opened(int currentTierIdentifier)	
	{
		if( !gnb_lab_opened && currentTierIdentifier >= GNB_Lab_MinimumTierIdentifierToOpen() )
		{
			gnb_lab_opened = true;
		}
		return gnb_lab_opened; 
	}

	#region GameSaveDataManagerInterface 
	public void Initialize()
	{
		version = latestVersion;

		gnb_lab_opened = false;
		
		GNB_Lab_UpgradeLevel	= new ObscuredInt[]{ 0, 0, 0, 0, 0 };
		for( int index = 0; index < 5; ++index )
		{
			GNB_Lab_UpgradeLevel[ index ]	= 0;
		}
	}//public void Initialize()

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

		destination.Write( gnb_lab_opened );
		destination.Write( GNB_Lab_UpgradeLevel );
	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;
	
		Initialize();
	
		version = source.ReadInt();
		switch( version )	// 3
		{ 
		case 1:
			gnb_lab_opened = source.ReadBool();

			// The array takes the length stored in the save, which may differ from the five that
			// Initialize creates.
			GNB_Lab_UpgradeLevel		= source.ReadObscuredIntArray();
			break ;
		}//switch( version )
		// A newer version matches no case, so the lab stays closed with five zero levels and false
		// is returned.
		if (version > latestVersion)
		{
			readSuccess = false;
		}
		version = latestVersion;

		return readSuccess;
	}//void ReadFrom
	#endregion
    public void OnSuspend()
    {
    }
    public void OnResume()
    {
    }

}//public class GameSaveDataGNBLab : GameSaveDataManagerInterface
