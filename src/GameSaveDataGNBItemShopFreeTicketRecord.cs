/*
 * One free ticket entry, an item type identifier and how many tickets of it remain, stored with
 * its own version int ahead of the two values.
 */
using UnityEngine;



public class GameSaveDataGNBItemShopFreeTicketRecord : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
private const int latestVersion = 1;
	private int version = latestVersion;

	public int              identifier;
	public int              count;
	
	#region Constructors
	public GameSaveDataGNBItemShopFreeTicketRecord()
	{
	}
	#endregion

	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;

		identifier	= 0;
		count       = 0;
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );
		destination.Write( identifier );
		destination.Write( count );
	}//public void WriteTo

	/// <summary>
	/// A version above 1 returns false and leaves both fields at 0 from Initialize; the version is
	/// then reset to 1 for the next write.
	/// </summary>
	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;

		Initialize();

		version = source.ReadInt();
		if (version > latestVersion)
		{
			readSuccess = false;
		}
		switch( version )
		{ 
		case 1:	// latestVersion
			identifier		= source.ReadInt();
			count           = source.ReadInt();
			break ;
		}//switch( version )
		version = latestVersion;

		return readSuccess;
	}//public bool ReadFrom(BlMemoryStream source)

	public void OnSuspend()
	{
	}
	public void OnResume()
	{
	}
	#endregion
}
