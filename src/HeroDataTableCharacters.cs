/*
 * Loads the hero weapon level table from CSV into a per-hero, per-level dictionary and tracks the
 * highest level each hero has. GetUpgradeRequrieCurrency sums the enzyme cost over a run of
 * levels, clamped to that maximum level, by turning each row's value and exponent into a total
 * through CurrencyHelper.
 */
using System.Collections.Generic;

// 영웅 무기 레벨 테이블. 영웅마다 레벨별 공격력과 필요한 효소 (둘 다 값 + 지수).
public class HeroDataTableCharacters : DataTableBase<HeroDataTableCharacters>
{
    // 값은 HeroScriptData.Identifier 와 같다.
    public enum Type
    {
        Jason = 1,
    }

    /// <summary>
    /// The outer key is the hero identifier and the inner key is the level.
    /// </summary>
    private Dictionary<int, Dictionary<int, HeroDataTableCharactersRecord>> m_recordDictionary = new Dictionary<int, Dictionary<int, HeroDataTableCharactersRecord>>();
    /// <summary>
    /// The highest level seen for each hero, kept up to date as rows arrive.
    /// </summary>
    private Dictionary<int, int> m_maxLevelDictionary = new Dictionary<int, int>();

    // ------------------------------ CSV Data Parser ------------------------------
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        // Row 0 is the header and is skipped.
        if (data.row >= 1)
        {
            int heroIdentifier = data.Read().ToInt32();    // heroIdentifier

            // The arguments are read in CSV column order, which must match the constructor's
            // parameter order.
            HeroDataTableCharactersRecord record = new HeroDataTableCharactersRecord(
                    data.Read().ToInt32(),      // level
                    data.Read().ToDouble(),     // attackRelativeDamage
                    data.Read().ToInt32(),      // attackExponent
                    data.Read().ToDouble(),     // requiredEnzymeAmount
                    data.Read().ToInt32());     // requiredEnzymeExponent
            Add(heroIdentifier, record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_Hero/Characters.csv";
    }

    // ------------------------------ Public Interface ------------------------------
    private void Add(int heroIdentifier, HeroDataTableCharactersRecord record)
    {
        Dictionary<int, HeroDataTableCharactersRecord> levelDictionary;
        if (m_recordDictionary.TryGetValue(heroIdentifier, out levelDictionary) == false)
        {
            levelDictionary = new Dictionary<int, HeroDataTableCharactersRecord>();
            m_recordDictionary.Add(heroIdentifier, levelDictionary);
            // The maximum starts at 0 and is raised by each of the hero's rows.
            m_maxLevelDictionary.Add(heroIdentifier, 0);
        }

        // 같은 영웅에 같은 레벨이 두 번 나오면 Dictionary.Add 가 예외를 던진다.
        levelDictionary.Add(record.level, record);
        // The maximum is tracked with a comparison, so the rows may come in any order.
        if (m_maxLevelDictionary[heroIdentifier] < record.level)
        {
            m_maxLevelDictionary[heroIdentifier] = record.level;
        }
    }

    public HeroDataTableCharactersRecord Get(int heroIdentifier, int level)
    {
        // 없는 레벨은 KeyNotFoundException.
        return m_recordDictionary[heroIdentifier][level];
    }

    public HeroDataTableCharactersRecord Get(HeroScriptData.Identifier heroIdentifier, int level)
    {
        return Get((int)heroIdentifier, level);
    }

    public int GetMaxUpgradeLevel(HeroScriptData.Identifier heroIdentifier)
    {
        int maxLevel;
        // For an unknown hero, TryGetValue leaves maxLevel at 0, so 0 is returned.
        m_maxLevelDictionary.TryGetValue((int)heroIdentifier, out maxLevel);
        return maxLevel;
    }

    // level 부터 count 번 올리는 데 드는 효소 합계. 최대 레벨을 넘는 부분은 더하지 않는다.
    public double GetUpgradeRequrieCurrency(HeroScriptData.Identifier heroIdentifier, int level, int count)
    {
        double total = 0;
        // For example, level 5 with count 10 and a maximum of 12 gives lastLevel 12, so levels 5
        // through 12 are summed (8 rows). A count of 0, or a level above the maximum, makes the
        // loop run zero times and returns 0.
        int lastLevel = System.Math.Min(level + count - 1, GetMaxUpgradeLevel(heroIdentifier));
        for (int i = level; i <= lastLevel; i++)
        {
            // A level that is missing inside the range throws here.
            HeroDataTableCharactersRecord record = Get(heroIdentifier, i);
            total += CurrencyHelper.GetExponentialCurrencyToTotal(record.requiredEnzymeAmount, record.requiredEnzymeExponent);
        }

        return total;
    }
}
