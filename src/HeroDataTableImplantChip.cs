using System.Collections.Generic;

// 각성 때 도달한 계층(tier)에 따라 받는 바이오칩 수. 로딩 때 읽기만 하고, 지금 코드에는 읽어 가는 곳이 없다.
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
}
