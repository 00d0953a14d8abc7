/*
 * One active item effect: its identifier, whether it never expires, its effect value, its
 * remaining and total time, and whether it survives an awaken reset. It is written as a version
 * int followed by the six fields, and read by ReadFromVersion1 or ReadFromVersion2, where version
 * 2 only adds the awaken flag.
 */
using UnityEngine;



public class GameSaveDataGNBItemShopUsingItemRecord : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
private const int latestVersion = 2;
	private int version = latestVersion;

	public int		identifier;		// 스킬 식별자
	public bool		infinity;		// 무한정 사용
	public double	value;			// 효과 수치
	public double	remainingTime;
	public double totalPlayTime;
	public bool awakenDuration;

	#region Constructors
	public GameSaveDataGNBItemShopUsingItemRecord()
	{
	}
	#endregion

	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;

		identifier		= 0;
		infinity		= false;
		value			= 0;
		remainingTime	= 0;
		totalPlayTime	= 0;
		awakenDuration = false;
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);

		destination.Write(identifier);
		destination.Write(infinity);
		destination.Write(value);
		destination.Write(remainingTime);
		destination.Write(totalPlayTime);
		destination.Write(awakenDuration);
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;

		Initialize();

		version = source.ReadInt();
		// A newer version returns false and matches no case, leaving every field at its Initialize
		// default.
		if (version > latestVersion)
		{
			readSuccess = false;
		}
		switch( version )
		{ 
		case 1:
			// Version 1 saves load with awakenDuration false, so
			// GameSaveDataGNBItemShopUsingItem.AwakenInitialize drops them.
			ReadFromVersion1(source);
			break;
		case 2:
			ReadFromVersion2(source);
			break;

		}//switch( version )

		version = latestVersion;

		return readSuccess;
	}

	public void ReadFromVersion2(BlMemoryStream source)
	{
		ReadFromVersion1(source);

		awakenDuration = source.ReadBool();
	}

	public void ReadFromVersion1(BlMemoryStream source)
	{
		identifier = source.ReadInt();
		infinity = source.ReadBool();
		value = source.ReadDouble();
		remainingTime = source.ReadDouble();
		totalPlayTime = source.ReadDouble();
	}
	#endregion


	/// <summary>
	/// Infinite effects never lose time. Others can go below zero, and the owner removes them once
	/// remainingTime is 0 or less.
	/// </summary>
	public void ApplyTimeDifference(double timeDifference)
	{
		if (infinity)
			return;

		remainingTime -= timeDifference;
	}

	public void OnSuspend()
	{
	}
	public void OnResume()
	{
	}
}
