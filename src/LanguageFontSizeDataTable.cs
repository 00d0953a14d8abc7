/*
 * Loads per-language font sizes from a CSV table into a dictionary keyed by language identifier.
 * Its static helpers wrap text in rich-text size tags, using the size for the player's saved
 * language. A lookup for an unknown language falls back to the English entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class LanguageFontSizeDataTable : DataTableBase<LanguageFontSizeDataTable>
{
	private Dictionary<string, LanguageFontSizeDataTableRecord> recordDictionary = new Dictionary<string, LanguageFontSizeDataTableRecord>();
	public LanguageFontSizeDataTable()
	{
	}
	protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data, int sheetCount)
	{
		// Row 0 is skipped. Each later row gives an identifier, read first, followed by one float
		// per size slot.
		if (data.row >= 1)
		{
			LanguageFontSizeDataTableRecord languageFontSizeDataTableRecord = new LanguageFontSizeDataTableRecord(data.Read());
			// Max is the slot count (six), so six sizes are read per row and stored under slot
			// numbers 0 to 5.
			int fontSizeSum = (int)LanguageFontSizeDataTableRecord.Type.Max;
			for (int fontSizeType = 0; fontSizeType < fontSizeSum; ++fontSizeType)
			{
				languageFontSizeDataTableRecord.AddData(fontSizeType, data.Read().ToFloat());
			}
			languageFontSizeDataTableRecord.Log();
			Add(languageFontSizeDataTableRecord);
		}
	}
	protected override string DataFileName()
	{
		return "ScriptData/TapZombie_System/LanguageFont.csv";
	}

	public int Count()
	{
		return recordDictionary.Count;
	}

	public LanguageFontSizeDataTableRecord Get(string languageIdentifier)
	{
		if (recordDictionary.ContainsKey(languageIdentifier))
		{
			return recordDictionary[languageIdentifier];
		}
		else
		{
			return null;
		}
	}

	public float GetFontSize(string languageIdentifier, FontSizeType type)
	{
		LanguageFontSizeDataTableRecord record = Get(languageIdentifier);

		if (record != null)
		{
			return record.FontSize(type);
		}

		record = Get("English");
		return record.FontSize(type);
	}

	private void Add(LanguageFontSizeDataTableRecord record)
	{
		// A repeated language identifier makes Dictionary.Add throw.
		recordDictionary.Add(record.languageIdentifier, record);
	}

	public static void SetFontSize(FontSizeType type, StringBuilder strBuilder)
	{
		string copyOriginal = strBuilder.ToString();
		// The builder is cleared and refilled with the wrapped original text, so the caller's
		// builder is changed in place.
		strBuilder.Length = 0;
		strBuilder.AppendFormat("<size={0}>{1}</size>", (int)BlSingleton<LanguageFontSizeDataTable>.Instance.GetFontSize(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.language, type), copyOriginal);
	}

	public static string SetFontSize(FontSizeType type, string strTarget)
	{
		// The float size is truncated, so 24.7 becomes <size=24>.
		return string.Format("<size={0}>{1}</size>", (int)BlSingleton<LanguageFontSizeDataTable>.Instance.GetFontSize(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.language, type), strTarget);
	}
}
