/// <summary>
/// Caches one hero weapon's current and next level records from HeroDataTableCharacters. It also
/// stores enzyme prices for the next level and for buying 10 or 50 levels at once, all reduced by
/// the Cost_HeroUnlock implant discount. GNBDataManager reads these to price unlocks and upgrades.
/// </summary>
public class GNBHeroDataWeapon : GNBDataInterface
{
    public HeroDataTableCharactersRecord data;
    public HeroDataTableCharactersRecord nextData;
    public double totalRequiredCurrency;
    public double totalRequiredCurrencyNext;
    public double total10LevelUpRequiredCurrency;
    public double total50LevelUpRequiredCurrency;
    /// <summary>
    /// -1 means not yet fetched; the table's max is read once and kept across reloads.
    /// </summary>
    public int maxLevel = -1;

    public void LoadData( HeroScriptData.Identifier type, int level )
    {
        if( maxLevel < 0 )
        {
            maxLevel = BlSingleton<HeroDataTableCharacters>.Instance.GetMaxUpgradeLevel( type );
        }

        double ratio = 1.0d - BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value( GNBDataTableImplant.Category.Cost_HeroUnlock );

        // At level 0, data and its total keep their previous values.
        if( level > 0 )
        {
            data = BlSingleton<HeroDataTableCharacters>.Instance.Get( ( int )type, level );
            totalRequiredCurrency = CurrencyHelper.GetExponentialCurrencyToTotal( data.requiredEnzymeAmount, data.requiredEnzymeExponent );
            totalRequiredCurrency = totalRequiredCurrency * ratio;
        }

        if( level < maxLevel )
        {
            nextData = BlSingleton<HeroDataTableCharacters>.Instance.Get( ( int )type, level + 1 );
            totalRequiredCurrencyNext = CurrencyHelper.GetExponentialCurrencyToTotal( nextData.requiredEnzymeAmount, nextData.requiredEnzymeExponent );
            totalRequiredCurrencyNext = totalRequiredCurrencyNext * ratio;

            // Bulk prices for 10 or 50 levels starting at level + 1 come from the table and get
            // the same discount; ratio 0.9 turns a 10-level cost of 5000 into 4500.
            total10LevelUpRequiredCurrency = BlSingleton<HeroDataTableCharacters>.Instance.GetUpgradeRequrieCurrency( type, level + 1, 10 );
            total10LevelUpRequiredCurrency = total10LevelUpRequiredCurrency * ratio;

            total50LevelUpRequiredCurrency = BlSingleton<HeroDataTableCharacters>.Instance.GetUpgradeRequrieCurrency( type, level + 1, 50 );
            total50LevelUpRequiredCurrency = total50LevelUpRequiredCurrency * ratio;
        }
        else
        {
            // At or above max, all next-level and bulk prices read 0 and nextData is null.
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

    public override bool CheckCurrency()
    {
        // Compares the current level's total, not the next one, with current enzyme.
        return CheckCurrency( totalRequiredCurrency, BlSingleton<GameSaveDataManager>.Instance.resource.enzyme );
    }
}
