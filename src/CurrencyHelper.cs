/*
 * Converts currency totals to and from a mantissa plus a power-of-ten exponent that is a multiple
 * of three, and formats either form as text. GetTotalCurrencyToExponential counts digits with
 * GetNumberCipher and divides the total down. The PrintExponentString overloads that take a total
 * run it through that split first. The overloads that take a split pair format it directly, adding
 * a suffix looked up in ExpMarkDataTable by exponent.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

using System.Text;

public class CurrencyHelper : MonoBehaviour
{
    /// <summary>
    /// 100th:10th:1th:exponent
    /// </summary>
    public static void GetTotalCurrencyToExponential(double total, out double number, out int exponent)
    {           
        // Worked: 45,678 passes 10 four times, so nCipher is 4, exponent becomes 3 and number
        // 45.678; 999 gives nCipher 2, exponent 0 and the total unchanged.
        int nCipher = GetNumberCipher(total);
        int exponent3 = (nCipher / 3) * 3;
        exponent = exponent3;
        if(nCipher >= 3)
        {
            number = total / System.Math.Pow(10, exponent);
        }
        else
        {
            number = total;
        }
    }

    public static void GetExponentialCurrencyToTotal(out double total, double number, int exponent)
    {
        // Exponent 0 or below returns the number as is, with no scaling.
        if(exponent > 0)
        {
            
            // A zero or negative mantissa with a positive exponent becomes 1, so the result is
            // exactly 10 to that exponent.
            if (number <= 0)
                number = 1;
            
            total = number * System.Math.Pow(10, exponent);
        }
        else
        {
            total = number;
        }
    }

    public static double GetExponentialCurrencyToTotal(double number, int exponent)
    {
        double total = 0;
        if (exponent > 0)
        {

            if (number <= 0)
                number = 1;

            total = number * System.Math.Pow(10, exponent);
        }
        else
        {
            total = number;
        }
        return total;
    }

    public static int GetNumberCipher(double value)
    {
        int nCipher = 0;

        // Counts divisions by 10 while the value stays at least 10; anything below 10, negatives
        // included, gives 0.
        while (value >= 10)
        {
            value = value / 10;
            nCipher++;
        }
        return nCipher;
    }

    public static void PrintExponentString(StringBuilder strBuilder, double amount, int exponent)
    {
        if (exponent > 0)
        {
            // A positive exponent shows two decimals plus the table suffix, such as 45.68 and the
            // mark for exponent 3; otherwise the amount is rounded to a whole number.
            strBuilder.AppendFormat("{0:0.00}{1}", amount, BlSingleton<ExpMarkDataTable>.Instance.Get(exponent).markString);
        }
        else
        {
            strBuilder.AppendFormat("{0:0}", amount);
        }        
    }

    public static void PrintExponentString(StringBuilder strBuilder, double totalValue)
    {
        strBuilder.Append(PrintExponentString(totalValue));        
    }

    public static string PrintExponentString(double totalValue)
    {
        double amount;
        int exponent;
        GetTotalCurrencyToExponential(totalValue, out amount, out exponent);
        return PrintExponentString(amount, exponent);

    }

    public static string PrintExponentString(double amount, int exponent)
    {
        string num;
        if (exponent > 0)
        {
            num = string.Format("{0:0.00}{1}", amount, BlSingleton<ExpMarkDataTable>.Instance.Get(exponent).markString);
        }
        else
        {
            num = string.Format("{0:0}", amount);
        }
        return num;
    }
}
