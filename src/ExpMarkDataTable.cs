using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Number marks by power of ten (3 = K, 6 = M, ...). Large amounts are shown as a mantissa with two
/// decimals and the mark of its exponent, a multiple of 3: 12345 shows as "12.35K", 999 as "999".
/// </summary>
public class ExpMarkDataTable : DataTableBase<ExpMarkDataTable>
{
    #region Members
    private Dictionary<int, ExpMarkDataTableRecord> recordDictionary = new Dictionary<int, ExpMarkDataTableRecord>();
    private int maxExponent = 0;
    #endregion

    #region Data Parsing
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            ExpMarkDataTableRecord record = new ExpMarkDataTableRecord(
                    data.Read().ToInt32(),  // exponent
                    data.Read());           // markString
            Add(record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_System/ExpMark.csv";
    }
    #endregion

    #region Public Interface
    // An exponent with no row throws KeyNotFoundException.
    public ExpMarkDataTableRecord Get(int exponent)
    {
        return recordDictionary[exponent];
    }

    // value × 10^exponent, e.g. (1.5, 3) gives 1500.
    public double GetValue(double value, int exponent)
    {
        return value * System.Math.Pow(10, exponent);
    }

    public string ValueToStringWithExponent(double value, int exponent)
    {
        return ValueToStringWithExponent(GetValue(value, exponent));
    }

    public string ValueToStringWithExponent(double total)
    {
        // Below 1000 there is no mark and the amount is rounded to a whole number.
        if (double.IsNaN(total) || System.Math.Abs(total) < 1000d)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0}", total);
        }

        int exponent = maxExponent;
        if (double.IsInfinity(total) == false)
        {
            exponent = System.Math.Min(((int)System.Math.Floor(System.Math.Log10(System.Math.Abs(total))) / 3) * 3, maxExponent);
        }
        double mantissa = total / System.Math.Pow(10, exponent);
        // Log10 can land just under a power of ten; then the mantissa is below 1 and a mark lower fits.
        if (System.Math.Abs(mantissa) < 1d && exponent > 3)
        {
            exponent -= 3;
            mantissa *= 1000d;
        }
        // 999999 rounds to 1000.00K, so it moves up a mark and shows as 1.00M.
        if (System.Math.Abs(System.Math.Round(mantissa, 2)) >= 1000d && exponent + 3 <= maxExponent)
        {
            exponent += 3;
            mantissa /= 1000d;
        }

        return string.Format(CultureInfo.InvariantCulture, "{0:0.00}{1}", mantissa, Get(exponent).markString);
    }
    #endregion

    #region Functions
    private void Add(ExpMarkDataTableRecord record)
    {
        // A repeated exponent throws from Dictionary.Add.
        recordDictionary.Add(record.exponent, record);
        if (maxExponent < record.exponent)
        {
            maxExponent = record.exponent;
        }
    }
    #endregion
}
