using UnityEngine;

/// <summary>
/// One localized string: a name and its text.
/// </summary>
public class StringDataTableRecord
{
	// Public unique properties retrieved by csv elements from when Preload Start
	public string name { get; private set; }
	public string text { get; private set; }

	// Public constructor of record class, which should be accessed from DataTable class only

	public StringDataTableRecord(string _name, string _text)
	{
		name = _name;
		text = _text;
	}

	public void Log()
	{
		Debug.Log("Name : " + name + " Text : " + text);
	}
}
