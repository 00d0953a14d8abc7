/*
 * Holds one wave's zombie graphic identifiers and its health and enzyme reward, each stored as a
 * value and exponent pair. The constructor parses the identifier list from a single
 * comma-separated CSV field, and the totals are computed only when asked for.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieDataTableStageRecordWaveInfo
{
    // wave info
    public enum WaveType { Normal = 0, Boss, MiddleBoss, Max }
    public WaveType waveType { get; private set; }
    public List<int> zombieIdentifierList { get; private set; }

    // private property for calc
    float waveHealthValue;
    /// <summary>
    /// Raw pairs from the row, stored unchanged by the constructor.
    /// </summary>
    int waveHealthExponent;
    float waveRewardEnzymeValue;
    int waveRewardEnzymeExponent;

    public ZombieDataTableStageRecordWaveInfo(WaveType _waveType,
                                            string zombieIdentifierString,
                                            float _waveHealthValue,
                                            int _waveHealthExponent,
                                            float _waveRewardEnzymeValue,
                                            int _waveRewardEnzymeExponent)
    {
        this.waveType = _waveType;
        this.waveHealthValue = _waveHealthValue;
        this.waveHealthExponent = _waveHealthExponent;
        this.waveRewardEnzymeValue = _waveRewardEnzymeValue;
        this.waveRewardEnzymeExponent = _waveRewardEnzymeExponent;
        this.zombieIdentifierList = new List<int>();

        // CSV Parser에서 Array 문자열을 처리할 수가 없어서, 새로 Parsing 해줍니다.
        char[] quadQuoteChar = { '\u201D', '\u0022' };
        // Strips straight double quotes and right curly double quotes, then splits on commas:
        // "3,7" with its quotes becomes 3 and 7.
        var removedQuadQuoteString = zombieIdentifierString.Remove(quadQuoteChar);
        var parsedZombieIdentifierStringArray = removedQuadQuoteString.Split(',');

        var zombieIdentifierStringArrayCount = parsedZombieIdentifierStringArray.Length;
        for (int i = 0; i < zombieIdentifierStringArrayCount; i++)
        {
            int zombieIdentifier = parsedZombieIdentifierStringArray[i].ToInt32();
            this.zombieIdentifierList.Add(zombieIdentifier);
        }
    }

    public double TotalHealth()
    {
        // How value and exponent combine is left to ExpMarkDataTable.GetValue.
        return BlSingleton<ExpMarkDataTable>.Instance.GetValue(this.waveHealthValue, this.waveHealthExponent);
    }

    /// <summary>
    /// Math.Pow returns a double, so a negative exponent yields a fraction: value 5 with exponent
    /// -1 gives 0.5.
    /// </summary>
    public double TotalRewardEnzyme()
    {
        // Value is scaled by 10^exponent: a value of 2 with exponent 3 gives
        // 2000.
        return this.waveRewardEnzymeValue * System.Math.Pow(10, this.waveRewardEnzymeExponent);
    }

    public static WaveType GetWaveType(int waveIdentifier)
    {
        // Only waves 5 and 10 are special; every other number, including the 0 that GetTierInfo
        // sets, is a Normal wave.
        switch (waveIdentifier)
        {
            case 5:
                return WaveType.MiddleBoss;
            case 10:
                return WaveType.Boss;
            default:
                return WaveType.Normal;
        }
    }

    public void Log()
    {
    }
}
