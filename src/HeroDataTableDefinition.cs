using System.Collections.Generic;

// 영웅 기본 능력치 테이블. 영웅마다 한 줄 (공격 간격, 탄창, 재장전, 치명타/관통, 스플래시).
public class HeroDataTableDefinition : DataTableBase<HeroDataTableDefinition>
{
    private Dictionary<HeroScriptData.Identifier, HeroDataTableDefinitionRecord> m_recordDictionary = new Dictionary<HeroScriptData.Identifier, HeroDataTableDefinitionRecord>();

    // ------------------------------ CSV Data Parser ------------------------------
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent,
            BlCSVParserRecord data, int sheetCount)
    {
        if (data.row >= 1)
        {
            HeroScriptData.Identifier identifier = (HeroScriptData.Identifier)data.Read().ToInt32();   // identifier

            HeroDataTableDefinitionRecord record = new HeroDataTableDefinitionRecord(
                    data.Read().ToFloat(),      // attackIntervalTapping
                    data.Read().ToFloat(),      // attackIntervalAutoFire
                    data.Read().ToInt32(),      // bulletAmount
                    data.Read().ToFloat(),      // reloadingTime
                    data.Read().ToFloat(),      // delayTimeForFirstTappingAttack
                    data.Read().ToFloat(),      // critical
                    data.Read().ToFloat(),      // CriticalMultiplier
                    data.Read().ToFloat(),      // penetration
                    data.Read().ToInt32(),      // PenetrationTargetCountMin
                    data.Read().ToInt32(),      // PenetrationTargetCountMax
                    data.Read().ToFloat(),      // SplashDistance
                    data.Read().ToInt32());     // SplashMaxCount

            // 같은 영웅이 두 번 나오면 Dictionary.Add 가 예외를 던진다.
            m_recordDictionary.Add(identifier, record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_Hero/HeroDefinition.csv";
    }

    // ------------------------------ Public Interface ------------------------------
    public HeroDataTableDefinitionRecord Get(HeroScriptData.Identifier identifier)
    {
        // 없는 영웅은 KeyNotFoundException.
        return m_recordDictionary[identifier];
    }
}
