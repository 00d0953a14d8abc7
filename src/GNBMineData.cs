/// <summary>
/// Caches the single gold factory's current and next level records from GNBDataTableFactoryGold. It
/// stores enzyme prices for the next level and for buying 10 or 50 levels at once, all reduced by
/// the Cost_Production implant discount. GNBDataManager reloads it from the saved gold level and
/// polls CheckCurrency for the mine notification.
/// </summary>
public class GNBMineData : GNBDataInterface
{
    public GNBDataTableFactoryGoldRecord data;
    public GNBDataTableFactoryGoldRecord nextData;
    public double totalRequiredCurrency;
    public double totalRequiredCurrencyNext;
    public double total10LevelUpRequiredCurrency;
    public double total50LevelUpRequiredCurrency;
    /// <summary>
    /// -1 means not yet fetched; the table's max is read once and kept across reloads.
    /// </summary>
    public int maxLevel = -1;

    public void LoadData( int level )
    {
        if( maxLevel < 0 )
        {
            maxLevel = BlSingleton<GNBDataTableFactoryGold>.Instance.GetMaxUpgradeLevel();
        }

        double ratio = 1.0d - BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value( GNBDataTableImplant.Category.Cost_Production );

        // At level 0, data and its total keep their previous values.
        if( level > 0 )
        {
            data = BlSingleton<GNBDataTableFactoryGold>.Instance.Get( level );
            totalRequiredCurrency = CurrencyHelper.GetExponentialCurrencyToTotal( data.requiredEnzymeAmount, data.requiredEnzymeAmountExponent );
            totalRequiredCurrency = totalRequiredCurrency * ratio;
        }

        if( level < maxLevel )
        {
            nextData = BlSingleton<GNBDataTableFactoryGold>.Instance.Get( level + 1 );
            totalRequiredCurrencyNext = CurrencyHelper.GetExponentialCurrencyToTotal( nextData.requiredEnzymeAmount, nextData.requiredEnzymeAmountExponent );
            totalRequiredCurrencyNext = totalRequiredCurrencyNext * ratio;

            // Bulk prices for 10 or 50 levels starting at level + 1, discounted with the same
            // ratio; ratio 0.5 turns a cost of 300 into 150.
            total10LevelUpRequiredCurrency = BlSingleton<GNBDataTableFactoryGold>.Instance.GetUpgradeRequrieCurrency( level + 1, 10 );
            total10LevelUpRequiredCurrency = total10LevelUpRequiredCurrency * ratio;

            total50LevelUpRequiredCurrency = BlSingleton<GNBDataTableFactoryGold>.Instance.GetUpgradeRequrieCurrency( level + 1, 50 );
            total50LevelUpRequiredCurrency = total50LevelUpRequiredCurrency * ratio;
        }
        else
        {
            // At or above max, all next-level and bulk prices read 0.
            nextData = null;
            totalRequiredCurrencyNext = 0;
            total10LevelUpRequiredCurrency = 0;
            total50LevelUpRequiredCurrency = 0;
        }
    }

    public bool IsMaxLevel( int level )
    {
        return level >= maxLevel;
    }

    /// <summary>
    /// False while the factory is closed; otherwise compares the next level's enzyme price with
    /// current enzyme. At max level that price is 0, so callers also check IsMaxLevel.
    /// </summary>
    public override bool CheckCurrency()
    {
        if( BlSingleton<GameSaveDataManager>.Instance.gnb_factory.Is_GNB_Factory_Open == false )
        {
            return false;
        }

        return CheckCurrency( totalRequiredCurrencyNext, BlSingleton<GameSaveDataManager>.Instance.resource.enzyme );
    }
}
