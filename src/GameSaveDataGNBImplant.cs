/*
 * Saves the implant state: the bio chip balance, an open flag and a level for each of the 22
 * categories, and the order in which implants were opened. Value reads a category's effect from
 * the implant table only when that implant is open and has a level above 0. AttackMultiplier turns
 * the attack effect into a factor.
 */
using UnityEngine;

using System.Collections.Generic;

public class GameSaveDataGNBImplant : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
	private const int latestVersion = 1;
	// 임플란트는 모두 22개 (GNBDataTableImplant.Category 0 ~ 21)
	private const int implantCount = 22;
	private int version = latestVersion;

	// 각성으로 얻는 바이오칩
	public int bioChip;
	// 임플란트별 개방 여부와 레벨
	public bool[] openList;
	public int[] levelList;
	// 개방한 순서대로의 임플란트 번호
	public List<int> openImplant;

	/// <summary>
	/// The count comes from the opening order list, not from openList, so the two must be updated
	/// together.
	/// </summary>
	public int openCount { get { return openImplant.Count; } }

	public int GNB_Awaken_MinimumTierIdentifierToOpen()	{ return (int)BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.ContentsOpenAwaken ).value; }

	// 개방한 임플란트의 현재 레벨 효과 값. 개방하지 않았으면 0
	public double Value(GNBDataTableImplant.Category category)
	{
		int index = (int)category;
		// The open flag is checked first. A level of 0 or less also gives 0, even when the implant
		// is open.
		if( !openList[ index ] || levelList[ index ] <= 0 )
		{
			return 0.0;
		}
		return BlSingleton<GNBDataTableImplant>.Instance.Get( category, levelList[ index ] ).value;
	}

	/// <summary>
	/// For example, an open Attack_Damage implant whose table value is 0.25 gives 1.25. An implant
	/// that is not open gives 1.0.
	/// </summary>
	public double AttackMultiplier()	{ return 1.0 + Value( GNBDataTableImplant.Category.Attack_Damage ); }

	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;

		bioChip = 0;
		openList = new bool[ implantCount ];
		levelList = new int[ implantCount ];
		openImplant = new List<int>();
	}//public void Initialize()

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

		destination.Write( bioChip );
		destination.Write( openList );
		destination.Write( levelList );
		destination.Write( openImplant );
	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;

		Initialize();

		version = source.ReadInt();
		switch( version )
		{
		case 1:
			bioChip = source.ReadInt();
			// The lengths of the loaded arrays come from the stream, not from implantCount.
			openList = source.ReadBoolArray();
			levelList = source.ReadIntArray();
			openImplant = source.ReadIntList();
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
