/*
 * Writes only a version number to the save stream and reads it back. There are no fields yet, so
 * ReadFrom only checks that the stored version is not newer than this code knows.
 */
using UnityEngine;

public class GameSaveDataCheat : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
	private const int latestVersion = 1;
	private int version = latestVersion;


	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;

	}//public void Initialize()

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;

		Initialize();

		version = source.ReadInt();
		switch( version )
		{
		case 1:
			// 저장할 치트 정보 없음
			break;
		}
		// A newer version returns false and leaves the Initialize defaults in place.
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
