/*
 * Stores item shop state: whether the ad banner is blocked, a purchase array of ten ints, and two
 * nested parts for active item effects (usingItem) and free tickets (freeTicket). WriteTo emits a
 * version int, the flag, the two nested blocks and then the array. ReadFrom dispatches on the
 * stored version to a chain in which each ReadFrom_VerN reads the lower layout and then its own
 * additions. Suspend, resume and awaken calls go only to the two nested parts.
 */
using UnityEngine;


using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Itemshop 마스터 데이터
/// </summary>
public class GameSaveDataGNBItemShop : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
private const int latestVersion = 3;
	private int version = latestVersion;

	// Item 구매 버튼
	public bool adBannerBlocked = false;
	public int[] purchaseList;

	public GameSaveDataGNBItemShopUsingItem usingItem = new GameSaveDataGNBItemShopUsingItem();
	public GameSaveDataGNBItemShopFreeTicket freeTicket = new GameSaveDataGNBItemShopFreeTicket();

	#region Constructors
	public GameSaveDataGNBItemShop()
	{
	}
	#endregion


	#region GameSaveDataManagerInterface 
	public void Initialize()
	{
		version = latestVersion;
		// Item 구매 버튼
		adBannerBlocked = false;
		usingItem.Initialize();
		freeTicket.Initialize();
		// Ten zeros. Saves of version 1 or 2 hold no purchase array, so they keep this.
		purchaseList	= new int[10];
	}//public void Initialize()

	/// <summary>
	/// adBannerBlocked and purchaseList survive an awaken reset.
	/// </summary>
	public void AwakenInitialize()
	{
		usingItem.AwakenInitialize();
		freeTicket.AwakenInitialize();
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

		destination.Write( adBannerBlocked );
		usingItem.WriteTo( destination );
		freeTicket.WriteTo(destination);
		destination.Write( purchaseList );

	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;
	
		// Reset first so any field the stored layout lacks keeps its default.
		Initialize();
	
		version = source.ReadInt();
		switch( version )	// 3
		{ 
		case 1:
			ReadFrom_Ver1( source );
			break ;
		case 2:
			if( !ReadFrom_Ver2( source ) )
			{
				readSuccess		= false;
			}
			break;
		case 3:
			if( !ReadFrom_Ver3( source ) )
			{
				readSuccess		= false;
			}
			break ;
		}//switch( version )

		// A newer version matches no case, keeps every default and reports failure. The version is
		// then set to the latest so the next write uses layout 3.
		if (version > latestVersion)
		{
			readSuccess = false;
		}
		version = latestVersion;

		return readSuccess;
	}//ReadFrom

	public bool ReadFrom_Ver3(BlMemoryStream source)
	{
		bool readSuccess = true;
		readSuccess = ReadFrom_Ver2(source);

		// The array takes whatever length the save holds, which need not be ten.
		purchaseList = source.ReadIntArray();
		return readSuccess;
	}//ReadFrom

	public bool ReadFrom_Ver2(BlMemoryStream source)
	{
		bool readSuccess = true;

		ReadFrom_Ver1( source );
		if( !usingItem.ReadFrom( source ) )
		{
			readSuccess = false;
		}
		if( !freeTicket.ReadFrom(source) )
		{
			readSuccess = false;
		}

		return readSuccess;
	}

	public bool ReadFrom_Ver1(BlMemoryStream source)
	{
		adBannerBlocked = source.ReadBool();

		return true;
	}//void ReadFrom

	public void OnSuspend()
	{
		usingItem.OnSuspend();
		freeTicket.OnSuspend();
	}
	public void OnResume()
	{
		usingItem.OnResume();
		freeTicket.OnResume();
	}
	#endregion
}//public class GameSaveDataGNBItemShop : GameSaveDataManagerInterface
