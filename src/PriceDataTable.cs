/*
 * Loads Price.csv into a lookup of crystal packages keyed by market and then by identifier. Each
 * row becomes a PriceDataTableRecord, and Add files it under its market, creating the inner
 * dictionary the first time that market appears. Get reads the records back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Crystal packages (in-app purchases) by market and identifier; identifier is CrystalType + 1.
/// </summary>
public class PriceDataTable : DataTableBase<PriceDataTable>
{
    #region Members
    private Dictionary<Market, Dictionary<int, PriceDataTableRecord>> recordDictionary = new Dictionary<Market, Dictionary<int, PriceDataTableRecord>>();
    #endregion

    #region Data Parsing
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        // Row 0 is the header. The twelve columns are read in order, so a reordered sheet shifts
        // every value into the wrong field.
        if (data.row >= 1)
        {
            // eventValid is true for any nonzero integer. The market text is converted by enum
            // name and throws if Market has no such member.
            PriceDataTableRecord record = new PriceDataTableRecord(
                    data.Read().ToInt32(),                                      // identifier
                    (Market)System.Enum.Parse(typeof(Market), data.Read()),     // market
                    data.Read(),                                                // id
                    data.Read().ToFloat(),                                      // price
                    data.Read().ToFloat(),                                      // usd
                    data.Read().ToInt32(),                                      // crystalAmountFinal
                    data.Read().ToFloat(),                                      // crystalBonusRate
                    data.Read().ToInt32(),                                      // order
                    data.Read().ToInt32() != 0,                                 // eventValid
                    data.Read().ToInt32(),                                      // tagIdentifier
                    data.Read().ToInt32(),                                      // eventCrystalBonusAmount
                    data.Read().ToFloat());                                     // eventRate
            Add(record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_Shop/Price.csv";
    }
    #endregion

    #region Public Interface
    // An unknown market or identifier throws KeyNotFoundException.
    public PriceDataTableRecord Get(Market market, int identifier)
    {
        return recordDictionary[market][identifier];
    }
    #endregion

    #region Functions
    private void Add(PriceDataTableRecord record)
    {
        if (recordDictionary.ContainsKey(record.market) == false)
        {
            // The inner dictionary is created the first time a market is seen, so markets absent
            // from the sheet stay absent and Get throws for them.
            recordDictionary.Add(record.market, new Dictionary<int, PriceDataTableRecord>());
        }
        // A duplicate identifier within one market makes Dictionary.Add throw during loading.
        recordDictionary[record.market].Add(record.identifier, record);
    }
    #endregion
}
