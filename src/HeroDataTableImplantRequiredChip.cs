/*
 * Loads, from CSV, how many bio chips it takes to open the next implant, keyed by how many
 * implants are already open. Get looks up the key directly, so every count a caller can pass needs
 * its own row.
 */
using System.Collections.Generic;

// 새 임플란트를 여는 데 드는 바이오칩. 이미 연 임플란트 수(0~22)로 찾는다.
public class HeroDataTableImplantRequiredChip : DataTableBase<HeroDataTableImplantRequiredChip>
{
    /// <summary>
    /// For example, with three implants open, key 3 holds the cost of opening the fourth.
    /// </summary>
    private Dictionary<int, HeroDataTableImplantRequiredChipRecord> m_recordDictionary = new Dictionary<int, HeroDataTableImplantRequiredChipRecord>();

    // ------------------------------ CSV Data Parser ------------------------------
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            // The first column is the key and the second column is the chip amount.
            int openedImplantCount = data.Read().ToInt32();    // openedImplantCount

            HeroDataTableImplantRequiredChipRecord record = new HeroDataTableImplantRequiredChipRecord(
                    data.Read().ToInt32());                     // requiredChipAmount
            // A count that appears twice in the CSV throws when Add is called.
            m_recordDictionary.Add(openedImplantCount, record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_Hero/ImplantRequiredChip.csv";
    }

    // ------------------------------ Public Interface ------------------------------
    public HeroDataTableImplantRequiredChipRecord Get(int openedImplantCount)
    {
        // 없는 개수는 KeyNotFoundException.
        return m_recordDictionary[openedImplantCount];
    }
}
