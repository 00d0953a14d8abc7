using System.Collections.Generic;

// 연구소 업그레이드 테이블. 연구 종류마다 레벨별 골드 비용과 효과 값을 가진다.
public class GNBDataTableLab : DataTableBase<GNBDataTableLab>
{
    // 셀 순서와 저장 슬롯(GNB_Lab_UpgradeLevel) 순서가 같다.
    public enum Type
    {
        ZombieResearch = 0,     // 공격력 (lab002)
        MarksmanshipResearch,   // 치명타 확률 (lab003)
        GunResearch,            // 치명타 데미지 (lab004)
        EnzymeResearch,         // 효소 획득 (lab005)
        Count
    }

    private Dictionary<Type, Dictionary<int, GNBDataTableLabRecord>> m_recordDictionary = new Dictionary<Type, Dictionary<int, GNBDataTableLabRecord>>();
    private Dictionary<Type, int> m_maxLevelDictionary = new Dictionary<Type, int>();

    // ------------------------------ CSV Data Parser ------------------------------
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            Type type = (Type)data.Read().ToInt32();    // type
            int level = data.Read().ToInt32();          // level

            GNBDataTableLabRecord record = new GNBDataTableLabRecord(
                    data.Read().ToDouble(),     // requiredGoldAmount
                    data.Read().ToInt32(),      // requiredGoldAmountExponent
                    data.Read().ToDouble(),     // value
                    data.Read().ToInt32());     // valueExponent
            Add(type, level, record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_GNB/Lab.csv";
    }

    // ------------------------------ Public Interface ------------------------------
    private void Add(Type type, int level, GNBDataTableLabRecord record)
    {
        Dictionary<int, GNBDataTableLabRecord> levelDictionary;
        if (m_recordDictionary.TryGetValue(type, out levelDictionary) == false)
        {
            levelDictionary = new Dictionary<int, GNBDataTableLabRecord>();
            m_recordDictionary.Add(type, levelDictionary);
            m_maxLevelDictionary.Add(type, 0);
        }

        // 같은 종류에 같은 레벨이 두 번 나오면 Dictionary.Add 가 예외를 던진다.
        levelDictionary.Add(level, record);
        if (m_maxLevelDictionary[type] < level)
        {
            m_maxLevelDictionary[type] = level;
        }
    }

    public GNBDataTableLabRecord Get(Type type, int level)
    {
        // 없는 레벨은 KeyNotFoundException.
        return m_recordDictionary[type][level];
    }

    public int GetMaxUpgradeLevel(Type type)
    {
        int maxLevel;
        m_maxLevelDictionary.TryGetValue(type, out maxLevel);
        return maxLevel;
    }

    // level 부터 count 번 올리는 데 드는 골드 합계. 최대 레벨을 넘는 부분은 더하지 않는다.
    public double GetUpgradeRequrieCurrency(Type type, int level, int count)
    {
        double total = 0;
        int lastLevel = System.Math.Min(level + count - 1, GetMaxUpgradeLevel(type));
        for (int i = level; i <= lastLevel; i++)
        {
            GNBDataTableLabRecord record = Get(type, i);
            total += CurrencyHelper.GetExponentialCurrencyToTotal(record.requiredGoldAmount, record.requiredGoldAmountExponent);
        }

        return total;
    }
}
