using UnityEngine;

public class GameSaveDataDrone : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
	private const int latestVersion = 2;
	private int version = latestVersion;

	// 처음 한번 주는 광고 드론 보상을 받았는지 (각성해도 유지)
	public bool initialAdRewardReceived = false;

	// 다음 플레이 드론까지 흐른 시간 (초)
	public double droneAppearTime = 0;
	// 광고 드론이 나오지 않는 남은 시간 (초)
	public double adDroneNotAppearTime = 0;

	// 각성할 때 부른다. 처음 광고 보상 정보만 남기고 초기화한다.
	public void InitializeExceptInitialAdReward()
	{
		droneAppearTime = 0;
		adDroneNotAppearTime = 0;
	}

	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;

		initialAdRewardReceived = false;
		InitializeExceptInitialAdReward();
	}//public void Initialize()

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

		destination.Write( initialAdRewardReceived );
		destination.Write( droneAppearTime );
		destination.Write( adDroneNotAppearTime );
	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;

		Initialize();

		version = source.ReadInt();
		switch( version )
		{
		case 1:
			initialAdRewardReceived = source.ReadBool();
			break;
		case 2:
			initialAdRewardReceived = source.ReadBool();
			droneAppearTime = source.ReadDouble();
			adDroneNotAppearTime = source.ReadDouble();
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
