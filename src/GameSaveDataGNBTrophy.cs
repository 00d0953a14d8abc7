/*
 * Saves progress for fifteen trophies: a current level, a rewarded level, and a
 * GameSaveDataGNBTrophyItem holding a double value for each. Initialize starts every level at 1,
 * every rewarded level at 0 and every value at 0. WriteTo emits the version, the two int arrays
 * and then exactly fifteen item blocks, each carrying its own version.
 */
using UnityEngine;


public class GameSaveDataGNBTrophy : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
	private const int latestVersion = 1;
	/// <summary>
	/// Fixes how many item blocks WriteTo writes and ReadFrom reads, separately from the stored
	/// array lengths, so changing it breaks reading of existing saves.
	/// </summary>
	private const int itemCount = 15;
	private int version = latestVersion;

	public int[] levelArray;
	public int[] rewardedLevelArray;

	public GameSaveDataGNBTrophyItem[] itemValueArray;

    #region GameSaveDataManagerInterface 
    public void Initialize()
    {
		version = latestVersion;

		levelArray = new int[itemCount];
		rewardedLevelArray = new int[itemCount];
		itemValueArray = new GameSaveDataGNBTrophyItem[itemCount];
		for(int index = 0; index < itemCount; ++index)
		{
			levelArray[index] = 1;
			rewardedLevelArray[index] = 0;
			itemValueArray[index] = new GameSaveDataGNBTrophyItem();
			itemValueArray[index].Initialize();
		}
	}//public void Initialize()

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);

		destination.Write(levelArray);
		destination.Write(rewardedLevelArray);
		for( int index = 0; index < itemCount; ++index )
		{
			itemValueArray[ index ].WriteTo(destination);
		}

	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;
	
		Initialize();
	
		version = source.ReadInt();
		switch( version )	// 3
		{ 
		case 1:
			levelArray = source.ReadIntArray();
			rewardedLevelArray = source.ReadIntArray();
			// Reads into the fifteen items Initialize created, and each item's ReadFrom resets it
			// first.
			for (int index = 0; index < itemCount; ++index)
			{
				if (!itemValueArray[index].ReadFrom(source))
				{
					readSuccess = false;
				}
			}
			break;
		}
		// A newer version skips every case, so all arrays keep their Initialize defaults and false
		// is returned.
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

/// <summary>
/// One trophy's stored value, written as a version int followed by the double.
/// </summary>
public class GameSaveDataGNBTrophyItem : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
	private const int latestVersion = 1;
	private int version = latestVersion;

	public double value;

	public void Initialize()
	{
		version = latestVersion;

		value = 0;
	}//public void Initialize()

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);
		destination.Write(value);
	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;
	
		Initialize();
	
		version = source.ReadInt();
		// A newer version returns false and leaves value at 0.
		if (version > latestVersion)
		{
			readSuccess = false;
		}
		switch( version )	// 3
		{ 
		case 1:
			value = source.ReadDouble();
			break;
		}
		version = latestVersion;

		return readSuccess;
	}
	public void OnSuspend()
	{
	}
	public void OnResume()
	{
	}
}
