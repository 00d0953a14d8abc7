/*
 * Keeps free item tickets as one record per item type identifier, plus a running total. Add,
 * UsedTicket and Remove change the matching record and totalTicketCount together, so the total
 * stays equal to the sum of the record counts. On reads of versions 2 and 3 the total is rebuilt
 * from the loaded records rather than taken from the save. GetFirstFreeTicketGift grants a
 * one-time starter set, guarded by a saved flag.
 */
using UnityEngine;

using System.Collections.Generic;

public class GameSaveDataGNBItemShopFreeTicket : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
private const int latestVersion = 3;
	private int version = latestVersion;

	/// <summary>
	/// Holds at most one record per identifier, because Add merges into the record Get finds. It is
	/// null until Initialize runs.
	/// </summary>
	private List<GameSaveDataGNBItemShopFreeTicketRecord>		itemRecordList = null;
	public int totalTicketCount { get; private set; }
	/// <summary>
	/// Set once the starter gift has been given. It is saved from version 3 on, so earlier saves
	/// load it as false.
	/// </summary>
	private bool bGetFirstFreeTicket = false;
	#region Constructors
	public GameSaveDataGNBItemShopFreeTicket()
	{
	}
	#endregion

	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;
		itemRecordList = new List<GameSaveDataGNBItemShopFreeTicketRecord>();
		totalTicketCount = 0;
		bGetFirstFreeTicket = false;
	}

	public void AwakenInitialize()
	{

	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );
		// The order here has to match case 3 of ReadFrom: version, records, total, then the gift
		// flag.
		destination.Write( itemRecordList );
		destination.Write( totalTicketCount );
		destination.Write(bGetFirstFreeTicket);
	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;

		Initialize();

		version = source.ReadInt();
		switch( version )
		{ 
		case 1:
			itemRecordList = source.ReadBlMemoryStreamHandlerList< GameSaveDataGNBItemShopFreeTicketRecord >( out readSuccess );
			break ;
		case 2:
			itemRecordList = source.ReadBlMemoryStreamHandlerList<GameSaveDataGNBItemShopFreeTicketRecord>(out readSuccess);
			// The stored total is read only to move past it, then recomputed from the records;
			// counts of 2 and 1 give 3.
			totalTicketCount = source.ReadInt();
			totalTicketCount = 0;
			for (int i = 0, iLength = itemRecordList.Count; i < iLength; ++i)
			{
				totalTicketCount += itemRecordList[i].count;
			}
			break;
		case 3:
			itemRecordList = source.ReadBlMemoryStreamHandlerList<GameSaveDataGNBItemShopFreeTicketRecord>(out readSuccess);
			totalTicketCount = source.ReadInt();
			totalTicketCount = 0;
			for (int i = 0, iLength = itemRecordList.Count; i < iLength; ++i)
			{
				totalTicketCount += itemRecordList[i].count;
			}
			bGetFirstFreeTicket = source.ReadBool();
			break;
		}//switch( version )

		if (version > latestVersion)
		{
			readSuccess = false;
		}

		version = latestVersion;

		return readSuccess;
	}//public bool ReadFrom(BlMemoryStream source)
    #endregion
	/// <summary>
	/// Creates a record for a new identifier or adds to the existing one, and the total grows by
	/// the same count.
	/// </summary>
	public void Add(int itemTypeIdentifier, int count)
	{
		GameSaveDataGNBItemShopFreeTicketRecord record = Get(itemTypeIdentifier);
		if (record == null)
		{
			record = new GameSaveDataGNBItemShopFreeTicketRecord();
			record.Initialize();
			record.identifier = itemTypeIdentifier;
			itemRecordList.Add(record );
		}

		record.count += count;
		totalTicketCount += count;
	}

	private GameSaveDataGNBItemShopFreeTicketRecord Get( int itemTypeIdentifier )
	{
		for( int index = 0, max = itemRecordList.Count; index < max; ++index )
		{
			if( itemRecordList[ index ].identifier == itemTypeIdentifier )
			{
				return itemRecordList[ index ];
			}
		}
		return null;
	}

	public int GetTicketCount(int itemTypeIdentifier)
	{
		GameSaveDataGNBItemShopFreeTicketRecord record = Get( itemTypeIdentifier );
		if( record != null )
		{
			return record.count;
		}
		return 0;
	}

	public int GetTicketCount()
	{
		return totalTicketCount;
	}

	/// <summary>
	/// Unknown identifiers are ignored. When a count reaches 0 the record is dropped, and Remove
	/// subtracts nothing more because the count is no longer positive. For example, count 1 with
	/// total 4 ends with no record and a total of 3.
	/// </summary>
	public void UsedTicket(int itemTypeIdentifier)
	{
		GameSaveDataGNBItemShopFreeTicketRecord record = Get( itemTypeIdentifier );
		if( record != null )
		{
			record.count--;
			totalTicketCount--;

			if( record.count <= 0 )
			{
				Remove( record );
			}
		}
	}

	public void Remove(int itemTypeIdentifier)
	{
		Remove( Get( itemTypeIdentifier ) );
	}

	/// <summary>
	/// Subtracts only a positive remaining count from the total before taking the record out of the
	/// list.
	/// </summary>
	public void Remove(GameSaveDataGNBItemShopFreeTicketRecord record)
	{
		if (record != null)
		{
			if (record.count > 0)
			{
				totalTicketCount -= record.count;
			}
			itemRecordList.Remove(record);
		}
	}

	/// <summary>
	/// True when any record exists, whatever its count.
	/// </summary>
	public bool CheckTicket()
	{
		bool ticket = false;
		if (itemRecordList.Count > 0)
			ticket = true;

		return ticket;
	}

	public void OnSuspend()
	{
	}
	public void OnResume()
	{
	}

	/// <summary>
	/// Acts only while the list is empty and the flag is unset. It adds one ticket each for
	/// identifiers 8, 3 and 9, leaving the total at 3, and sets the flag so later calls do nothing
	/// until Initialize clears it.
	/// </summary>
	public void GetFirstFreeTicketGift()
	{
		if (itemRecordList.Count == 0 && !bGetFirstFreeTicket)
		{
			Add(8, 1);
			Add(3, 1);
			Add(9, 1);
			bGetFirstFreeTicket = true;
		}
	}
}
