/*
 * Holds every part of the game's save data and turns it into, or rebuilds it from, one memory
 * stream. The constructor puts all parts into interfaceList in a fixed order. ToMemoryStream
 * writes the version int unencrypted, then the bytes from each part's WriteTo in that order,
 * encrypted with BlEncryptionAES.Encrypt256. InitializeWithMemoryStream reads the version,
 * decrypts the rest and resets the parts. It then walks a chain of ReadFromVerN methods, each
 * reading the lower layout and then the parts its own version adds. DataInitialize,
 * AwakenInitialize, OnResume and OnSuspend reset the parts or forward lifecycle calls to them, and
 * GameSaveDataHelper offers a bounds-checked list lookup.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
// Memory Management
using System.IO;

using BlStream = System.IO.Stream;
using BlStreamReader = System.IO.BinaryReader;
using BlStreamWriter = System.IO.BinaryWriter;

using BlMemoryStreamReader = System.IO.BinaryReader;
using BlMemoryStreamWriter = System.IO.BinaryWriter;

using BlFileStream = System.IO.FileStream;
using BlFileStreamReader = System.IO.BinaryReader;
using BlFileStreamWriter = System.IO.BinaryWriter;

using BlResource = UnityEngine.Object;


public class GameSaveDataBlock
{
// 리소스
	public GameSaveDataResource 		resource = new GameSaveDataResource();
	public GameSaveDataStage			stage = new GameSaveDataStage();
	public GameSaveDataGNBLab			gnb_lab = new GameSaveDataGNBLab();
	public GameSaveDataGNBFactory		gnb_factory		= new GameSaveDataGNBFactory();
	public GameSaveDataGNBHeroes		gnb_heroes		= new GameSaveDataGNBHeroes();
	public GameSaveDataHero				hero			= new GameSaveDataHero();

	public GameSaveDataGNBImplant		gnb_implant			= new GameSaveDataGNBImplant();
	public GameSaveDataGNBItemShop		gnb_itemShop		= new GameSaveDataGNBItemShop();
	public GameSaveDataGNBTrophy        gnb_trophy          = new GameSaveDataGNBTrophy();

	public GameSaveDataBattleSceneDamage gnb_battleSceneDamage = new GameSaveDataBattleSceneDamage();

	public GameSaveDataSystemInfo		systemInfo		= new GameSaveDataSystemInfo();
	public GameSaveDataGNBSetting		gnb_setting		= new GameSaveDataGNBSetting();
	public GameSaveDataDrone			drone			= new GameSaveDataDrone();
	public GameSaveDataAwaken			awaken			= new GameSaveDataAwaken();

	public GameSaveDataCheat			cheat			= new GameSaveDataCheat();
	public GameSaveDataTutorial			tutorial		= new GameSaveDataTutorial();
	public GameSaveDataEstimate         estimate         = new GameSaveDataEstimate();
	public GameSaveDataUpdating         updating         = new GameSaveDataUpdating();
	public GameSaveDataEventReward		eventReward		= new GameSaveDataEventReward();
	public GameSaveDataSocial			social			= new GameSaveDataSocial();
	public GameSaveDataStatistic		statistic		= new GameSaveDataStatistic();
	/// <summary>
	/// Its order is the byte order of a save. WriteTo output follows it, and ReadFromVer101 through
	/// ReadFromVer108 read the same parts in the same order, so a new part has to go at the end and
	/// be read by a new version step.
	/// </summary>
	private List<GameSaveDataManagerInterface> interfaceList =
			new List<GameSaveDataManagerInterface>();

	/// <summary>
	/// Is 0 on a new block until DataInitialize(true) or InitializeWithMemoryStream sets it, and
	/// ToMemoryStream writes whatever it holds.
	/// </summary>
	public int version { get; private set; }

    #region Construtors
    public GameSaveDataBlock()
    {
        // The first fifteen entries are the parts ReadFromVer101 reads. Each later entry matches
        // one later step: tutorial for 102, estimate for 104, and so on up to statistic for 108.
        GameSaveDataManagerInterface[] collection =
					{
						resource,
						stage,
						gnb_lab,
						gnb_factory,
	
						gnb_heroes,
						hero,

						gnb_implant,
						gnb_itemShop,
						gnb_trophy,

						gnb_battleSceneDamage,

						systemInfo,
						gnb_setting,
						drone,
						awaken,

						cheat,
						tutorial,
						estimate,
						updating,
						eventReward,
						social,
						statistic		
					};

        for (int i = 0; i < collection.Length; ++i)
        {
            interfaceList.Add(collection[i]);
        }
    }
    #endregion

    #region GameDataBlockedStorageInterface

    /// <summary>
    /// The same key goes to Encrypt256 in ToMemoryStream and to Decrypt256 in
    /// DecryptedMemoryStream, so the two sides have to keep using the same key.
    /// </summary>
    public string EncryptionKey()
    {
        return "TempEncryptionKey";
    }

    /// <summary>
    /// A save whose stored version is below this is not read; InitializeWithMemoryStream resets all
    /// data instead.
    /// </summary>
    private int ValidMinumumVersion()
    {
        return 101;
    }
    /// <summary>
    /// Stamped after every load and every full reset so the next ToMemoryStream writes the newest
    /// layout; it has to equal the highest case handled by InitializeWithMemoryStream.
    /// </summary>
    private int LatestVersion()
    {
        return 108;
    }

    public BlMemoryStream ToMemoryStream()
    {
        BlMemoryStream memoryStream = new BlMemoryStream();

        // The version goes first and unencrypted so InitializeWithMemoryStream can read it before
        // decrypting anything.
        memoryStream.Write(version);

        BlMemoryStream source = new BlMemoryStream();
		int iMax = interfaceList.Count;
        for (int i = 0; i < iMax; ++i)
        {
            interfaceList[i].WriteTo(source);
        }
        // Rewound so ReadBytes takes the parts' output from its start.
        source.Position = 0;

        memoryStream.Write(BlEncryptionAES.Encrypt256(source.ReadBytes(), EncryptionKey()));
        // Rewound so the caller reads from the version int on.
        memoryStream.Position = 0;

        return memoryStream;
    }

    public bool InitializeWithMemoryStream(BlMemoryStream memoryStream)
    {
        bool readSuccess = true;

        memoryStream.Position = 0;

        version = memoryStream.ReadInt();
        // Decryption runs before the version check, so an old version and a null decryption result
        // lead to the same full reset below.
        memoryStream = DecryptedMemoryStream(memoryStream);
        if (version < ValidMinumumVersion() || memoryStream == null)
        {
            // The reset stamps the latest version, so the block behaves like a fresh save;
            // StatisticsDataManager is also told to FileInitialize.
            DataInitialize(true);
            BlSingleton<StatisticsDataManager>.Instance.FileInitialize();
            return false;
        }
        else
        {
            // Every part is reset first because older layouts lack the later parts. For example, a
            // version 105 save reads the fifteen 101 parts plus tutorial, estimate and updating,
            // while eventReward, social and statistic keep these defaults.
            DataInitialize(false);
        }

        // A version above 108 matches no case. All parts keep their defaults and the call
        // returns false.
        switch (version)	// 3
        {
            case 101: readSuccess = ReadFromVer101(memoryStream); break;
			case 102: readSuccess = ReadFromVer102(memoryStream); break;
			case 103: readSuccess = ReadFromVer103(memoryStream); break;
			case 104: readSuccess = ReadFromVer104(memoryStream); break;
			case 105: readSuccess = ReadFromVer105(memoryStream); break;
			case 106: readSuccess = ReadFromVer106(memoryStream); break;
            case 107: readSuccess = ReadFromVer107(memoryStream); break;
            case 108: readSuccess = ReadFromVer108(memoryStream); break;
            default: readSuccess = false; break;

        }
        // After a load the block counts as the latest format, so the next save is written in the
        // current layout.
        version = LatestVersion();

        return readSuccess;
	}

    /// <summary>
    /// Each ReadFromVerN runs the step below it first, then reads the parts its version adds.
    /// readSuccess only ever goes from true to false, and reading continues after a part fails.
    /// </summary>
    private bool ReadFromVer108(BlMemoryStream memoryStream)
    {
        bool readSuccess = true;

        readSuccess = ReadFromVer107(memoryStream);

        if (!statistic.ReadFrom(memoryStream))
        {
            readSuccess = false;
        }

        return readSuccess;
    }

    private bool ReadFromVer107(BlMemoryStream memoryStream)
    {
        bool readSuccess = true;

        readSuccess = ReadFromVer106(memoryStream);

        if (!social.ReadFrom(memoryStream))
        {
            readSuccess = false;
        }

        return readSuccess;
    }

    private bool ReadFromVer106(BlMemoryStream memoryStream)
    {
        bool readSuccess = true;

		readSuccess = ReadFromVer105( memoryStream );

		if(!eventReward.ReadFrom(memoryStream))
		{
			readSuccess = false;
		}

        return readSuccess;
	}

    private bool ReadFromVer105(BlMemoryStream memoryStream)
    {
        bool readSuccess = true;

		readSuccess = ReadFromVer104( memoryStream );

        if(!updating.ReadFrom(memoryStream))
        {
            readSuccess = false;
        }


        return readSuccess;
	}

    private bool ReadFromVer104(BlMemoryStream memoryStream)
    {
        bool readSuccess = true;

		readSuccess = ReadFromVer103( memoryStream );

        if(!estimate.ReadFrom(memoryStream))
        {
            readSuccess = false;
        }

        return readSuccess;
	}

    /// <summary>
    /// Reads nothing beyond the version 102 layout.
    /// </summary>
    private bool ReadFromVer103(BlMemoryStream memoryStream)
    {
        bool readSuccess = true;

		readSuccess = ReadFromVer102( memoryStream );


        return readSuccess;
	}

    private bool ReadFromVer102(BlMemoryStream memoryStream)
    {
        bool readSuccess = true;

		readSuccess = ReadFromVer101( memoryStream );

        if(!tutorial.ReadFrom(memoryStream))
        {
            readSuccess = false;
        }

        return readSuccess;
	}

	/// <summary>
	/// Reads the fifteen parts that every supported version starts with, in interfaceList order. A
	/// failing part clears the result, but the parts after it are still read.
	/// </summary>
	private bool ReadFromVer101(BlMemoryStream memoryStream)
	{
		bool readSuccess = true;
		
		// 리소스
		if( !resource.ReadFrom(memoryStream) )
		{
			readSuccess = false;
		}
		if( !stage.ReadFrom(memoryStream) )
		{
			readSuccess = false;
		}
		if( !gnb_lab.ReadFrom(memoryStream) )
		{
			readSuccess = false;
		}
		if( !gnb_factory.ReadFrom(memoryStream) )
		{
			readSuccess = false;
		}

		if( !gnb_heroes.ReadFrom(memoryStream) )
		{
			readSuccess = false;
		}
		if( !hero.ReadFrom(memoryStream) )
		{
			readSuccess = false;
		}

		if( !gnb_implant.ReadFrom(memoryStream) )
		{
			readSuccess = false;
		}
		if( !gnb_itemShop.ReadFrom(memoryStream) )
		{
			readSuccess = false;
		}
        if( !gnb_trophy.ReadFrom(memoryStream) )
        {
            readSuccess = false;
        }

        if( !gnb_battleSceneDamage.ReadFrom(memoryStream) )
        {
            readSuccess = false;
        }

		if( !systemInfo.ReadFrom(memoryStream) )
		{
			readSuccess = false;
		}
		if( !gnb_setting.ReadFrom(memoryStream) )
		{
			readSuccess = false;
		}
		if( !drone.ReadFrom(memoryStream) )
		{
			readSuccess = false;
		}
		if (!awaken.ReadFrom(memoryStream))
		{
			readSuccess = false;
		}
		if( !cheat.ReadFrom(memoryStream) )
		{
			readSuccess = false;
		}

		return readSuccess;
	}
	/// <summary>
	/// Called right after the version int has been read, so ReadBytes takes the encrypted bytes
	/// that follow it. A null from Decrypt256 is passed back as null, which the caller treats like
	/// an unsupported version.
	/// </summary>
	private BlMemoryStream DecryptedMemoryStream(BlMemoryStream memoryStream)
	{
		BlMemoryStream source = new BlMemoryStream();

        byte[] data = BlEncryptionAES.Decrypt256(memoryStream.ReadBytes(), EncryptionKey());
        if (data == null)
            return null;

        source.Write(data);
        source.Position = 0;
        return source;
    }

    /// <summary>
    /// With includeVersion false the stored version is kept, which InitializeWithMemoryStream needs
    /// in order to choose the read step.
    /// </summary>
    public void DataInitialize(bool includeVersion)
    {
        if (includeVersion)
        {
            version = LatestVersion();
        }
        int iMax = interfaceList.Count;
        for (int i = 0; i < iMax; ++i)
        {
            interfaceList[i].Initialize();
        }
    }

    /// <summary>
    /// Resets only some of the data and stamps the latest version. resource uses Initialize(false),
    /// drone skips its initial ad reward, and the item shop and social use their own
    /// AwakenInitialize. Parts not named here, such as gnb_trophy, gnb_setting, awaken and
    /// statistic, keep their values.
    /// </summary>
    public void AwakenInitialize()
    {
        version = LatestVersion();

        resource.Initialize(false);
        stage.Initialize();
		gnb_lab.Initialize();
        gnb_factory.Initialize();
        gnb_heroes.Initialize();
        hero.Initialize();

		gnb_battleSceneDamage.Initialize();

		drone.InitializeExceptInitialAdReward();

		gnb_itemShop.AwakenInitialize();

        social.AwakenInitialize();
	}

	/// <summary>
	/// Forwards to every part in interfaceList order; OnSuspend below does the same.
	/// </summary>
	public void OnResume()
	{
		int iMax = interfaceList.Count;
		for (int i = 0; i < iMax; ++i)
		{
			interfaceList[i].OnResume();
		}
	}

	public void OnSuspend()
	{
		int iMax = interfaceList.Count;
		for (int i = 0; i < iMax; ++i)
		{
			interfaceList[i].OnSuspend();
		}
	}
	#endregion
}


// Helper
public static class GameSaveDataHelper
{
	/// <summary>
	/// Only the upper bound is checked. A null list, or an index at or past Count, gives
	/// defaultData: index 2 on a two-element list returns defaultData.
	/// </summary>
	public static T GetData< T >( int index, IList< T > list, T defaultData )
	{
		T result	= defaultData;

		if( list != null && index < list.Count )
		{
			result	= list[ index ];
		}

		return result;
	}//public static T GetData< T >( int index, IList< T > list, T defaultData )
}
