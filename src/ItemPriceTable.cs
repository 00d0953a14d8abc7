/*
 * Builds a two-level lookup of item shop prices from ItemPrice.csv, first by market and then by
 * identifier. The parser handler makes one record per row, Add files it, and Get answers from the
 * finished dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Item shop entries by market and identifier (ItemShopType + 1).
/// </summary>
public class ItemPriceTable : DataTableBase<ItemPriceTable>
{
    #region Members
    private Dictionary<Market, Dictionary<int, ItemPriceData>> recordDictionary = new Dictionary<Market, Dictionary<int, ItemPriceData>>();
    #endregion

    #region Data Parsing
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            // Header row 0 is skipped. The market column is converted by enum name with
            // Enum.Parse, which throws on any name that Market does not define.
            ItemPriceData record = new ItemPriceData(
                    data.Read().ToInt32(),                                      // identifier
                    (Market)System.Enum.Parse(typeof(Market), data.Read()),     // market
                    data.Read().ToInt32(),                                      // order
                    data.Read().ToInt32());                                     // crystalPrice
            Add(record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_Shop/ItemPrice.csv";
    }
    #endregion

    #region Public Interface
    // An unknown market or identifier throws KeyNotFoundException.
    public ItemPriceData Get(Market market, int identifier)
    {
        return recordDictionary[market][identifier];
    }
    #endregion

    #region Functions
    private void Add(ItemPriceData record)
    {
        if (recordDictionary.ContainsKey(record.market) == false)
        {
            recordDictionary.Add(record.market, new Dictionary<int, ItemPriceData>());
        }
        // A second row with the same market and identifier makes Dictionary.Add throw.
        recordDictionary[record.market].Add(record.identifier, record);
    }
    #endregion
}
