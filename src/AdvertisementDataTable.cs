/*
 * Loads advertisement rows of two integer columns into a list, either through the base table's
 * parsing of a fixed CSV path or at runtime from a URL via Reload. Both routes feed
 * DataParserEventHandler, which turns each row after the header into a record in file order. Get
 * indexes that list by position, so the enum value picks the row at that position rather than
 * matching a record's stored type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdvertisementDataTable : DataTableBase<AdvertisementDataTable>
{
    private List<AdvertisementDataTableRecord> recordList = new List<AdvertisementDataTableRecord>();

    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent
            , BlCSVParserRecord data, int sheetCount)
    {
        // Row 0 is the header and is skipped; C# evaluates arguments left to right, so each Read
        // takes the next column in file order.
        if (data.row >= 1)
        {
            // Retrieve csv element to create record class object, which is identical variable for Stage

            AdvertisementDataTableRecord record = new AdvertisementDataTableRecord(
                    data.Read().ToInt32()     // type
                    , data.Read().ToInt32()    // priority
                    );
            Add(record);
        }
    }

    protected override string DataFileName()
    {
        return @"ScriptData/TapZombie_System/AdControl.csv";
    }

    // ------------------------------ Public Interface ------------------------------
    public int Count()
    {
        return this.recordList.Count;
    }

    public AdvertisementDataTableRecord Get(AdvertisementDataTableRecord.Type type)
    {
        // Throws ArgumentOutOfRangeException when fewer rows were loaded than the index, e.g.
        // Vungle (2) with only two rows.
        var record = this.recordList[(int)type];
        return record;
    }

    private void Add(AdvertisementDataTableRecord record)
    {
        recordList.Add(record);
    }

    // ------------------------------ Loader ------------------------------
    public void Reload(string csvUrl)
    {
        StartCoroutine(ReloadCoroutine(csvUrl));
    }

    private IEnumerator ReloadCoroutine(string csvUrl)
    {
        // Initialized stays false while the download and parse run, and is set true afterwards
        // even when the request failed.
        Initialized = false;
        {
            WWW csvWWW = new WWW(csvUrl);
            yield return csvWWW;

            if (csvWWW.error == null)
            {
                // Records are cleared only after a successful download, so a failed request leaves
                // the previous data in place.
                recordList.Clear();

                BlCSVParser parser = BlCSVParser.Create();
                parser.Delegator += DataParserEventHandler;
                yield return StartCoroutine(
                    parser.ParseCSVTextAssetCoroutine(string.Empty, csvWWW.text)
                );
            }
        }
        Initialized = true;
    }
}
