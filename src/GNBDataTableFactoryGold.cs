using System.Collections.Generic;

// 금광(골드 공장) 업그레이드 테이블. 레벨별로 필요한 효소를 가진다.
public class GNBDataTableFactoryGold : DataTableBase<GNBDataTableFactoryGold>
{
    private Dictionary<int, GNBDataTableFactoryGoldRecord> m_recordDictionary = new Dictionary<int, GNBDataTableFactoryGoldRecord>();
    private int m_maxLevel = 0;

    // ------------------------------ CSV Data Parser ------------------------------
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            int level = data.Read().ToInt32();      // level

            GNBDataTableFactoryGoldRecord record = new GNBDataTableFactoryGoldRecord(
                    data.Read().ToDouble(),         // requiredEnzymeAmount
                    data.Read().ToInt32());         // requiredEnzymeAmountExponent
            Add(level, record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_GNB/FactoryGold.csv";
    }

    // ------------------------------ Public Interface ------------------------------
    private void Add(int level, GNBDataTableFactoryGoldRecord record)
    {
        // 같은 레벨이 두 번 나오면 Dictionary.Add 가 예외를 던진다.
        m_recordDictionary.Add(level, record);
        if (m_maxLevel < level)
        {
            m_maxLevel = level;
        }
    }

    public GNBDataTableFactoryGoldRecord Get(int level)
    {
        // 없는 레벨은 KeyNotFoundException.
        return m_recordDictionary[level];
    }

    public int GetMaxUpgradeLevel()
    {
        return m_maxLevel;
    }

    // level 부터 count 번 올리는 데 드는 효소 합계. 최대 레벨을 넘는 부분은 더하지 않는다.
    public double GetUpgradeRequrieCurrency(int level, int count)
    {
        double total = 0;
        int lastLevel = System.Math.Min(level + count - 1, m_maxLevel);
        for (int i = level; i <= lastLevel; i++)
        {
            GNBDataTableFactoryGoldRecord record = Get(i);
            total += CurrencyHelper.GetExponentialCurrencyToTotal(record.requiredEnzymeAmount, record.requiredEnzymeAmountExponent);
        }

        return total;
    }
}
