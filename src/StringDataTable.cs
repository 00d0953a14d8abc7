/*
 * Maps text keys to localized strings from a CSV chosen by the saved language setting, and lists
 * the languages that have string files. Records live in a dictionary keyed by name, so lookups are
 * direct and duplicate names are rejected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StringDataTable : DataTableBase<StringDataTable>
{
	private Dictionary<string, StringDataTableRecord> recordDictionary = new Dictionary<string, StringDataTableRecord>();

	/// <summary>
	/// The order must match LanguageType, since GetLanguageName indexes this array by the enum
	/// value.
	/// </summary>
	public string[] languageSet = { "ChineseSimplified", "ChineseTraditional", "English" };

	public enum LanguageType {ChineseSimplified = 0, ChineseTraditional, English, Max};

	private void Awake()
	{
	}

	// ------------------------------ Reload ------------------------------
	public IEnumerator Reload()
	{
		recordDictionary.Clear();

		Initialized = false;
		yield return StartCoroutine(Init());
	}
	// ------------------------------ CSV Data Parser ------------------------------
	protected override void DataParserEventHandler( BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
														BlCSVParserRecord data, int sheetCount )
	{
		if (data.row > 0) 
		{
			StringDataTableRecord record = new StringDataTableRecord(
				data.Read(), data.Read());

			Add(record);
		}
	}

	protected override string DataFileName()
	{
		string dataTableIndex = @"ScriptData/TapZombie_String/";
		dataTableIndex = dataTableIndex.Append(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.language);
		dataTableIndex = dataTableIndex.Append(".csv");

		return dataTableIndex;
	}

	protected override int SheetCount()
	{
		return 1; //primitive for single sheet - application
	}

	// ------------------------------ Public Interface ------------------------------
	private void Add(StringDataTableRecord record)
	{
		// Dictionary.Add throws ArgumentException when a name appears twice in the CSV.
		recordDictionary.Add(record.name, record);
	}

	public string Get(string name)
	{
		// Throws KeyNotFoundException for an unknown name.
		return recordDictionary[name].text;
	}

	public bool CheckAvailableLanguage(string language)
	{
		bool available = false;

		for( int i = 0; i < languageSet.Length; ++i )
		{
			// Culture-sensitive comparison; a result of 0 counts as a match.
			if (languageSet[i].CompareTo(language) == 0)
			{
				available = true;
				break;
			}
		}

		return available;
	}

	public string GetLanguageName(LanguageType type)
	{
		int index = (int)type;

		// An index past the array, such as LanguageType.Max (3), falls back to the first entry,
		// ChineseSimplified.
		if( index >= languageSet.Length )
		{
			return languageSet[0];
		}

		return languageSet[(int) type];
	}
}
