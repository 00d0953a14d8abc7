using System.Collections.Generic;

// 각성 때 도달한 계층(tier)에 따라 받는 바이오칩 수 (UIAwakenLayer 가 읽는다).
public class HeroDataTableImplantChip : DataTableBase<HeroDataTableImplantChip>
{
    private Dictionary<int, int> m_bioChipDictionary = new Dictionary<int, int>();

    // ------------------------------ CSV Data Parser ------------------------------
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            int tierIdentifier = data.Read().ToInt32();    // tierIdentifier
            int bioChipAmount = data.Read().ToInt32();     // bioChipAmount
            m_bioChipDictionary.Add(tierIdentifier, bioChipAmount);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_Hero/ImplantChip.csv";
    }

    // 도달한 계층 이하의 가장 높은 행의 바이오칩 수. 첫 행보다 낮으면 0.
    public int Get(int tierIdentifier)
    {
        int bestTier = int.MinValue;
        int bioChipAmount = 0;
        foreach (KeyValuePair<int, int> pair in m_bioChipDictionary)
        {
            if (pair.Key <= tierIdentifier && pair.Key > bestTier)
            {
                bestTier = pair.Key;
                bioChipAmount = pair.Value;
            }
        }
        return bioChipAmount;
    }
}
