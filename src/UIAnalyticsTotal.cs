/*
 * Fills the analytics cell with lifetime totals. It follows the same label-and-value pairing as
 * the current-run cell. Labels come from the string table in RefreshEntry, and the matching values
 * are read from StatisticsDataManager in RefreshValue. The rows match only by position, so both
 * methods must change together. Play time uses the same hours:minutes:seconds split, and large
 * totals are formatted through ExpMarkDataTable.
 */
using System.Text;

/// <summary>
/// 16_UI_Analytics 창의 하단 기록 Cell
/// </summary>
public class UIAnalyticsTotal : UIAnalyticsCell
{
    #region 부모의 abtract 함수 구현
    /// <summary>
    /// A fixed count reported to the base cell; it is a literal, not derived from the appends
    /// below.
    /// </summary>
    protected override int EntryCount()
    {
        return 22;
    }

    protected override string CellTitleText()
    {
        // Uses the stt001 title string with the same Mid_A font sizing as the current-run cell.
        return LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("stt001"));
    }

    /// <summary>
    /// Labels are one per line, each with a trailing newline. This list has no tap-damage, DPS,
    /// per-hero weapon or lab-data rows.
    /// </summary>
    protected override void RefreshEntry(StringBuilder strBuilder)
    {
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt004"));
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt005")); // 최대 도달한 계층
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt006")); // 처리한 좀비
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt007")); // 보스 처치
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt009")); // 효소 습득
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt010")); // 터치 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt011")); // 크리티컬 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt012")); // 패널트레이션 수
        strBuilder.AppendLine();
        // From here the order must mirror RefreshValue: weapon count, skill count, lab level-ups,
        // then gold and the implant rows.
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt020")); // 장비 강화 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt021")); // 스킬 강화 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt022")); // 연구 강화 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt030")); // 누적 기어 수익
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt031")); // 채굴 공장 계층 진화
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt032")); // 수집한 아티팩트
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt033")); // 획득한 유물
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt034")); // 유물 강화 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt035")); // 획득한 크리스탈
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt036")); // 사용한 크리스탈
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt029")); // 처리한 NPC 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt038")); // 획득한 NPC 기어
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt037")); // 획득한 NPC 효소
        strBuilder.AppendLine();
    }

    /// <summary>
    /// Values are joined by AppendLine placed before each next value, so the last value has no
    /// trailing newline.
    /// </summary>
    protected override void RefreshValue(StringBuilder strBuilder)
    {
        StatisticsDataManager manager = BlSingleton<StatisticsDataManager>.Instance;

        // Worked example: 90061 s gives hours 25 and leaves 61. That gives minutes 1 and seconds
        // 1, so the output is "25:01:01". Hours grow past two digits without wrapping.
        double sec = manager.userInfoStatistics.totalPlayTime;
        int time = (int)(sec / 3600);   // 시간
        sec %= 3600;

        strBuilder.AppendFormat("{0:00}", time);
        strBuilder.Append(":");
        time = (int)(sec / 60); // 분
        sec %= 60;  // 초

        strBuilder.AppendFormat("{0:00}", time);
        strBuilder.Append(":");
        time = (int)(sec);  // 초
        strBuilder.AppendFormat("{0:00}", time);
        strBuilder.AppendLine();

        // The lifetime maximum tier is shown raw, in place of the current tier used by the
        // current-run cell.
        strBuilder.Append(manager.battleSceneStatistics.totalMaxReachedTier);
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.battleSceneStatistics.totalKillZombies));   // 처리한 좀비
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.battleSceneStatistics.totalKillBoss));  // 보스 처치
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.battleSceneStatistics.totalAcquiredEnzyme));   // 효소 습득
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.battleSceneStatistics.totalTappingCount)); // 터치 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.battleSceneStatistics.totalCriticalCount));    // 크리티컬 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.battleSceneStatistics.totalPenetratedCount));    // 패널트레이션 수
        strBuilder.AppendLine();
        // These three counters are appended raw, without exponent formatting.
        strBuilder.Append(manager.heroStatistics.totalHeroesWeaponCount);    // 장비 강화 수
        strBuilder.AppendLine();
        strBuilder.Append(manager.heroStatistics.totalHeroesSkillCount); // 스킬 강화 수
        strBuilder.AppendLine();
        strBuilder.Append(manager.labStatistics.totalLabLevelUpCount);   // 연구 강화 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.factoryStatistics.totalGainedGold));  // 누적 기어 수익
        strBuilder.AppendLine();
        // This value sits beside the stt031 label by position.
        strBuilder.Append(manager.implantStatistics.totalAwakenCount); // 채굴 공장 계층 진화
        strBuilder.AppendLine();
        strBuilder.Append(manager.implantStatistics.totalAcquiredBiochip); // 수집한 아티팩트
        strBuilder.AppendLine();
        strBuilder.Append(manager.implantStatistics.totalAcquiredImplant); // 획득한 유물
        strBuilder.AppendLine();
        strBuilder.Append(manager.implantStatistics.totalImplantLevelUpCount); // 유물 강화 수
        strBuilder.AppendLine();
        // Acquired and used crystals fill the stt035 and stt036 rows, in that order.
        strBuilder.Append(manager.itemStatistics.totalAcquiredCrystal);
        strBuilder.AppendLine();
        strBuilder.Append(manager.itemStatistics.totalUsedCrystal);
        strBuilder.AppendLine();
        // totalNPCClickedCount fills the stt029 row by position.
        strBuilder.Append(manager.npcInfoStatistics.totalNPCClickedCount); // NPC 클릭 결과 획득한 효소
        strBuilder.AppendLine();
        // Gold then enzyme, matching the label order of stt038 then stt037.
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.npcInfoStatistics.totalDroppedNPCGold));   // NPC 처치 결과 획득한 기어
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.npcInfoStatistics.totalDroppedNPCEnzyme)); // NPC 처치 결과 획득한 효소
    }
    #endregion
}
