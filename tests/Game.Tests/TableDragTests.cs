using System.Reflection;
using UnityEngine;
using Xunit;

// The item shop's table, as the bottom bar opens it in the battle, under a person's drag (a finger that goes
// down, moves a step each frame and lifts): the rows follow the finger, so the crystal packs below the first
// screen come up and take a tap, and the button where the drag started is not clicked. With scrolling off the
// table stays where it is.
public class TableDragTests
{
    // The shown row of a crystal pack.
    static UIGemsCellData GemRow(BlTable table, CrystalType type)
    {
        FieldInfo data = typeof(UIGemsCellData).GetField("m_gemsData", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (BlTableCell cell in table.CellList)
        {
            UIGemsCellData row = cell.DataTransform.GetComponent<UIGemsCellData>();
            if (row != null && ((UIGemsData)data.GetValue(row)).crystalType == type) return row;
        }
        return null;
    }

    static void Drag(Vector2 from, float up)
    {
        Input.SimulateDrag(from, from + new Vector2(0f, up), 10);
        EngineLoop.RunFrames(12);
    }

    [Fact]
    public void ADragOnTheItemShopBringsUpItsLaterRowsWithoutClickingWhereItStarted()
    {
        TestWorld.Begin();
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        for (TutorialIdentifier t = TutorialIdentifier.GuideBattle; t < TutorialIdentifier.Max; t++)
            save.tutorial.Complete(t, true);
        save.FileSave();
        UnityEngine.Purchasing.StoreController.PayForTests = false;
        TestWorld.EnterBattle();
        save = BlSingleton<GameSaveDataManager>.Instance;
        save.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 10000);
        TestWorld.TapPopOut("IconShop", "GemShop");
        EngineLoop.RunSeconds(1f);
        BlTable table = BlSingleton<UILayerController>.Instance.CurrentLayer.GetComponentInChildren<BlTable>();
        Assert.Null(GemRow(table, CrystalType.Crystal_648));

        // The drag starts on the lowest item row's price button, which a tap would have used for crystals.
        UIItemCellData start = null;
        foreach (BlTableCell cell in table.CellList)
            start = cell.DataTransform.GetComponent<UIItemCellData>() ?? start;
        Vector2 from = TestWorld.Centre(start.m_cellButton.gameObject);
        int crystals = save.resource.crystal.Get();

        table.SetScrollEnable(false);
        Drag(from, 600f);
        Assert.Equal(0, table.CellList[0].Index);

        // Scrolling on: a short drag keeps that button under the finger, which lifts there without clicking
        // it; a longer one brings the packs up.
        table.SetScrollEnable(true);
        Drag(from, 150f);
        EngineLoop.RunSeconds(0.6f);
        Assert.Equal(crystals, save.resource.crystal.Get());
        Drag(from, 450f);
        UIGemsCellData pack = GemRow(table, CrystalType.Crystal_648);
        Assert.NotNull(pack);

        // Bought with taps on its button (the first press may only start the store).
        UnityEngine.Purchasing.StoreController.PayForTests = true;
        for (int tap = 0; tap < 2 && save.resource.crystal.Get() == crystals; tap++)
        {
            Input.SimulateTouch(TestWorld.Centre(pack.m_cellButton.gameObject));
            EngineLoop.RunFrames(3);
        }
        UnityEngine.Purchasing.StoreController.PayForTests = false;
        Assert.True(save.resource.crystal.Get() > crystals, "the pack brought up by the drag did not take a tap");
        Assert.True(EngineLoop.ExceptionCount == 0, EngineLoop.LastException == null ? "" : EngineLoop.LastException.ToString());
    }
}
