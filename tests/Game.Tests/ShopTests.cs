using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The shops through their own handlers, in the battle (the items' effects act on it): the crystal item shop
// and the points (data) shop as the bottom bar opens them (the battle scene's layers, with their tables, cell
// prefabs and inspector fields), and the crystal packs bought in-app through the billing stand-in.
public class ShopTests
{
    #region building
    // A battle on a save whose tutorials are done, so the bar and the shop answer the player.
    static GameSaveDataManager Battle(bool newSave = true)
    {
        if (newSave)
        {
            TestWorld.Begin();
            GameSaveDataManager fresh = BlSingleton<GameSaveDataManager>.Instance;
            for (TutorialIdentifier t = TutorialIdentifier.GuideBattle; t < TutorialIdentifier.Max; t++)
                fresh.tutorial.Complete(t, true);
            fresh.FileSave();
            Together.TGSDK.PointsForTests = 0;
            UnityEngine.Purchasing.StoreController.PayForTests = false;
        }
        else
        {
            TestWorld.Restart();
        }
        TestWorld.EnterBattle();
        return BlSingleton<GameSaveDataManager>.Instance;
    }

    static void NoExceptions()
    {
        Assert.True(EngineLoop.ExceptionCount == 0, EngineLoop.LastException == null ? "" : EngineLoop.LastException.ToString());
    }

    // The shown row of an item, on the open layer.
    static UIItemCellData ItemCell(UILayer layer, ItemShopType type)
    {
        foreach (UIItemCellData cell in layer.GetComponentsInChildren<UIItemCellData>())
            if (cell.ItemData != null && cell.ItemData.itemType == type) return cell;
        return null;
    }

    static void SetCrystals(GameSaveDataManager save, int amount)
    {
        int now = save.resource.crystal.Get();
        if (now > amount) save.resource.crystal.Use(now - amount);
        else save.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, amount - now);
    }

    // Opens a shop by its icon in the bar's shop menu and waits out its opening.
    static UILayer Open(bool dataShop = false)
    {
        TestWorld.TapPopOut("IconShop", dataShop ? "DataShop" : "GemShop");
        EngineLoop.RunSeconds(0.6f);
        return BlSingleton<UILayerController>.Instance.CurrentLayer;
    }

    // Presses an item's button on the open shop and waits for the shop to close, after which the item acts.
    static void Use(UILayer layer, ItemShopType type)
    {
        UIItemCellData cell = ItemCell(layer, type);
        Assert.True(cell != null, type + " is not on the shop");
        cell.OnUseButtonClick();
        EngineLoop.RunSeconds(0.6f);
    }

    static HeroSkillEffectBoard Board { get { return BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance; } }

    // Ends the game as the player leaves it (its quit handlers save), then starts it again into the battle.
    static GameSaveDataManager QuitAndStartAgain()
    {
        EngineLoop.SendToAll("OnApplicationQuit");
        return Battle(newSave: false);
    }

    // The shown row of a crystal pack: the item shop's rows are looked through at the top of the packs and at the end.
    static UIGemsCellData GemCell(UIItemShopLayer shop, CrystalType type)
    {
        FieldInfo data = typeof(UIGemsCellData).GetField("m_gemsData", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (bool end in new[] { false, true })
        {
            if (end) shop.SetForceOffsetPosition(int.MaxValue); else shop.SetForceOffsetPosition();
            foreach (UIGemsCellData cell in shop.GetComponentsInChildren<UIGemsCellData>())
                if (((UIGemsData)data.GetValue(cell)).crystalType == type) return cell;
        }
        return null;
    }

    // Presses a crystal pack's buy button and lets the store answer.
    static void Buy(UIItemShopLayer shop, CrystalType type)
    {
        UIGemsCellData cell = GemCell(shop, type);
        Assert.True(cell != null, type + " is not on the shop");
        cell.OnBuyButtonClick();
        EngineLoop.RunFrames(3);
        Assert.False(BlSingleton<UILayerController>.Instance.isShowLoading);
    }
    #endregion

    [Fact]
    public void ItemShopItemsBoughtWithCrystalsOrATicketActThroughTheBoardAndComeBackAtTheNextStart()
    {
        GameSaveDataManager save = Battle();
        SystemDataTable system = BlSingleton<SystemDataTable>.Instance;
        // The new save's first free tickets pay for the reload time and the offline enzyme; the other takes crystals.
        var cases = new (ItemShopType item, HeroSkill.Type effect, double value, bool ticket)[]
        {
            (ItemShopType.DecreaseReloadTime, HeroSkill.Type.Item_DecreaseReloadTime, system.Get(SystemDataTableRecord.Type.Item_DecreaseReloadTime_Value).value, true),
            (ItemShopType.IncreaseOfflineEnzyme, HeroSkill.Type.Item_IncreaseOfflineEnzyme, system.Get(SystemDataTableRecord.Type.Item_IncreaseOfflineEnzyme_Value).value, true),
            (ItemShopType.AwakenWarpLv1, HeroSkill.Type.Item_AwakenWarp_Level1, 0.0, false),
        };
        foreach (var c in cases)
        {
            UILayer shop = Open();
            int price = ItemCell(shop, c.item).ItemData.RequireGems;
            if (c.ticket) Assert.Equal(1, save.gnb_itemShop.freeTicket.GetTicketCount((int)c.item));

            // Too few crystals (and no ticket): refused.
            SetCrystals(save, c.ticket ? 0 : price - 1);
            if (!c.ticket)
            {
                ItemCell(shop, c.item).OnUseButtonClick();
                EngineLoop.RunSeconds(0.6f);
                Assert.Equal(price - 1, save.resource.crystal.Get());
                Assert.False(Board.Exists(c.effect), c.item + " was given without its price");
                SetCrystals(save, price);
            }

            Use(shop, c.item);
            Assert.Equal(0, save.resource.crystal.Get());
            if (c.ticket) Assert.Equal(0, save.gnb_itemShop.freeTicket.GetTicketCount((int)c.item));
            Assert.True(Board.Exists(c.effect), c.item + " has no effect");
            Assert.Equal(c.value, Board.GetValue(c.effect));
            Assert.NotNull(save.gnb_itemShop.usingItem.Get((int)c.effect));
        }
        NoExceptions();

        QuitAndStartAgain();
        foreach (var c in cases)
        {
            Assert.True(Board.Exists(c.effect), c.item + " was not restored");
            Assert.Equal(c.value, Board.GetValue(c.effect));
        }
        NoExceptions();
    }

    [Fact]
    public void TheEnzymeBuffEarnedWithAnAdLastsItsTimeAlsoAcrossARestart()
    {
        GameSaveDataManager save = Battle();
        SystemDataTable system = BlSingleton<SystemDataTable>.Instance;
        float duration = (float)system.Get(SystemDataTableRecord.Type.EnzymeBuffDuration).value * 60f;
        int crystals = save.resource.crystal.Get();

        UILayer shop = Open();
        Use(shop, ItemShopType.EnzymeBuffWithAd);
        // The ad item leaves the shop open; the battle (and the buff's time) runs again once the player closes it.
        shop.CloseButtonClicked();
        EngineLoop.RunSeconds(0.6f);
        Assert.Equal(crystals, save.resource.crystal.Get());
        Assert.True(Board.Exists(HeroSkill.Type.Item_EnzymeBuff));
        Assert.Equal(system.Get(SystemDataTableRecord.Type.EnzymeBuffMultiplier).value, Board.GetValue(HeroSkill.Type.Item_EnzymeBuff));
        Assert.InRange(Board.RemainingTime(HeroSkill.Type.Item_EnzymeBuff), duration - 1f, duration);

        EngineLoop.RunSeconds(60f);
        float left = Board.RemainingTime(HeroSkill.Type.Item_EnzymeBuff);
        Assert.True(left < duration - 30f, "the buff's time did not run");
        NoExceptions();

        // The save counted the time down with the board, so the next start gives back what was left (less the
        // real seconds the restart took).
        save = QuitAndStartAgain();
        Assert.InRange(Board.RemainingTime(HeroSkill.Type.Item_EnzymeBuff), left - 30f, left);
        Assert.InRange(save.gnb_itemShop.usingItem.Get((int)HeroSkill.Type.Item_EnzymeBuff).remainingTime, left - 30f, left);
        NoExceptions();
    }

    [Fact]
    public void TheEnzymePackSendsGiftDronesAndTheSkillResetEndsTheHeroesCooldowns()
    {
        GameSaveDataManager save = Battle();
        ScenePlayManager play = UnityEngine.Object.FindObjectOfType<ScenePlayManager>();

        // The enzyme pack, for crystals: item drones bring the enzyme the row shows.
        UILayer shop = Open();
        UIItemData pack = ItemCell(shop, ItemShopType.EnzymePack).ItemData;
        SetCrystals(save, pack.RequireGems);
        Use(shop, ItemShopType.EnzymePack);
        Assert.Equal(0, save.resource.crystal.Get());
        FieldInfo info = typeof(DroneController).GetField("presentAdditionalInfoArray", BindingFlags.Instance | BindingFlags.NonPublic);
        double sent = 0;
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Untagged"))
        {
            DroneController d = go.GetComponent<DroneController>();
            if (d == null || d.source != DroneController.Source.Item) continue;
            Assert.Equal(DroneController.Present.Enzyme, d.present);
            object[] share = (object[])info.GetValue(d);
            Assert.Equal(pack.ExponentCurrentcy, (int)share[1]);
            sent += (float)share[0];
        }
        Assert.Equal(pack.AmountCurrency, sent, 3);

        // The skill reset, for the new save's free ticket: Jason's skill, cooling down, is ready again.
        HeroSkill skill = play.HeroManager_Get().Hero(0).skill;
        skill.Use();
        EngineLoop.RunSeconds(20f);
        Assert.Equal(HeroSkill.State.WaitingCoolTime, skill.state);
        Assert.Equal(1, save.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.ResetSkills));
        Use(Open(), ItemShopType.ResetSkills);
        EngineLoop.RunFrames(2);
        Assert.Equal(HeroSkill.State.Ready, skill.state);
        Assert.Equal(0, save.gnb_itemShop.freeTicket.GetTicketCount((int)ItemShopType.ResetSkills));
        Assert.Equal(0, save.resource.crystal.Get());
        NoExceptions();
    }

    [Fact]
    public void ThePointsShopRefusesWhileTheWalletHasNoPointsAndSellsWhenItHasThem()
    {
        GameSaveDataManager save = Battle();
        save.gnb_itemShop.freeTicket.UsedTicket((int)ItemShopType.DecreaseReloadTime); // the new save's ticket would pay
        try
        {
            // The wallet answers no points: the item, priced in points, is refused.
            UILayer shop = Open(dataShop: true);
            Assert.IsType<UIItemShopDataLayer>(shop);
            int price = ItemCell(shop, ItemShopType.DecreaseReloadTime).ItemData.RequireGems;
            Assert.Equal(BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, (int)ItemShopType.DecreaseReloadTime + 1).crystalPrice * 250, price);
            Assert.Equal(0, (double)save.resource.data);
            ItemCell(shop, ItemShopType.DecreaseReloadTime).OnUseButtonClick();
            EngineLoop.RunSeconds(0.6f);
            Assert.False(Board.Exists(HeroSkill.Type.Item_DecreaseReloadTime));
            shop.CloseButtonClicked();
            EngineLoop.RunSeconds(0.6f);

            // With points in the wallet, the shop's check reads them and the item is paid from the wallet.
            Together.TGSDK.PointsForTests = price + 7;
            shop = Open(dataShop: true);
            Assert.Equal(price + 7, (double)save.resource.data);
            Use(shop, ItemShopType.DecreaseReloadTime);
            Assert.True(Board.Exists(HeroSkill.Type.Item_DecreaseReloadTime));
            Assert.Equal(7, Together.TGSDK.PointsForTests);
            Assert.Equal(7, (double)save.resource.data);
            EngineLoop.RunSeconds(3f); // GarleVex checks the order two seconds later

            NoExceptions();
        }
        finally
        {
            Together.TGSDK.PointsForTests = 0;
        }
    }

    [Fact]
    public void CrystalPacksAreDeclinedUnlessPaidThenGrantedOnceAndAReplayedReceiptIsRefused()
    {
        GameSaveDataManager save = Battle();
        try
        {
            var shop = (UIItemShopLayer)Open();
            int crystals = save.resource.crystal.Get();

            // The billing stand-in declines (the first press may only start the store): nothing is granted.
            Buy(shop, CrystalType.Crystal_6);
            Buy(shop, CrystalType.Crystal_6);
            Assert.Equal(crystals, save.resource.crystal.Get());
            Assert.Equal(0, save.systemInfo.totalCost);

            // Paid: the pack's crystals, once.
            UnityEngine.Purchasing.StoreController.PayForTests = true;
            Buy(shop, CrystalType.Crystal_6);
            Assert.Equal(crystals += 60, save.resource.crystal.Get());
            Assert.Equal(6, save.systemInfo.totalCost);

            // The store hands back the same receipt: refused by its signature.
            UnityEngine.Purchasing.StoreController.ReplayReceiptForTests = true;
            Buy(shop, CrystalType.Crystal_6);
            UnityEngine.Purchasing.StoreController.ReplayReceiptForTests = false;
            Assert.Equal(crystals, save.resource.crystal.Get());
            Assert.Equal(6, save.systemInfo.totalCost);

            // The starter pack, once: its button is then off.
            Buy(shop, CrystalType.Crystal_1);
            Assert.Equal(crystals += 15, save.resource.crystal.Get());
            Assert.Equal(1, PlayerPrefs.GetInt("StarterPackBought"));
            Assert.False(GemCell(shop, CrystalType.Crystal_1).m_cellButton.UIButton.enabled);

            // The month card: 30 crystals now and 29 more days of the daily diamond.
            int days = save.systemInfo.leftDiamondDays;
            Buy(shop, CrystalType.Crystal_month);
            Assert.Equal(crystals += 30, save.resource.crystal.Get());
            Assert.Equal(days + 29, (int)save.systemInfo.leftDiamondDays);

            // Ads removed: no crystals, the side button goes.
            Buy(shop, CrystalType.Crystal_removead);
            Assert.Equal(crystals, save.resource.crystal.Get());
            Assert.True(save.systemInfo.hasPayForRemoveAd);
            Assert.False(GameObject.Find("Canvas/InfoSideController").transform.Find("RemoveAD").gameObject.activeSelf);
            Assert.Equal(6 + 1 + 30 + 18, save.systemInfo.totalCost);
            NoExceptions();

            // At the next start the shop no longer offers the starter pack nor the ad removal.
            UnityEngine.Purchasing.StoreController.PayForTests = false;
            save = QuitAndStartAgain();
            Assert.Equal(crystals, save.resource.crystal.Get());
            shop = (UIItemShopLayer)Open();
            Assert.NotNull(GemCell(shop, CrystalType.Crystal_6));
            Assert.Null(GemCell(shop, CrystalType.Crystal_1));
            Assert.Null(GemCell(shop, CrystalType.Crystal_removead));
            NoExceptions();
        }
        finally
        {
            UnityEngine.Purchasing.StoreController.PayForTests = false;
            UnityEngine.Purchasing.StoreController.ReplayReceiptForTests = false;
        }
    }
}
