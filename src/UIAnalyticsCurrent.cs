/*
 * Fills the two-column analytics cell with the current-run statistics. RefreshEntry writes the
 * label column from the string table, and RefreshValue writes the value column from
 * StatisticsDataManager and GameSaveDataManager. The two columns line up only by position, so the
 * nth label sits beside the nth value, and any row added, removed or reordered must change both
 * methods. Play time is shown as hours:minutes:seconds. Large counts are formatted through
 * ExpMarkDataTable, and smaller counters are appended raw.
 */
using System.Text;

/// <summary>
/// 16_UI_Analytics 창의 하단 현재 기록 Cell
/// </summary>
public class UIAnalyticsCurrent : UIAnalyticsCell
{
    #region 부모의 abtract 함수 구현
    /// <summary>
    /// A literal row count handed to the base cell; it is not computed from the appends below, so
    /// editing the rows does not change it.
    /// </summary>
    protected override int EntryCount()
    {
        return 28;
    }

    /// <summary>
    /// The localized title is wrapped by SetFontSize using the Mid_A size before it is returned.
    /// </summary>
    protected override string CellTitleText()
    {
        return LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("stt002"));
    }

    /// <summary>
    /// Each label is followed by its own AppendLine, so this column ends with a trailing newline,
    /// unlike the value column.
    /// </summary>
    protected override void RefreshEntry(StringBuilder strBuilder)
    {
        // The first label sits beside the play-time value, which RefreshValue writes first.
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt003"));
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
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt013")); // 터치 데미지
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt014")); // 총 DPS
        strBuilder.AppendLine();
        // These five weapon-level labels match the first loop in RefreshValue, which reads
        // heroesData indices 0 to 4 in this order.
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt015")); // 프랭크 무기 레벨
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt016")); // 에일리 무기 레벨
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt017")); // 시드 무기 레벨
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt018")); // 레이코 무기 레벨
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt019")); // 벨라 무기 레벨
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt020")); // 장비 강화 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt021")); // 스킬 강화 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt022")); // 연구 강화 수
        strBuilder.AppendLine();
        // These four lab labels match the second loop in RefreshValue, which reads currentLabData
        // indices 0 to 3 and skips index 4.
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("lab002")); // 좀비 연구
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("lab003")); // 사격술 연구
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("lab004")); // 총기 연구
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("lab005")); // 효소 연구
        strBuilder.AppendLine();
        // stt025 comes before stt023 and stt024 here, which matches the value order of gold, then
        // acquired crystals, then used crystals.
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt025")); // 누적 기어 수익
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt023")); // 습득한 크리스탈
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt024")); // 사용한 크리스탈
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt026")); // 전직 횟수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<StringDataTable>.Instance.Get("stt029")); // 처리한 NPC 수
        strBuilder.AppendLine();
    }

    /// <summary>
    /// Values are separated by putting AppendLine before the next value, so no newline follows the
    /// last value.
    /// </summary>
    protected override void RefreshValue(StringBuilder strBuilder)
    {
        StatisticsDataManager manager = BlSingleton<StatisticsDataManager>.Instance;

        // Worked example: 3725.4 s gives hours 1 and leaves 125.4. That gives minutes 2 and leaves
        // 5.4, which is truncated to seconds 5, so the output is "01:02:05". Hours are not capped,
        // so 100 hours prints "100".
        double sec = manager.userInfoStatistics.currentPlayTime;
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

        // The current tier is cast to int and printed raw, not through the exponent formatter.
        strBuilder.Append((int)(BlSingleton<GameSaveDataManager>.Instance.stage.currentTier));
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.battleSceneStatistics.currentKillZombies));   // 처리한 좀비
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.battleSceneStatistics.currentKillBoss));  // 보스 처치
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.battleSceneStatistics.currentAcquiredEnzyme));   // 효소 습득
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.battleSceneStatistics.currentTappingCount)); // 터치 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.battleSceneStatistics.currentCriticalCount));    // 크리티컬 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.battleSceneStatistics.currentPenetratedCount));    // 패널트레이션 수
        strBuilder.AppendLine();
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.battleSceneStatistics.currentTapDamage));  // 터치 데미지
        strBuilder.AppendLine();
        // No AppendLine follows DPS because each pass of the loop below starts with its own
        // AppendLine.
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.battleSceneStatistics.heroesAllDPS));    // 총 DPS

        // This reads heroesData indices 0 to 4, so heroesData must hold at least five entries or
        // the indexer throws.
        int lab_count = 5;
        for (int i = 0; i < lab_count; ++i)
        {
            strBuilder.AppendLine();
            strBuilder.Append(manager.heroStatistics.heroesData[i].weaponLevel);   // 무기 레벨
        }

        strBuilder.AppendLine();
        strBuilder.Append(manager.heroStatistics.currentHeroesWeaponCount);    // 장비 강화 수
        strBuilder.AppendLine();
        strBuilder.Append(manager.heroStatistics.currentHeroesSkillCount); // 스킬 강화 수
        strBuilder.AppendLine();
        strBuilder.Append(manager.labStatistics.currentLabLevelUpCount);   // 연구 강화 수

        // The counter is reused and set back to 5. Skipping i == 4 leaves four values, from
        // indices 0 to 3, which fill the four lab label rows.
        lab_count = 5;
        for (int i = 0; i < lab_count; ++i)
        {
            if (i == 4)
                continue;

            strBuilder.AppendLine();
            strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.labStatistics.currentLabData[i]));  // 누적 연구 수익
        }

        strBuilder.AppendLine();
        // Gold goes through the exponent formatter, while the crystal, awaken and NPC counters
        // after it are appended as raw numbers.
        strBuilder.Append(BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(manager.factoryStatistics.currentGainedGold));  // 누적 기어 수익
        strBuilder.AppendLine();
        strBuilder.Append(manager.itemStatistics.totalAcquiredCrystal);   // 습득한 크리스탈
        strBuilder.AppendLine();
        strBuilder.Append(manager.itemStatistics.totalUsedCrystal);   // 사용한 크리스탈
        strBuilder.AppendLine();
        strBuilder.Append(manager.implantStatistics.totalAwakenCount);   // 전직 횟수
        strBuilder.AppendLine();
        strBuilder.Append(manager.npcInfoStatistics.totalNPCClickedCount);   // 처리한 NPC 수
    }
    #endregion
}
