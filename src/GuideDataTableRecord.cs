using UnityEngine;

/// <summary>
/// One guide entry: a name and its localized text.
/// </summary>
public class GuideDataTableRecord
{
    // Public unique properties retrieved by csv elements from when Preload Start
    public string name { get; private set; }
    public string text { get; private set; }

    // Public constructor of record class, which should be accessed from DataTable class only

    public GuideDataTableRecord(string _name, string _text)
    {
        name = _name;
        text = _text;
    }

    public void Log()
    {
    }
}
