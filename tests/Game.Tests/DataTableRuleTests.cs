/*
 * Loads data tables from their CSV resources and checks how the game reads them. One test starts
 * every table's Init coroutine on a single host and waits for all of them to finish parsing. The
 * other tests load single tables through TestWorld.LoadTable and check wave stepping across tiers,
 * a quoted cell, string lookup, and the sums of lab upgrade costs. Each test calls TestWorld.Begin
 * before touching any singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Loads the shipped CSV tables through their own Init coroutine and checks the rules the game reads them by.
public class DataTableRuleTests
{
    /// <summary>
    /// An empty component whose only use is to run coroutines, since StartCoroutine needs a
    /// MonoBehaviour.
    /// </summary>
    class Host : MonoBehaviour { }

    // The loading scene starts all 28 tables at once and waits for every one (SceneLoadingManager.InitGameData1).
    [Fact]
    public void AllTwentyEightTablesLoadTogetherFromTheirShippedFiles()
    {
        TestWorld.Begin();
        DataTableBaseInterface[] tables =
        {
            BlSingleton<SystemDataTable>.Instance, BlSingleton<LanguageFontSizeDataTable>.Instance, BlSingleton<AdvertisementDataTable>.Instance,
            BlSingleton<PriceDataTable>.Instance, BlSingleton<DroneDataTable>.Instance, BlSingleton<NotificationDataTable>.Instance,
            BlSingleton<ExpMarkDataTable>.Instance, BlSingleton<StringDataTable>.Instance, BlSingleton<GNBDataTableTrophy>.Instance,
            BlSingleton<GNBDataTableImplant>.Instance, BlSingleton<GNBDataTableItemEnzymePack>.Instance, BlSingleton<GNBDataTableItemGoldPack>.Instance,
            BlSingleton<GNBDataTableItemSkillCoolTimePack>.Instance, BlSingleton<GNBDataTableLab>.Instance, BlSingleton<GNBDataTableFactoryGold>.Instance,
            BlSingleton<ZombieDataTableGraphic>.Instance, BlSingleton<ZombieDataTablePatternNormal>.Instance, BlSingleton<ZombieDataTablePatternBoss>.Instance,
            BlSingleton<ZombieDataTableStage>.Instance, BlSingleton<HeroDataTableDefinition>.Instance, BlSingleton<HeroDataTableImplantChip>.Instance,
            BlSingleton<HeroDataTableImplantRequiredChip>.Instance, BlSingleton<HeroDataTableCharacters>.Instance, BlSingleton<HeroDataTableSkill>.Instance,
            BlSingleton<StageDataTable>.Instance, BlSingleton<GuideDataTable>.Instance, BlSingleton<GiftboxDataTable>.Instance, BlSingleton<ItemPriceTable>.Instance,
        };
        Host host = new GameObject("Host").AddComponent<Host>();
        // All 28 coroutines are started in the same frame before any of them finishes, so the
        // tables parse side by side as they do in the loading scene.
        foreach (DataTableBaseInterface table in tables) host.StartCoroutine(table.Init());
        // Waits up to 600 frames until every table reports isDoneParsing.
        Assert.True(TestWorld.RunUntil(() => tables.All(t => t.isDoneParsing), 600));
        Assert.Equal(0, EngineLoop.ExceptionCount);

        foreach (DataTableBaseInterface table in tables)
        {
            // Each table parsed rows of its own file: a header and at least one record.
            var file = (string)table.GetType().GetMethod("DataFileName", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(table, null);
            // Resources.Load takes a path without the extension, so everything from the first dot
            // onward is cut, for example "ZombieWaves.csv" becomes "ZombieWaves". A name without a
            // dot would make IndexOf return -1 and Substring throw.
            TextAsset csv = Resources.Load<TextAsset>(file.Substring(0, file.IndexOf('.')));
            // Blank lines are not counted, so a trailing newline does not pass for a record; the
            // file name is the failure message.
            Assert.True(csv != null && csv.text.Split('\n').Count(l => l.Trim().Length > 0) >= 2, file);
        }
    }

    [Fact]
    public void WavesWalkEveryTierAndStayOnTier3000PastTheLastStage()
    {
        TestWorld.Begin();
        ZombieDataTableStage stage = TestWorld.LoadTable<ZombieDataTableStage>();

        // Inside a tier the wave counts up; after wave 10 the next tier starts at wave 1.
        ZombieDataTableWaveTierInfo next = stage.GetNextWave(7, 4);
        Assert.Equal(7, next.tierIdentifier);
        Assert.Equal(5, next.currentWaveIdentifier);
        next = stage.GetNextWave(7, 10);
        Assert.Equal(8, next.tierIdentifier);
        Assert.Equal(1, next.currentWaveIdentifier);
        Assert.Equal(10, next.maxWaveIdentifier);

        // Every tier the waves walk through has its row, up to the last stage 3000.
        int tier = 1, wave = 1;
        // 30000 steps from 1-1: each tier takes ten steps, so after 29990 steps play is on 3000-1,
        // nine more reach 3000-10, and the last step wraps to 3000-1 instead of 3001. The row is
        // checked before each step, so the last pair checked is 3000-10.
        for (int step = 0; step < 3000 * 10; step++)
        {
            Assert.NotNull(stage.Get(tier).WaveInfo(ZombieDataTableStageRecordWaveInfo.GetWaveType(wave)));
            next = stage.GetNextWave(tier, wave);
            tier = next.tierIdentifier;
            wave = next.currentWaveIdentifier;
        }
        Assert.Equal(3000, tier);
        Assert.Equal(1, wave);
        Assert.Equal(3000, stage.MaxStageIdentifier());

        // Past the last stage play stays on tier 3000.
        next = stage.GetNextWave(3000, 10);
        Assert.Equal(3000, next.tierIdentifier);
        Assert.Equal(1, next.currentWaveIdentifier);
        // Wave 10 is a boss wave, so its total reward must exceed that of the normal wave 1 on the
        // same tier.
        Assert.True(stage.TotalEnzymeReward(3000, 10) > stage.TotalEnzymeReward(3000, 1));
    }

    [Fact]
    public void QuotedCellArrivesAsOneCell()
    {
        TestWorld.Begin();
        ZombieDataTableStage stage = TestWorld.LoadTable<ZombieDataTableStage>();

        // Row 1 holds "1,2" for the normal wave: one cell, so the cells after it keep their columns.
        ZombieDataTableStageRecord record = stage.Get(1);
        // The quoted cell keeps its order, 1 then 2.
        Assert.Equal(new List<int> { 1, 2 }, record.WaveInfo(ZombieDataTableStageRecordWaveInfo.WaveType.Normal).zombieIdentifierList);
        Assert.Equal(new List<int> { 4 }, record.WaveInfo(ZombieDataTableStageRecordWaveInfo.WaveType.Boss).zombieIdentifierList);
        Assert.Equal(new List<int> { 3 }, record.WaveInfo(ZombieDataTableStageRecordWaveInfo.WaveType.MiddleBoss).zombieIdentifierList);
        // Rewards are value x 10^exponent: normal 5 x 1, middle boss (wave 5) 1.5 x 10, boss (wave 10) 4 x 10.
        Assert.Equal(5d, stage.TotalEnzymeReward(1, 3));
        Assert.Equal(15d, stage.TotalEnzymeReward(1, 5));
        Assert.Equal(40d, stage.TotalEnzymeReward(1, 10));
    }

    [Fact]
    public void MissingStringKeyThrowsAndKnownKeysReadTheLanguageFile()
    {
        TestWorld.Begin();
        // The language is set before the table loads, so Get returns the English text.
        BlSingleton<GameSaveDataManager>.Instance.gnb_setting.SetLanguage("English");
        StringDataTable strings = TestWorld.LoadTable<StringDataTable>();

        Assert.Equal("OK", strings.Get("bat007"));
        Assert.Equal("Opens at tier 20", string.Format(strings.Get("bat003"), 20));
        // A missing key throws KeyNotFoundException and does not return a fallback text.
        Assert.Throws<KeyNotFoundException>(() => strings.Get("zzz999"));
    }

    [Fact]
    public void TenAndFiftyLevelCostsStopAtTheMaxLevel()
    {
        TestWorld.Begin();
        GNBDataTableLab lab = TestWorld.LoadTable<GNBDataTableLab>();
        GNBDataTableLab.Type type = GNBDataTableLab.Type.ZombieResearch;
        int maxLevel = lab.GetMaxUpgradeLevel(type);
        Assert.Equal(100, maxLevel);

        double ten = 0;
        // Sums levels 5 through 14, ten levels starting at the given one, to compare with the
        // table's own ten-level cost.
        for (int level = 5; level < 15; level++)
            ten += CurrencyHelper.GetExponentialCurrencyToTotal(lab.Get(type, level).requiredGoldAmount, lab.Get(type, level).requiredGoldAmountExponent);
        Assert.Equal(ten, lab.GetUpgradeRequrieCurrency(type, 5, 10), 6);
        Assert.True(lab.Get(type, 15).requiredGoldAmount * Math.Pow(10, lab.Get(type, 15).requiredGoldAmountExponent) > lab.Get(type, 14).requiredGoldAmount);

        // Near the top only the levels that exist are added: 96..100.
        double lastFive = 0;
        for (int level = 96; level <= 100; level++)
            lastFive += CurrencyHelper.GetExponentialCurrencyToTotal(lab.Get(type, level).requiredGoldAmount, lab.Get(type, level).requiredGoldAmountExponent);
        // Asked for 50 levels from 96, the table adds only the five that exist, 96 to 100, and
        // matches the hand-made sum to 6 decimal places.
        Assert.Equal(lastFive, lab.GetUpgradeRequrieCurrency(type, 96, 50), 6);
    }
}
