/*
 * Tracks item effects in use, one record per item identifier, each with a remaining time unless it
 * is infinite. OnUpdate counts remaining time down by frame time. OnSuspend and OnResume use
 * lastSavedTime, a UTC DateTime.ToBinary value, to charge the time spent away. Records that run
 * out go through Remove, which also clears the matching entry on HeroSkillEffectBoard, and
 * AwakenInitialize keeps only records flagged to outlast an awaken.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Itemshop 마스터 데이터
/// </summary>
public class GameSaveDataGNBItemShopUsingItem : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
private const int latestVersion = 1;
	private int version = latestVersion;

	/// <summary>
	/// UTC time of the last write or suspend. ReadFrom restores it from the save, so an OnResume
	/// after loading charges the time since that save was written.
	/// </summary>
	private long lastSavedTime = 0;
	private List<GameSaveDataGNBItemShopUsingItemRecord> itemRecordList = null;

	#region Constructors
	public GameSaveDataGNBItemShopUsingItem()
	{
	}
	#endregion


	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;

		lastSavedTime = System.DateTime.UtcNow.ToBinary();
		itemRecordList = new List<GameSaveDataGNBItemShopUsingItemRecord>();
	}//public void Initialize()

	public void AwakenInitialize()
	{
		lastSavedTime = System.DateTime.UtcNow.ToBinary();
		for (int i = 0; i < itemRecordList.Count; ++i)
		{
			if (!itemRecordList[i].awakenDuration)
			{
				itemRecordList.RemoveAt(i);
				// Restarts the scan after a removal, so the loop begins again at index 0 and no
				// record is skipped.
				i = -1;
			}
		}
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

		// Stamped at write time so the saved value marks when the data was stored.
		lastSavedTime = System.DateTime.UtcNow.ToBinary();
		destination.Write(lastSavedTime);
		destination.Write( itemRecordList );
	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;

		Initialize();

		version = source.ReadInt();
		switch( version )
		{ 
		case 1:
			lastSavedTime = source.ReadLong();
			itemRecordList = source.ReadBlMemoryStreamHandlerList< GameSaveDataGNBItemShopUsingItemRecord >( out readSuccess );
			break ;
		}//switch( version )
		if (version > 1)
		{
			readSuccess = false;
		}
		version = latestVersion;

		return readSuccess;
	}//public bool ReadFrom(BlMemoryStream source)
	#endregion

	/// <summary>
	/// A new identifier gets a record with remainingTime and totalPlayTime both set to playTime.
	/// For an existing finite record only value is replaced and playTime is added to remainingTime:
	/// 30 s left plus 60 gives 90, and totalPlayTime stays as it was. An existing infinite record
	/// is left unchanged.
	/// </summary>
	public void Add(int itemIdentifier, bool infinity, double value, float playTime, bool awakenDuration)
	{
		GameSaveDataGNBItemShopUsingItemRecord record = Get(itemIdentifier);
		if (record == null)
		{
			record = new GameSaveDataGNBItemShopUsingItemRecord();
			record.Initialize();
			record.identifier = itemIdentifier;
			record.infinity = infinity;
			record.value = value;
			record.remainingTime = playTime;
			record.totalPlayTime = playTime;
			record.awakenDuration = awakenDuration;
			itemRecordList.Add(record);
		}
		else
		{
			if (!record.infinity)
			{
				record.value = value;
				record.remainingTime += playTime;
			}
		}
	}

	public GameSaveDataGNBItemShopUsingItemRecord Get(int itemIdentifier)
	{
		for (int i = 0, iMax = itemRecordList.Count; i < iMax; i++)
		{
			if (itemRecordList[i].identifier == itemIdentifier)
			{
				return itemRecordList[i];
			}
		}

		return null;
	}
	
	public List<GameSaveDataGNBItemShopUsingItemRecord> GetList()
	{
		return itemRecordList;
	}

	/// <summary>
	/// Goes through Remove(record) for each entry so every effect is also taken off
	/// HeroSkillEffectBoard.
	/// </summary>
	public void Remove()
	{
		while (itemRecordList.Count > 0)
			Remove(itemRecordList.FirstItem());
	}

	public void Remove(int itemIdentifier)
	{
		Remove(Get(itemIdentifier));
	}

	public void Remove(GameSaveDataGNBItemShopUsingItemRecord record)
	{
		if (record != null)
		{
			BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Remove(record.identifier);
			itemRecordList.Remove(record);
		}
	}
	
	public void OnUpdate()
	{
		for (int i = 0; i < itemRecordList.Count; ++i)
		{
			GameSaveDataGNBItemShopUsingItemRecord record = itemRecordList[i];
			if (!record.infinity)
			{
				record.remainingTime -= BlMonoBehaviourObjectManager.deltaTime;
				if (record.remainingTime <= 0)
				{
					Remove(record);
					// Steps back because Remove shifted the next record into this index.
					i--;
				}
			}
		}
	}


	public void OnSuspend()
	{
		lastSavedTime = System.DateTime.UtcNow.ToBinary();
	}
	public void OnResume()
	{
		// Seconds since lastSavedTime. If the clock shows no forward move, meaning zero or
		// negative, nothing is charged.
		double timeDifference = (float)(System.DateTime.UtcNow - System.DateTime.FromBinary(lastSavedTime)).TotalSeconds;
		if (timeDifference > 0)
		{
			for (int i = 0; i < itemRecordList.Count; ++i)
			{
				GameSaveDataGNBItemShopUsingItemRecord record = itemRecordList[i];

				record.ApplyTimeDifference(timeDifference);
				if (!record.infinity && record.remainingTime <= 0)
				{
					Remove(record);
					i--;
				}
			}
		}

		// ItemManager.CallAwake runs on every resume, whether or not any time was charged.
		BlSingleton<ItemManager>.Instance.CallAwake();
	}
}
