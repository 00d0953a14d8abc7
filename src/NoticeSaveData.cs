/*
 * Persists a list of notice records in their own file through a singleton manager. The manager
 * writes its own version and then the NoticeSaveData block, which adds its own version and the
 * record list. On load the manager reads its version and hands the stream to
 * NoticeSaveData.ReadFrom, which resets the list before reading. Records are found by name, and
 * records whose end date is more than a day past can be pruned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NoticeSaveData : INoticeSaveDataInterface, BlMemoryStreamHandler
{
	public List<NoticeSaveDataRecord> noticeList;
	public List<string> popupList = new List<string>();
	public List<NoticeSaveDataRecord> salePopupList = new List<NoticeSaveDataRecord>();
	private const int latestVersion = 1;
	private int version;
	public void Initialize()
	{
		this.version = 1;
		this.noticeList = new List<NoticeSaveDataRecord>();
	}
	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(this.version);
		destination.Write<NoticeSaveDataRecord>(this.noticeList);
	}
	/// <summary>
	/// Reads the version 1 layout when the stored version is 1 or higher and always returns true; a
	/// version of 0 or less leaves the empty list from Initialize.
	/// </summary>
	public bool ReadFrom(BlMemoryStream source)
	{
		this.Initialize();
		this.version = source.ReadInt();
		int num = 1;
		while (num <= this.version && num <= 1)
		{
			if (num == 1)
			{
				this.Version1Read(source);
			}
			num++;
		}
		this.version = 1;
		return true;
	}
	private void Version1Read(BlMemoryStream source)
	{
		this.noticeList = source.ReadBlMemoryStreamHandlerList<NoticeSaveDataRecord>();
	}
	public void Release()
	{
		this.noticeList.Clear();
		this.noticeList = null;
	}
	public bool CheckNotice(string noticeName)
	{
		return this.FindItem(noticeName) != null;
	}
	/// <summary>
	/// Returns the first record whose name CompareTo reports as equal, or null; Add does not reject
	/// duplicate names.
	/// </summary>
	public NoticeSaveDataRecord FindItem(string noticeName)
	{
		NoticeSaveDataRecord result = this.noticeList.Find(delegate(NoticeSaveDataRecord item)
		{
			return item.noticeName.CompareTo(noticeName) == 0;
		});
		return result;
	}
	public NoticeSaveDataRecord Add(string noticeName)
	{
		NoticeSaveDataRecord noticeSaveDataRecord = new NoticeSaveDataRecord();
		noticeSaveDataRecord.Initialize();
		noticeSaveDataRecord.noticeName = noticeName;
		this.noticeList.Add(noticeSaveDataRecord);
		return noticeSaveDataRecord;
	}
	public void Add(NoticeSaveDataRecord noticeItem)
	{
		this.noticeList.Add(noticeItem);
	}
	public string GetImageFilePath(string noticeName)
	{
		return string.Format("{0}/{1}.image", Application.persistentDataPath, noticeName);
	}
	/// <summary>
	/// Removes records whose endDate is more than one day before now. i-- re-checks the same index
	/// after a removal shifts the next record into it. A record that ended 18 hours ago is kept,
	/// and one that ended 30 hours ago is removed.
	/// </summary>
	public void ArrangeOldNotice()
	{
		DateTime utcNow = DateTime.UtcNow;
		for (int i = 0; i < this.noticeList.Count; i++)
		{
			NoticeSaveDataRecord noticeSaveDataRecord = this.noticeList[i];
			if ((utcNow - noticeSaveDataRecord.endDate).TotalDays > 1.0)
			{
				this.noticeList.Remove(noticeSaveDataRecord);
				i--;
			}
		}
	}
}
public class NoticeSaveDataManager : BlSingleton<NoticeSaveDataManager>
{
	public NoticeSaveData noticeData = new NoticeSaveData();
	private int version;
	private int latestVersion()
	{
		return 1;
	}
	private void Awake()
	{
		if (!this.FileExists())
		{
			this.FileInitialize();
		}
		else
		{
			this.FileLoad();
		}
	}
	public void EmptyFunction()
	{
	}
	public string FileName()
	{
		return "NoticeSaveData.dat";
	}
	public string FilePath()
	{
		string str = BlFileManager.PersistentDataPath();
		str += "/";
		str += this.FileName();
		return str;
	}
	public bool FileExists()
	{
		return BlFileManager.Exists(this.FilePath());
	}
	public void FileRemove()
	{
		if (this.FileExists())
		{
			BlFileManager.Remove(this.FilePath());
		}
	}
	/// <summary>
	/// The file holds this manager's version followed by NoticeSaveData's own version and list, so
	/// two version ints come before the records.
	/// </summary>
	public void FileSave()
	{
		if (this.FileExists())
		{
			this.FileRemove();
		}
		BlMemoryStream blMemoryStream = new BlMemoryStream();
		blMemoryStream.Write(this.version);
		this.noticeData.WriteTo(blMemoryStream);
		BlFileManager.Write(this.FilePath(), blMemoryStream);
	}
	/// <summary>
	/// Version1Read runs once for any stored version of 1 or more, and a version of 0 reads
	/// nothing.
	/// </summary>
	public void FileLoad()
	{
		BlMemoryStream source = BlFileManager.LoadAsMemoryStream(this.FilePath());
		this.version = source.ReadInt();
		for (int i = 1; i <= this.version; i++)
		{
			if (i == 1)
			{
				this.Version1Read(source);
			}
		}
		this.version = this.latestVersion();
	}
	public void FileInitialize()
	{
		this.version = this.latestVersion();
		this.noticeData.Initialize();
		this.FileSave();
	}
	/// <summary>
	/// Clears and drops the notice list, then destroys the singleton component.
	/// </summary>
	public void Release()
	{
		this.noticeData.Release();
		UnityEngine.Object.Destroy(BlSingleton<NoticeSaveDataManager>.Instance);
	}
	private void Version1Read(BlMemoryStream memoryStream)
	{
		this.noticeData.ReadFrom(memoryStream);
	}
}
