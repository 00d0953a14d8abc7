/*
 * A singleton that owns one StatisticsDataBlock and saves it to a fixed file under the persistent
 * data path, with a separate backup file. Awake loads that file, or creates and saves zeroed data
 * when none exists. Update then adds each frame's delta time to play time. The category accessors
 * read through to whichever block is current, so swapping the block changes every category at
 * once.
 */
using UnityEngine;
using System.Text;

public class StatisticsDataManager : BlSingleton<StatisticsDataManager>
{
    #region 통계 관련 블락 관리자

    private StatisticsDataBlock _statisticDataBlock = new StatisticsDataBlock();

    public StatisticsDataUserInfo userInfoStatistics { get { return _statisticDataBlock.userInfoStatistics; } }
    public StatisticsDataBattleScene battleSceneStatistics { get { return _statisticDataBlock.battleSceneStatistics; } }
    public StatisticsDataHero heroStatistics { get { return _statisticDataBlock.heroStatistics; } }
    public StatisticsDataLab labStatistics { get { return _statisticDataBlock.labStatistics; } }
    public StatisticsDataFactory factoryStatistics { get { return _statisticDataBlock.factoryStatistics; } }
    public StatisticsDataImplant implantStatistics { get { return _statisticDataBlock.implantStatistics; } }
    public StatisticsDataItem itemStatistics { get { return _statisticDataBlock.itemStatistics; } }
    public StatisticsDataNPCInfo npcInfoStatistics { get { return _statisticDataBlock.npcInfoStatistics; } }
    public StatisticsDataAnalytics analyticsData { get { return _statisticDataBlock.analyticsData; } }
    public StatisticsDataTrophy trophyData { get { return _statisticDataBlock.trophyData; } } 
    #endregion

    public StatisticsDataBlock statisticDataBlock { get { return _statisticDataBlock; } }

    #region 파일 입출력 데이터
    private StringBuilder filePath;

    public string FileName()
    {
        return "ZapZombiesStasticsData.dat";
    }
    private string FileBackUpName()
    {
        return "ZapZombiesStasticsBackUpData.dat";
    }

    public string FilePath()
    {
        return FilePath(FileName());
    }
    private string FileBackUpPath()
    {
        return FilePath(FileBackUpName());
    }
    
    /// <summary>
    /// Reuses one StringBuilder by clearing its Length. ToString returns a separate string, so
    /// earlier results are unaffected. For example, "x.dat" gives PersistentDataPath() + "/x.dat".
    /// </summary>
    private string FilePath(string name)
    {
        if (filePath == null)
        {
            filePath = new StringBuilder();
        }
        else
        {
            filePath.Length = 0;
        }
        filePath.Append(BlFileManager.PersistentDataPath());
        filePath.Append("/");
        filePath.Append(name);
        
        return filePath.ToString();
    }
    
    public bool FileExists()
    {
        return FileExists(FilePath());
    }
    public bool FileBackUpExists()
    {
        return FileExists(FileBackUpPath());
    }

    private bool FileExists(string path)
    {
        return BlFileManager.Exists(path);
    }

    public void FileRemove()
    {
        if (FileExists())
        {
            BlFileManager.Remove(FilePath());
        }
    }
    public void FileBackUpRemove()
    {
        if (FileBackUpExists())
        {
            BlFileManager.Remove(FileBackUpPath());
        }
    }
    #endregion

 
    #region 파일 입출력 함수
    public void FileInitialize()
    {
        _statisticDataBlock.FileInitialize();
        FileSave();
    }
    public void AwakenFileInitialize()
    {
        _statisticDataBlock.AwakenFileInitialize();
        FileSave();
    }
    /// <summary>
    /// Deletes any existing file first, then writes the whole block serialized into a new memory
    /// stream.
    /// </summary>
    public void FileSave()
    {
        if (FileExists())
        {
            FileRemove();
        }
        
        BlMemoryStream memoryStreamData = new BlMemoryStream();
        _statisticDataBlock.FileSave(memoryStreamData);
        BlFileManager.Write(FilePath(), memoryStreamData);
    }
    public void FileBackUpSave()
    {
        if (FileBackUpExists())
        {
            FileBackUpRemove();
        }
        
        BlMemoryStream memoryStreamData = new BlMemoryStream();
        _statisticDataBlock.FileSave(memoryStreamData);
        BlFileManager.Write(FileBackUpPath(), memoryStreamData);
    }
    /// <summary>
    /// No existence check here, because Awake calls this only after FileExists returns true.
    /// </summary>
    public void FileLoad()
    {
        BlMemoryStream memoryStreamData = BlFileManager.LoadAsMemoryStream(FilePath());
        _statisticDataBlock.FileLoad(memoryStreamData);
    }
    public void FileBackUpLoad()
    {
        // When no backup exists, the current in-memory data is left unchanged.
        if (FileBackUpExists())
        {
            BlMemoryStream memoryStreamData = BlFileManager.LoadAsMemoryStream(FileBackUpPath());
            _statisticDataBlock.FileLoad(memoryStreamData);
        }
    }
    /// <summary>
    /// Replaces the block reference only. Nothing reaches disk until a save method runs.
    /// </summary>
    public void FileLoad(StatisticsDataBlock dataBlock)
    {
        _statisticDataBlock = dataBlock;
    }
    #endregion
    
    #region 유니티 펑션
    void Awake()
    {
        if (FileExists() == false)
        {
            FileInitialize();
        }
        else
        {
            FileLoad();
        }
    }

    void Update()
    {
        // Time.deltaTime is in seconds, so the play-time counters in userInfoStatistics accumulate
        // seconds.
        userInfoStatistics.SetPlayTime(Time.deltaTime);
    }
    #endregion
    
    // Debug!!
    public BlMemoryStream GetMemoryStreamFileData()
    {
        return BlFileManager.LoadAsMemoryStream(FilePath());
    }

    // Debug!!
    public void EmptryFunction()
    {
        
    }
}
