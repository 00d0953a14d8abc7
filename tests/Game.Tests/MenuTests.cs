/*
 * Drives the menu screens through their own button handlers and checks the results in
 * GameSaveDataManager: hero weapon and skill levels, laboratory cells, the gold mine, implants,
 * trophies, the bottom bar's badges and lock notice, and awakening. Begin must run first, because
 * it loads the tables and hands back the save. The test then writes save fields and calls Scene,
 * which builds the screen and initializes GNBDataManager from those fields. Node, ImageList,
 * Canvas, Bar and PopOut build the UI trees the builders and the bar need. Tests that need
 * ScenePlayManager start from Battle instead of Scene, with a lambda that prepares the save.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static DroneAndRewardTests;

// The menu jobs through the menu screens' own handlers. Each test loads the tables the menus read, builds the
// screen as the battle scene holds it (SceneBuilders' layer) in a scene of its own, presses the screen's buttons
// and checks the save data. Hero unlock and awaken go through ScenePlayManager, so they run in the battle, opened
// from its bottom bar, as does the bar's lock notice.
public class MenuTests
{
    #region building
    /// <summary>
    /// Starts the test world and loads the tables the menu code reads, before any screen exists.
    /// Returns the save singleton so a test can set fields before Scene and read them back after
    /// each click.
    /// </summary>
    static GameSaveDataManager Begin()
    {
        TestWorld.Begin();
        TestWorld.LoadTable<SystemDataTable>();
        TestWorld.LoadTable<LanguageFontSizeDataTable>();
        TestWorld.LoadTable<StringDataTable>();
        TestWorld.LoadTable<ExpMarkDataTable>();
        TestWorld.LoadTable<HeroDataTableCharacters>();
        TestWorld.LoadTable<HeroDataTableSkill>();
        TestWorld.LoadTable<HeroDataTableDefinition>();
        TestWorld.LoadTable<GNBDataTableLab>();
        TestWorld.LoadTable<GNBDataTableFactoryGold>();
        TestWorld.LoadTable<GNBDataTableTrophy>();
        TestWorld.LoadTable<GNBDataTableImplant>();
        TestWorld.LoadTable<HeroDataTableImplantRequiredChip>();
        TestWorld.LoadTable<ItemPriceTable>();
        return BlSingleton<GameSaveDataManager>.Instance;
    }

    // Builds the screen as a scene load does (Awake after the whole tree is there), then starts the menu data.
    static void Scene(Action build)
    {
        // The builder runs inside LoadNow, so a local that the lambda assigns (layer, cells,
        // table, bar) is still null until this call returns.
        SceneManager.RegisterBuilder("MenuTest", build);
        SceneManager.LoadNow("MenuTest");
        // Initialized after the scene so that GNBDataManager sees the save values the test wrote
        // beforehand, such as an opened factory or a raised lab level.
        BlSingleton<GNBDataManager>.Instance.Initialize();
        // One frame lets the new components' first updates run before the test presses anything.
        EngineLoop.RunFrame();
    }

    /// <summary>
    /// Makes a named UI node of the given size. With a null parent it stays a root object, as the
    /// canvas does.
    /// </summary>
    static GameObject Node(string name, Transform parent, float width = 100f, float height = 40f)
    {
        var go = new GameObject(name);
        // Passing false keeps the node's local placement under its parent instead of preserving a
        // world position.
        if (parent != null) go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    /// <summary>
    /// Adds the Image first, then a UIImageList beside it. The list's sprite array has count slots,
    /// all null; Bar uses three per bar icon.
    /// </summary>
    static UIImageList ImageList(GameObject go, int count)
    {
        go.AddComponent<Image>();
        var list = go.AddComponent<UIImageList>();
        list.Images = new Sprite[count];
        return list;
    }

    /// <summary>
    /// The 720×1280 root with a Canvas component, under which every screen builder and the bar are
    /// placed.
    /// </summary>
    static Transform Canvas()
    {
        GameObject canvas = Node("Canvas", null, 720f, 1280f);
        canvas.AddComponent<Canvas>();
        return canvas.transform;
    }

    #endregion

    [Fact]
    public void HeroWeaponLevelsUpBy1_10_50AndItsSkillUpPayingEnzyme()
    {
        // Begin comes first so the tables exist when Scene builds the hero layer.
        GameSaveDataManager save = Begin();
        UIHeroLayer layer = null;
        Scene(() => layer = SceneBuilders.HeroLayer(Canvas()));
        GNBDataManager data = BlSingleton<GNBDataManager>.Instance;
        int jason = (int)HeroScriptData.Identifier.Jason;
        // A huge enzyme balance keeps any step from running short until the last block sets it to
        // zero.
        save.resource.enzyme = 1e12;
        // Selecting Jason points the level, 10-level and 50-level buttons at his index.
        layer.OnSelectJasonButton();
        Assert.Equal(HeroScriptData.Identifier.Jason, layer.SelectedHero);

        // One level, at the next level's price.
        double enzyme = save.resource.enzyme;
        // The price is read before the click, because currentHeroRequireCurrency moves on to the
        // following level once the level is bought.
        double price = data.currentHeroRequireCurrency[jason];
        Assert.Equal(UIHeroLayer.UpgradeState.Upgrade, data.heroUpgradeType[jason]);
        layer.OnLevelButtonClicked();
        // The weapon starts at level 1, so one level gives 2. The precision of 6 decimal places on
        // the enzyme check allows for floating-point sums.
        Assert.Equal(2, (int)save.gnb_heroes.gnb_heroes_weaponLevel[jason]);
        Assert.Equal(enzyme - price, (double)save.resource.enzyme, 6);

        // Ten levels at the sum of their prices.
        enzyme = save.resource.enzyme;
        // The ten-level total is read before the click for the same reason, and 2 + 10 gives the
        // expected 12.
        price = data.heroDataWeapon[jason].total10LevelUpRequiredCurrency;
        layer.On10LevelUpButtonClicked();
        Assert.Equal(12, (int)save.gnb_heroes.gnb_heroes_weaponLevel[jason]);
        Assert.Equal(enzyme - price, (double)save.resource.enzyme, 6);

        // Past the skill's required hero level, the main button levels the skill up.
        Assert.Equal(UIHeroLayer.UpgradeState.SkillUp, data.heroUpgradeType[jason]);
        enzyme = save.resource.enzyme;
        price = data.currentHeroRequireCurrency[jason];
        // In the SkillUp state the main button spends on the skill instead: the skill goes from 1
        // to 2 and the weapon stays at 12.
        layer.OnLevelButtonClicked();
        Assert.Equal(2, (int)save.gnb_heroes.gnb_heroes_skillLevel[jason]);
        Assert.Equal(12, (int)save.gnb_heroes.gnb_heroes_weaponLevel[jason]);
        Assert.Equal(enzyme - price, (double)save.resource.enzyme, 6);

        enzyme = save.resource.enzyme;
        // 12 + 50 levels gives the expected 62.
        price = data.heroDataWeapon[jason].total50LevelUpRequiredCurrency;
        layer.On50LevelUpButtonClicked();
        Assert.Equal(62, (int)save.gnb_heroes.gnb_heroes_weaponLevel[jason]);
        Assert.Equal(enzyme - price, (double)save.resource.enzyme, 6);

        // Without the enzyme nothing happens.
        save.resource.enzyme = 0;
        // With a zero balance the ten-level button leaves the level at 62 and must not throw;
        // NoExceptions checks that at the end.
        layer.On10LevelUpButtonClicked();
        Assert.Equal(62, (int)save.gnb_heroes.gnb_heroes_weaponLevel[jason]);
        NoExceptions();
    }

    [Fact]
    public void LaboratoryCellsLevelUpBy1_10_50PayingGoldUpToTheirMaximum()
    {
        // The four cells come from the laboratory controller's m_cellList, captured during Scene.
        GameSaveDataManager save = Begin();
        UILaboratoryCell[] cells = null;
        Scene(() => cells = SceneBuilders.LaboratoryLayer(Canvas()).GetComponent<UILaboratoryCellController>().m_cellList);

        // Cell types 0 to 3 each run the same 1, 10, 50 and overshoot sequence, indexed
        // identically in cells, labData and GNB_Lab_UpgradeLevel.
        for (int type = 0; type < 4; type++)
        {
            UILaboratoryCell cell = cells[type];
            // labData[type] is read again for each price below, so each price is taken before its
            // click changes the level.
            GNBLabData data = BlSingleton<GNBDataManager>.Instance.labData[type];
            // Gold is reset for each type, which is why the first check compares against 1e12
            // minus the price.
            save.resource.gold = 1e12;

            // 1, then 10, then 50 levels, each paying the price shown on its button.
            double price = data.totalRequiredCurrencyNext;
            cell.OnLevelUpButtonClicked();
            // Levels start at 0 here, so the steps reach 1, then 1 + 10 = 11, then 11 + 50 = 61.
            Assert.Equal(1, (int)save.gnb_lab.GNB_Lab_UpgradeLevel[type]);
            Assert.Equal(1e12 - price, (double)save.resource.gold, 6);

            double gold = save.resource.gold;
            double price10 = data.total10LevelUpRequiredCurrency;
            cell.On10LevelUpButtonClicked();
            Assert.Equal(11, (int)save.gnb_lab.GNB_Lab_UpgradeLevel[type]);
            Assert.Equal(gold - price10, (double)save.resource.gold, 6);

            gold = save.resource.gold;
            double price50 = data.total50LevelUpRequiredCurrency;
            cell.On50LevelUpButtonClicked();
            Assert.Equal(61, (int)save.gnb_lab.GNB_Lab_UpgradeLevel[type]);
            Assert.Equal(gold - price50, (double)save.resource.gold, 6);

            // Past the maximum the level stops at it, and a maxed cell takes no more gold.
            cell.On50LevelUpButtonClicked();
            Assert.Equal(data.maxLevel, (int)save.gnb_lab.GNB_Lab_UpgradeLevel[type]);
            gold = save.resource.gold;
            // A press on a maxed cell is expected to leave the gold exactly unchanged.
            cell.OnLevelUpButtonClicked();
            Assert.Equal(data.maxLevel, (int)save.gnb_lab.GNB_Lab_UpgradeLevel[type]);
            Assert.Equal(gold, (double)save.resource.gold);
        }

        // Too little gold buys nothing.
        save.gnb_lab.GNB_Lab_UpgradeLevel[0] = 5;
        BlSingleton<GNBDataManager>.Instance.ReloadLabData();
        EngineLoop.RunFrame();
        save.resource.gold = 0;
        // At level 5 with no gold, the press is expected to buy nothing.
        cells[0].OnLevelUpButtonClicked();
        Assert.Equal(5, (int)save.gnb_lab.GNB_Lab_UpgradeLevel[0]);
        NoExceptions();
    }

    [Fact]
    public void GoldMineFillsUpToItsCapAndTheUpgradeCellRaisesTheRatePayingEnzyme()
    {
        GameSaveDataManager save = Begin();
        // The factory is opened and the mine guide marked done before Scene, so the mine layer is
        // built and initialized as an open, guided-past mine.
        save.gnb_factory.Is_GNB_Factory_Open = true;
        save.tutorial.Complete(TutorialIdentifier.GuideGNB_GoldMine, true);
        UIMineGoldCell cell = null;
        Scene(() => cell = SceneBuilders.MineLayer(Canvas()).GetComponentInChildren<UIMineGoldCell>());
        // The factory manager is started after the scene, once the mine cell exists.
        BlSingleton<UIMineFactoryManager>.Instance.Initialize();
        UIMineManager mineManager = VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance;

        // Gold accrues with time at the level's rate.
        double perSecond = mineManager.generateTotalGoldPerSecond;
        Assert.True(perSecond > 0);
        save.resource.gold = 0;
        // The extra 0.05 s makes sure the twentieth second has passed. The assertion expects
        // exactly 20 times the rate, so the gold is added in whole-second steps. For example, a
        // rate of 3 gives 60.
        EngineLoop.RunSeconds(20.05f);
        Assert.Equal(perSecond * 20, (double)save.resource.gold, 3);

        // ... and stops at the cap.
        save.resource.gold = mineManager.maxGoldNum - 1;
        EngineLoop.RunSeconds(10f);
        Assert.Equal((double)mineManager.maxGoldNum, (double)save.resource.gold);
        // The open mine screen follows it: full.
        UIMineFactoryLayer layer = cell.GetComponentInParent<UIMineFactoryLayer>();
        // With the gold at the cap, the open layer shows "100 %", and the time text shows the
        // goldMineFull string.
        Assert.Equal("100 %", layer.m_goldText.text);
        Assert.Equal(BlSingleton<StringDataTable>.Instance.Get("goldMineFull"), layer.m_timeText.text);

        // The upgrade cell pays the next level's enzyme and raises rate and cap.
        double cap = mineManager.maxGoldNum;
        GNBMineData data = BlSingleton<GNBDataManager>.Instance.mineData;
        // Exactly the next level's price, so the purchase leaves 0 enzyme. The second press below
        // then finds nothing to spend and the level stays at 2.
        save.resource.enzyme = data.totalRequiredCurrencyNext;
        cell.OnLevelUpButtonClicked();
        Assert.Equal(2, save.gnb_factory.gnb_factory_goldLevel);
        Assert.Equal(0, (double)save.resource.enzyme, 6);
        Assert.True(mineManager.generateTotalGoldPerSecond > perSecond);
        Assert.True(mineManager.maxGoldNum > cap);
        cell.OnLevelUpButtonClicked();
        Assert.Equal(2, save.gnb_factory.gnb_factory_goldLevel);

        // Exactly the ten-level total, taking the level from 2 to 12 and the enzyme back to 0.
        save.resource.enzyme = data.total10LevelUpRequiredCurrency;
        cell.On10LevelUpButtonClicked();
        Assert.Equal(12, save.gnb_factory.gnb_factory_goldLevel);
        Assert.Equal(0, (double)save.resource.enzyme, 3);

        // Offline gold: the rate times the time away, up to the room left under the cap.
        save.resource.gold = 0;
        // GetOfflineCoin takes minutes, so 30 becomes 30 × 60 seconds at the current rate, capped
        // by maxGoldNum while the gold is at 0.
        double expected = Math.Min(mineManager.generateTotalGoldPerSecond * 30 * 60, mineManager.maxGoldNum);
        Assert.Equal(expected, OfflineController.GetOfflineCoin(30), 3);
        // Five below the cap leaves room for only 5, whatever the rate.
        save.resource.gold = mineManager.maxGoldNum - 5;
        Assert.Equal(5, OfflineController.GetOfflineCoin(30), 3);
        NoExceptions();
    }

    [Fact]
    public void PullingUpAnImplantSpendsBioChipsAndSellingItPaysThemBack()
    {
        GameSaveDataManager save = Begin();
        GameSaveDataGNBImplant implant = save.gnb_implant;
        // Implant 21 is already open, so the pull picks another one.
        implant.openList[21] = true;
        implant.levelList[21] = 1;
        implant.openImplant.Add(21);
        // 1000 bio-chips cover the pull and the level-up, and 1000 crystals cover the sale cost
        // paid later.
        implant.bioChip = 1000;
        save.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 1000);

        UIImplantLayer layer = null;
        Scene(() => layer = SceneBuilders.ImplantLayer(Canvas()));
        BlTable table = layer.GetComponentInChildren<BlTable>();

        // The chip amount in record 1 of the required-chip table is what this pull is expected to
        // take.
        int price = BlSingleton<HeroDataTableImplantRequiredChip>.Instance.Get(1).requiredChipAmount;
        layer.OnPullUpImplantClick();
        Assert.Equal(1000 - price, implant.bioChip);
        // The open list grows from [21] to two entries, with the newly pulled implant at index 1.
        Assert.Equal(2, implant.openImplant.Count);
        int opened = implant.openImplant[1];
        Assert.True(implant.openList[opened]);
        Assert.Equal(1, implant.levelList[opened]);
        // A frame lets the table rebuild its rows so the new implant can be read from row 0.
        EngineLoop.RunFrame();

        // The newest implant is the table's first row; its cell levels it up for the next level's chips.
        UIImplantCellData cell = table.CellList[0].DataTransform.GetComponent<UIImplantCellData>();
        // The implant index doubles as its GNBDataTableImplant category, so level 2's price is
        // looked up by that category.
        var category = (GNBDataTableImplant.Category)opened;
        int levelPrice = BlSingleton<GNBDataTableImplant>.Instance.Get(category, 2).requiredBioChips;
        int chips = implant.bioChip;
        cell.OnLevelUpButtonClick();
        Assert.Equal(2, implant.levelList[opened]);
        Assert.Equal(chips - levelPrice, implant.bioChip);

        // Selling: crystals by SellImplant*, bio-chips back.
        SystemDataTable system = BlSingleton<SystemDataTable>.Instance;
        // Expected crystal cost: the basis value plus the increase value × 2, passed through
        // BlMath.RoundNumber with argument 1.
        int crystalCost = BlMath.RoundNumber((int)system.Get(SystemDataTableRecord.Type.SellImplantBasisCostCrystal).value
            + (int)((float)system.Get(SystemDataTableRecord.Type.SellImplantIncreaseCostCrystal).value * 2), 1);
        // Expected refund: the pull price plus the level-2 price times the return rate, truncated
        // to int.
        int returned = price + (int)(levelPrice * (float)system.Get(SystemDataTableRecord.Type.SellImplantRateOfReturnBiochip).value);
        chips = implant.bioChip;
        int crystals = save.resource.crystal.Get();
        // The cell is fetched again from row 0 rather than reused.
        cell = table.CellList[0].DataTransform.GetComponent<UIImplantCellData>();
        // The info button opens popupImplantInfo, and that popup's button performs the sale.
        cell.OnInfoButtonClick();
        Assert.True(layer.popupImplantInfo.gameObject.activeSelf);
        layer.popupImplantInfo.OnButtonClicked();
        Assert.False(implant.openList[opened]);
        Assert.Equal(0, implant.levelList[opened]);
        // The sale closes and zeroes the implant, leaving only the pre-opened 21.
        Assert.Equal(new[] { 21 }, implant.openImplant.ToArray());
        Assert.Equal(chips + returned, implant.bioChip);
        Assert.Equal(crystals - crystalCost, save.resource.crystal.Get());
        NoExceptions();
    }

    [Fact]
    public void ATrophyPassedByItsStatisticPaysItsCrystalsOnce()
    {
        GameSaveDataManager save = Begin();
        BlTable table = null;
        Scene(() => table = SceneBuilders.TrophyLayer(Canvas()).GetComponentInChildren<BlTable>());

        // Level 1 of the cumulative zombie-kill trophy. Its value and exponent are expanded into a
        // plain total so the kill count can be set just around it.
        GNBDataTableTrophyRecord goal = BlSingleton<GNBDataTableTrophy>.Instance.Get(TrophyType.ZombieKillCumulative, 1);
        double goalTotal = CurrencyHelper.GetExponentialCurrencyToTotal(goal.value, goal.exponent);
        // Row 0 is taken to be this trophy, matching index 0 in the trophy save arrays checked
        // below.
        UITrophyCellData cell = table.CellList[0].DataTransform.GetComponent<UITrophyCellData>();
        int crystals = save.resource.crystal.Get();

        // Below the goal nothing is paid.
        BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetKillZombies(goalTotal - 1);
        // Runs just over a second before each check, so the cell's state has refreshed after the
        // statistic changed.
        EngineLoop.RunSeconds(1.1f);
        cell.OnRewardButtonClick();
        Assert.Equal(crystals, save.resource.crystal.Get());
        Assert.False(cell.m_rewardButton.gameObject.activeSelf);

        // Passing it makes the reward claimable, once.
        BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetKillZombies(1);
        EngineLoop.RunSeconds(1.1f);
        Assert.True(cell.m_rewardButton.gameObject.activeSelf);
        cell.OnRewardButtonClick();
        Assert.Equal(crystals + goal.rewardFactor, save.resource.crystal.Get());
        // Claiming records level 1 as rewarded and moves the trophy on to level 2.
        Assert.Equal(1, save.gnb_trophy.rewardedLevelArray[0]);
        Assert.Equal(2, save.gnb_trophy.levelArray[0]);
        // A second claim after another refresh pays nothing and leaves the rewarded level at 1.
        EngineLoop.RunSeconds(1.1f);
        cell.OnRewardButtonClick();
        Assert.Equal(crystals + goal.rewardFactor, save.resource.crystal.Get());
        Assert.Equal(1, save.gnb_trophy.rewardedLevelArray[0]);
        NoExceptions();
    }

    [Fact]
    public void TheBarShowsABadgeWhileTheMineCanBeUpgradedOrATrophyClaimed()
    {
        GameSaveDataManager save = Begin();
        // The factory is opened, the FBLeaderboard pref set and the notification manager
        // initialized before the bar is built, so the bar starts from that state.
        save.gnb_factory.Is_GNB_Factory_Open = true;
        PlayerPrefs.SetInt("FBLeaderboard", 1);
        BlSingleton<UINotificationManager>.Instance.Initialize();
        GMBScript bar = null;
        Scene(() => bar = Bar());

        // By Bar's order, index 2 is IconMine and index 5 is IconExtra.
        RectTransform mineButton = bar.buttonObjectArray[2];
        RectTransform extraButton = bar.buttonObjectArray[5];
        // Each check waits 2.1 s so the badges have refreshed after the save changed.
        EngineLoop.RunSeconds(2.1f);
        Assert.Null(Badge(mineButton));
        Assert.Null(Badge(extraButton));

        // Enough enzyme for the mine's next level lights the mine button.
        save.resource.enzyme = BlSingleton<GNBDataManager>.Instance.mineData.totalRequiredCurrencyNext;
        EngineLoop.RunSeconds(2.1f);
        Assert.NotNull(Badge(mineButton));

        // Spending it puts the badge away.
        save.resource.enzyme = 0;
        EngineLoop.RunSeconds(2.1f);
        Assert.Null(Badge(mineButton));

        // A trophy goal reached lights the extra menu button, where the trophies are.
        BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetKillZombies(1e6);
        EngineLoop.RunSeconds(2.1f);
        Assert.NotNull(Badge(extraButton));
        NoExceptions();
    }

    /// <summary>
    /// Returns the button's notification tag only while it is active in the hierarchy, so a null
    /// result covers both a missing tag and a hidden one.
    /// </summary>
    static UINotificationTag Badge(RectTransform button)
    {
        UINotificationTag tag = button.GetComponentInChildren<UINotificationTag>();
        return tag != null && tag.gameObject.activeInHierarchy ? tag : null;
    }

    /// <summary>
    /// A bare UILayer that reports whatever GNBLayer it is given and plays no open or close
    /// animation, so the bar can switch layers without waiting.
    /// </summary>
    class PlaceholderLayer : UILayer
    {
        public UILayerController.GNBLayer type;
        public override UILayerController.GNBLayer GNBType() { return type; }
        protected override SceneAnimation OpenAnimation() { return SceneAnimation.None; }
        protected override SceneAnimation CloseAnimation() { return SceneAnimation.None; }
    }

    // The bottom bar: six bar buttons in order, the extra and shop pop-outs, and the layers it switches.
    static GMBScript Bar()
    {
        Transform canvas = Canvas();
        GameObject gmb = Node("GMB", canvas, 720f, 120f);
        var buttons = new RectTransform[10];
        string[] names = { "IconHero", "IconResearch", "IconMine", "IconImplant", "IconShop", "IconExtra" };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject icon = Node(names[i], gmb.transform, 120f, 120f);
            ImageList(icon, 3);
            buttons[i] = (RectTransform)icon.transform;
        }
        GNBIconAnimation[] extraIcons = PopOut<GNBExtraIcon>("ExtraIcon", gmb.transform, "Trophy", "Setting", "LeaderBoard", "Social");
        buttons[6] = extraIcons[1].GetComponent<RectTransform>();
        buttons[7] = extraIcons[0].GetComponent<RectTransform>();
        buttons[8] = extraIcons[2].GetComponent<RectTransform>();
        buttons[9] = extraIcons[3].GetComponent<RectTransform>();
        PopOut<GNBShopIcon>("ShopIcon", gmb.transform, "GemShop", "DataShop");

        // Eight placeholder layers whose type equals their array index, so layerObjectArray[i]
        // reports GNBLayer i.
        var layers = new UILayer[8];
        for (int i = 0; i < layers.Length; i++)
        {
            PlaceholderLayer layer = Node("Layer" + i, canvas, 600f, 800f).AddComponent<PlaceholderLayer>();
            layer.type = (UILayerController.GNBLayer)i;
            layers[i] = layer;
        }

        // GMBScript is added after the icons, pop-outs and layers exist, and its arrays and
        // background and loading nodes are set before GMBController is added.
        GMBScript script = gmb.AddComponent<GMBScript>();
        script.layerObjectArray = layers;
        script.buttonObjectArray = buttons;
        script.layerBackground = Node("LayerBackground", canvas);
        script.layerLoading = Node("LayerLoading", canvas);
        gmb.AddComponent<GMBController>();
        return script;
    }

    /// <summary>
    /// Builds a pop-out: a container, a 120×300 masked child, and one 120×100 GNBIconAnimation per
    /// name under the mask. The T component goes on last, after its icons exist. The icons are
    /// returned in argument order.
    /// </summary>
    static GNBIconAnimation[] PopOut<T>(string name, Transform parent, params string[] icons) where T : MonoBehaviour
    {
        GameObject go = Node(name, parent);
        GameObject mask = Node("Mask", go.transform, 120f, 300f);
        mask.AddComponent<Mask>();
        var result = new GNBIconAnimation[icons.Length];
        for (int i = 0; i < icons.Length; i++)
            result[i] = Node(icons[i], mask.transform, 120f, 100f).AddComponent<GNBIconAnimation>();
        go.AddComponent<T>();
        return result;
    }

    [Fact]
    public void ANewHeroUnlocksInOrderPayingEnzymeAndJoinsTheBattle()
    {
        // Jason at Amy_unlock_level (10) makes Amy the next hero to unlock.
        ScenePlayManager play = Battle(s => s.gnb_heroes.gnb_heroes_weaponLevel[(int)HeroScriptData.Identifier.Jason] = 10);
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        // Opening through the controller, as the bar's hero button would. LayerArray[0] is the
        // hero layer, and the half-second wait lets it finish opening.
        BlSingleton<UILayerController>.Instance.GNBController.OnHeroClicked();
        UIHeroLayer layer = (UIHeroLayer)BlSingleton<UILayerController>.Instance.LayerArray[0];
        EngineLoop.RunSeconds(0.5f);
        Assert.True(layer.gameObject.activeSelf);
        save.resource.enzyme = 1e12;

        // Kurt comes after Amy: not yet.
        layer.OnSelectKurtButton();
        // Kurt is not next in line, so the press neither opens him nor spends any of the 1e12
        // enzyme.
        layer.OnLevelButtonClicked();
        Assert.False(save.gnb_heroes.gnb_heroes_opened[(int)HeroScriptData.Identifier.Kurt]);
        Assert.Equal(1e12, (double)save.resource.enzyme);

        int amy = (int)HeroScriptData.Identifier.Amy;
        layer.OnSelectAmyButton();
        Assert.Equal(UIHeroLayer.UpgradeState.Unlock, BlSingleton<GNBDataManager>.Instance.heroUpgradeType[amy]);
        double price = BlSingleton<GNBDataManager>.Instance.currentHeroRequireCurrency[amy];
        // Amy's unlock takes the price shown for her and adds her to the running battle as the
        // second hero, behind Jason.
        layer.OnLevelButtonClicked();
        Assert.True(save.gnb_heroes.gnb_heroes_opened[amy]);
        Assert.Equal(1e12 - price, (double)save.resource.enzyme, 3);
        Assert.Equal(2, play.HeroManager_Get().HeroCount());
        Assert.Equal(HeroScriptData.Identifier.Amy, play.HeroManager_Get().Hero(1).scriptData.identifier);
        EngineLoop.RunSeconds(1f);
        NoExceptions();
    }

    [Fact]
    public void ALockedBarButtonShowsWhenItOpensHeldAMomentThenFadingAway()
    {
        // At tier 2 the laboratory is still locked.
        Battle(s => s.stage.currentTier = 2);
        Transform bar = GameObject.Find("GMB").transform;
        GameObject notice = bar.Find("GNBLaboratoryRequireMessage").gameObject;
        Assert.False(notice.activeSelf);

        // Tapping the locked research icon shows the notice and leaves the laboratory layer at
        // LayerArray[1] closed.
        TestWorld.Tap(bar.Find("IconResearch").gameObject);
        Assert.True(notice.activeSelf);
        Assert.False(BlSingleton<UILayerController>.Instance.LayerArray[1].gameObject.activeSelf);
        Text text = notice.GetComponentInChildren<Text>();
        Assert.Contains("Opens at tier " + BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_MinimumTierIdentifierToOpen(), text.text);

        // Held at full alpha for a second, then faded out over two.
        EngineLoop.RunSeconds(0.9f);
        // At 0.9 s the text is still fully opaque, at 1.9 s it is partway faded, and at 3.4 s the
        // notice has been switched off.
        Assert.Equal(1f, text.color.a);
        EngineLoop.RunSeconds(1f);
        Assert.InRange(text.color.a, 0.05f, 0.95f);
        EngineLoop.RunSeconds(1.5f);
        Assert.False(notice.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void AwakeningFromTheImplantScreenResetsTheRunKeepsWhatItKeepsAndReturnsThroughSceneAwaken()
    {
        int jason = (int)HeroScriptData.Identifier.Jason;
        // The save is shaped before the battle loads: tier 40, large balances, Jason at 100, lab
        // cell 0 at 10, 3 bio-chips, 50 extra crystals.
        ScenePlayManager play = Battle(s =>
        {
            s.stage.currentTier = 40;
            s.resource.enzyme = 1e9;
            s.resource.gold = 1e9;
            s.gnb_heroes.gnb_heroes_weaponLevel[jason] = 100;
            s.gnb_lab.GNB_Lab_UpgradeLevel[0] = 10;
            s.gnb_implant.bioChip = 3;
            s.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 50);
        });
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        // The crystal count is taken after the battle has started, so the check after awakening
        // compares against what the run held.
        int crystals = save.resource.crystal.Get();
        // The awaken warp bought at level 2: the next run starts AwakenWarp_Lv2 (20) tiers on.
        BlSingleton<ItemManager>.Instance.Activate(HeroSkill.Type.Item_AwakenWarp_Level2);

        // The implant layer sits in LayerArray at the index of GNBLayer.Implant.
        var implant = (UIImplantLayer)BlSingleton<UILayerController>.Instance.LayerArray[(int)UILayerController.GNBLayer.Implant];
        BlSingleton<UILayerController>.Instance.GNBController.OnImplantClicked();
        EngineLoop.RunSeconds(0.5f);
        // The awaken button opens the awaken layer inside the implant screen, and that layer's
        // button performs the awakening.
        implant.OnAwakenClick();
        EngineLoop.RunSeconds(0.5f);
        Assert.True(implant.IsAwakenLayerOpened);
        implant.GetComponentInChildren<UIAwakenLayer>().OnAwakenButtonClick();

        // Reset as GameSaveDataBlock.AwakenInitialize says, the bio-chips for tier 40 paid; crystals, warp and tutorial kept.
        Assert.Equal(1 + 20, (int)save.stage.currentTier);
        Assert.Equal(0, (double)save.resource.enzyme);
        Assert.Equal(0, (double)save.resource.gold);
        Assert.Equal(1, (int)save.gnb_heroes.gnb_heroes_weaponLevel[jason]);
        Assert.Equal(0, (int)save.gnb_lab.GNB_Lab_UpgradeLevel[0]);
        // The 3 chips held plus the amount HeroDataTableImplantChip gives for tier 40.
        Assert.Equal(3 + BlSingleton<HeroDataTableImplantChip>.Instance.Get(40), save.gnb_implant.bioChip);
        Assert.Equal(crystals, save.resource.crystal.Get());
        Assert.NotNull(save.gnb_itemShop.usingItem.Get((int)HeroSkill.Type.Item_AwakenWarp_Level2));
        Assert.True(save.tutorial.Complete(TutorialIdentifier.GuideBattle));
        Assert.Equal(1, (int)BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount);

        Assert.True(TestWorld.RunUntil(() => SceneManager.GetActiveScene().name == "SceneAwaken", 120));
        ScenePlayManager next = null;
        Assert.True(TestWorld.RunUntil(() => (next = UnityEngine.Object.FindObjectOfType<ScenePlayManager>()) != null && next.zombieManager != null, 1200));
        EngineLoop.RunSeconds(1f);
        // The battle after SceneAwaken has a new ScenePlayManager, yet it starts at the same tier
        // 21 set by the reset.
        Assert.NotSame(play, next);
        Assert.Equal(21, (int)save.stage.currentTier);
        NoExceptions();
    }
}
