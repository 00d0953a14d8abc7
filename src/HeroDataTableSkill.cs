/*
 * Turns each row of Skill.csv into a skill record and files it under its hero and level, keeping
 * the highest level seen for each hero as well. The parser handler reads the columns in a fixed
 * order and passes each record to Add. After loading, Get and GetMaxUpgradeLevel answer lookups
 * from the two dictionaries.
 */
using System.Collections.Generic;

// 영웅 스킬 레벨 테이블. 영웅마다 레벨별 효과 값, 필요한 무기 레벨, 필요한 효소.
public class HeroDataTableSkill : DataTableBase<HeroDataTableSkill>
{
    /// <summary>
    /// Outer key is the hero identifier, inner key the skill level.
    /// </summary>
    private Dictionary<int, Dictionary<int, HeroDataTableSkillRecord>> m_recordDictionary = new Dictionary<int, Dictionary<int, HeroDataTableSkillRecord>>();
    private Dictionary<int, int> m_maxLevelDictionary = new Dictionary<int, int>();

    // ------------------------------ CSV Data Parser ------------------------------
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        // Row 0 is the header and is skipped. Columns are read left to right, so their order must
        // match the constructor arguments below.
        if (data.row >= 1)
        {
            int heroIdentifier = data.Read().ToInt32();    // heroIdentifier

            HeroDataTableSkillRecord record = new HeroDataTableSkillRecord(
                    data.Read().ToInt32(),      // level
                    data.Read().ToInt32(),      // requiredHeroLevel
                    data.Read().ToFloat(),      // value
                    data.Read().ToDouble(),     // requiredEnzymeAmount
                    data.Read().ToInt32());     // requiredEnzymeExponent
            Add(heroIdentifier, record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_Hero/Skill.csv";
    }

    // ------------------------------ Public Interface ------------------------------
    private void Add(int heroIdentifier, HeroDataTableSkillRecord record)
    {
        Dictionary<int, HeroDataTableSkillRecord> levelDictionary;
        if (m_recordDictionary.TryGetValue(heroIdentifier, out levelDictionary) == false)
        {
            levelDictionary = new Dictionary<int, HeroDataTableSkillRecord>();
            m_recordDictionary.Add(heroIdentifier, levelDictionary);
            // The maximum starts at 0, so a hero whose rows all have level 0 or below reports 0.
            m_maxLevelDictionary.Add(heroIdentifier, 0);
        }

        // 같은 영웅에 같은 레벨이 두 번 나오면 Dictionary.Add 가 예외를 던진다.
        levelDictionary.Add(record.level, record);
        if (m_maxLevelDictionary[heroIdentifier] < record.level)
        {
            m_maxLevelDictionary[heroIdentifier] = record.level;
        }
    }

    public HeroDataTableSkillRecord Get(HeroScriptData.Identifier heroIdentifier, int level)
    {
        // 없는 레벨은 KeyNotFoundException.
        return m_recordDictionary[(int)heroIdentifier][level];
    }

    public int GetMaxUpgradeLevel(HeroScriptData.Identifier heroIdentifier)
    {
        int maxLevel;
        // A hero with no rows leaves maxLevel at its default of 0. A hero with levels 1 to 10
        // answers 10.
        m_maxLevelDictionary.TryGetValue((int)heroIdentifier, out maxLevel);
        return maxLevel;
    }
}
