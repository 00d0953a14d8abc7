/*
 * Holds one language's font sizes as a list of slot/size pairs that is searched linearly. A slot
 * with no entry returns 30.
 */
using System.Collections.Generic;
using UnityEngine;


public class LanguageFontSizeDataTableRecord
{
	public enum Type
	{
		Big_A,
		Big_B,
		Mid_A,
		Mid_B,
		Small_A,
		Small_B,
		Max,
	}
	/// <summary>
	/// Used by the table as its dictionary key.
	/// </summary>
	public string languageIdentifier { get; private set; }
	private List<SizeData> dataList;
	public LanguageFontSizeDataTableRecord(string _languageIdentifier)
	{
		this.languageIdentifier = _languageIdentifier;
		dataList = new List<SizeData>();
	}

	public void AddData(int type, float fontSize)
	{
		SizeData sizeData = new SizeData();
		// The int slot from the parser loop is cast to FontSizeType, so slot numbers must line up
		// with that enum.
		sizeData.type = (FontSizeType)type;
		sizeData.fontSize = fontSize;
		dataList.Add(sizeData);
	}

	public float FontSize(FontSizeType type)
	{
		SizeData sizeData = Data(type);

		if (sizeData != null)
		{
			return sizeData.fontSize;
		}

		return 30f;
	}

	private SizeData Data(FontSizeType type)
	{
		int count = dataList.Count;

		for (int i = 0; i < count; ++i)
		{
			if (dataList[i].type == type)
			{
				return dataList[i];
			}
		}

		return null;
	}

	public void Log()
	{
	}
	private class SizeData
	{
		public FontSizeType type;
		public float fontSize;
	}
}
