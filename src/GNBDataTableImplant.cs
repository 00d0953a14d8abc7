using System.Collections.Generic;

// 임플란트 테이블. 임플란트 종류(Category)마다 레벨별 필요 바이오칩과 효과 값을 가진다.
public class GNBDataTableImplant : DataTableBase<GNBDataTableImplant>
{
    // 임플란트는 모두 22개 (UIImplantLayer 가 0~21 중에서 뽑는다). 값은 저장 리스트와 아이콘 순서의 인덱스이고,
    // 21번(Wave_DecreaseNormalWaveInTier)을 얻으면 웨이브 정보를 다시 만든다. 11번은 공격력 배율(GameSaveDataGNBImplant.AttackMultiplier), 12~20번은 코드가 이름으로 부르지 않는다.
    public enum Category
    {
        Cost_HeroUnlock = 0,
        Cost_Lab = 1,
        Cost_Production = 2,
        Critical_Probability = 3,
        Critical_Damage = 4,
        EnzymeAcquireAmount_GetByZombieNormal = 5,
        EnzymeAcquireAmount_GetByZombieBoss = 6,
        EnzymeAcquireAmount_OffLine = 7,
        SkillDuration_Amy = 8,
        SkillDuration_Kurt = 9,
        SkillDuration_Ed = 10,
        Attack_Damage = 11,
        Wave_DecreaseNormalWaveInTier = 21,
    }

    private Dictionary<Category, Dictionary<int, GNBDataTableImplantRecord>> m_recordDictionary = new Dictionary<Category, Dictionary<int, GNBDataTableImplantRecord>>();

    // ------------------------------ CSV Data Parser ------------------------------
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            Category category = (Category)data.Read().ToInt32();   // category
            int level = data.Read().ToInt32();                      // level

            GNBDataTableImplantRecord record = new GNBDataTableImplantRecord(
                    data.Read().ToInt32(),      // requiredBioChips
                    data.Read().ToDouble());    // value
            Add(category, level, record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_GNB/Implant.csv";
    }

    // ------------------------------ Public Interface ------------------------------
    private void Add(Category category, int level, GNBDataTableImplantRecord record)
    {
        Dictionary<int, GNBDataTableImplantRecord> levelDictionary;
        if (m_recordDictionary.TryGetValue(category, out levelDictionary) == false)
        {
            levelDictionary = new Dictionary<int, GNBDataTableImplantRecord>();
            m_recordDictionary.Add(category, levelDictionary);
        }

        // 같은 종류에 같은 레벨이 두 번 나오면 Dictionary.Add 가 예외를 던진다.
        levelDictionary.Add(level, record);
    }

    public GNBDataTableImplantRecord Get(Category category, int level)
    {
        // 없는 레벨은 KeyNotFoundException.
        return m_recordDictionary[category][level];
    }

    public int GetMaxLevel(Category category)
    {
        return m_recordDictionary[category].Count;
    }
}
