/*
 * Keeps a list of system records parsed from CSV, each built from an integer and a double. The
 * records can be replaced at run time from a downloaded CSV.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SystemDataTable : DataTableBase<SystemDataTable>
{
	private List<SystemDataTableRecord> recordList = new List<SystemDataTableRecord>();
	public SystemDataTable()
	{
	}
	protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data, int sheetCount)
	{
		if (data.row >= 1)
		{
			var record = new SystemDataTableRecord(data.Read().ToInt32(), data.Read().ToDouble());
			Add(record);
		}
	}
	protected override string DataFileName()
	{
		return "ScriptData/TapZombie_System/NewFrontier.csv";
	}

	public int Count()
	{
		return recordList.Count;
	}

	public SystemDataTableRecord Get(SystemDataTableRecord.Type type)
	{
		// Records are indexed by enum value, so CSV rows must appear in the enum's order. A value
		// past the end throws.
		return recordList[(int)type];
	}

	private void Add(SystemDataTableRecord record)
	{
		recordList.Add(record);
	}

	public void Reload(string csvUrl)
	{
		StartCoroutine(ReloadCoroutine(csvUrl));
	}

	private IEnumerator ReloadCoroutine(string csvUrl)
	{
		// Initialized stays false during the download. On a download error the old records are
		// kept, and Initialized is set back to true.
		Initialized = false;
		WWW csvWWW = new WWW(csvUrl);
		yield return csvWWW;

		if (csvWWW.error == null)
		{
			recordList.Clear();
			BlCSVParser parser = BlCSVParser.Create();
			parser.Delegator += DataParserEventHandler;

			yield return StartCoroutine(parser.ParseCSVTextAssetCoroutine(string.Empty, csvWWW.text, 0));
		}

		Initialized = true;
	}
}
