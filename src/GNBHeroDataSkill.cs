/// <summary>
/// Caches one hero skill's current and next level records from HeroDataTableSkill, with enzyme
/// totals reduced by the Cost_HeroUnlock implant discount. GNBDataManager reloads it and reads
/// nextData and maxLevel to choose skill ups.
/// </summary>
public class GNBHeroDataSkill : GNBDataInterface
{
    public HeroDataTableSkillRecord data;
    public HeroDataTableSkillRecord nextData;
    public double totalRequiredCurrency;
    public double totalRequiredCurrencyNext;
    /// <summary>
    /// -1 means not yet fetched; LoadData reads the table's max once and keeps it across reloads.
    /// </summary>
    public int maxLevel = -1;

    public void LoadData( HeroScriptData.Identifier type, int level )
    {
        double ratio = 1.0d - BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value( GNBDataTableImplant.Category.Cost_HeroUnlock );

        // At level 0, data and its total keep their previous values.
        if( level > 0 )
        {
            data = BlSingleton<HeroDataTableSkill>.Instance.Get( type, level );
            totalRequiredCurrency = CurrencyHelper.GetExponentialCurrencyToTotal( data.requiredEnzymeAmount, data.requiredEnzymeExponent );
            totalRequiredCurrency = totalRequiredCurrency * ratio;
        }

        if( maxLevel < 0 )
        {
            maxLevel = BlSingleton<HeroDataTableSkill>.Instance.GetMaxUpgradeLevel( type );
        }

        if( level < maxLevel )
        {
            nextData = BlSingleton<HeroDataTableSkill>.Instance.Get( type, level + 1 );
            totalRequiredCurrencyNext = CurrencyHelper.GetExponentialCurrencyToTotal( nextData.requiredEnzymeAmount, nextData.requiredEnzymeExponent );
            totalRequiredCurrencyNext = totalRequiredCurrencyNext * ratio;
        }
        else
        {
            // At or above max there is no next record, and the next price reads 0.
            nextData = null;
            totalRequiredCurrencyNext = 0;
        }
    }

    public bool IsMaxLevel( int level )
    {
        return level >= maxLevel;
    }

    /// <summary>
    /// Compares the current level's total, not the next one, with current enzyme.
    /// </summary>
    public override bool CheckCurrency()
    {
        return CheckCurrency( totalRequiredCurrency, BlSingleton<GameSaveDataManager>.Instance.resource.enzyme );
    }
}
