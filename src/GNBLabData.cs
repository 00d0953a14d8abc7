/// <summary>
/// Caches one lab type's current and next level records from GNBDataTableLab. It stores gold prices
/// for the next level and for buying 10 or 50 levels at once, all reduced by the Cost_Lab implant
/// discount. GNBDataManager reloads it from the saved lab level and polls CheckCurrency for
/// notifications.
/// </summary>
public class GNBLabData : GNBDataInterface
{
    public GNBDataTableLabRecord data;
    public GNBDataTableLabRecord nextData;
    public double totalRequiredCurrency;
    public double totalRequiredCurrencyNext;
    public double total10LevelUpRequiredCurrency;
    public double total50LevelUpRequiredCurrency;
    /// <summary>
    /// -1 means not yet fetched; the table's max is read once per object and kept across reloads.
    /// </summary>
    public int maxLevel = -1;

    public void LoadData( GNBDataTableLab.Type type, int level )
    {
        if( maxLevel < 0 )
        {
            maxLevel = BlSingleton<GNBDataTableLab>.Instance.GetMaxUpgradeLevel( type );
        }

        double ratio = 1.0d - BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value( GNBDataTableImplant.Category.Cost_Lab );

        // At level 0, data and its total keep their previous values.
        if( level > 0 )
        {
            data = BlSingleton<GNBDataTableLab>.Instance.Get( type, level );
            totalRequiredCurrency = CurrencyHelper.GetExponentialCurrencyToTotal( data.requiredGoldAmount, data.requiredGoldAmountExponent );
            totalRequiredCurrency = totalRequiredCurrency * ratio;
        }

        if( level < maxLevel )
        {
            nextData = BlSingleton<GNBDataTableLab>.Instance.Get( type, level + 1 );
            totalRequiredCurrencyNext = CurrencyHelper.GetExponentialCurrencyToTotal( nextData.requiredGoldAmount, nextData.requiredGoldAmountExponent );
            totalRequiredCurrencyNext = totalRequiredCurrencyNext * ratio;

            // Bulk prices for 10 or 50 levels starting at level + 1, discounted with the same
            // ratio; ratio 0.8 turns a cost of 1000 into 800.
            total10LevelUpRequiredCurrency = BlSingleton<GNBDataTableLab>.Instance.GetUpgradeRequrieCurrency( type, level + 1, 10 );
            total10LevelUpRequiredCurrency = total10LevelUpRequiredCurrency * ratio;

            total50LevelUpRequiredCurrency = BlSingleton<GNBDataTableLab>.Instance.GetUpgradeRequrieCurrency( type, level + 1, 50 );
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
    /// False while the lab is closed; otherwise compares the next level's gold price with current
    /// gold. At max level that price is 0, so callers also check IsMaxLevel.
    /// </summary>
    public override bool CheckCurrency()
    {
        if( BlSingleton<GameSaveDataManager>.Instance.gnb_lab.gnb_lab_opened == false )
        {
            return false;
        }

        return CheckCurrency( totalRequiredCurrencyNext, BlSingleton<GameSaveDataManager>.Instance.resource.gold );
    }
}
