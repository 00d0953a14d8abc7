/// <summary>
/// Trophy goal cache: the goal of the saved trophy level against the trophy's cumulative value.
/// </summary>
public class GNBTrophyData : GNBDataInterface
{
    public GNBDataTableTrophyRecord data;
    public double totalRequiredCurrency;
    public int maxLevel = -1;

    private TrophyType m_category;

    public void LoadData( TrophyType category, int level )
    {
        m_category = category;
        if( maxLevel < 0 )
        {
            maxLevel = BlSingleton<GNBDataTableTrophy>.Instance.GetMaxUpgradeLevel( category );
        }

        // Past the last level the table keeps giving the last goal.
        data = BlSingleton<GNBDataTableTrophy>.Instance.Get( category, level );
        totalRequiredCurrency = CurrencyHelper.GetExponentialCurrencyToTotal( data.value, data.exponent );
    }

    /// <summary>
    /// Takes the rewarded level: every level is rewarded once it reaches maxLevel.
    /// </summary>
    public bool IsMaxLevel( int level )
    {
        return level >= maxLevel;
    }

    public override bool CheckCurrency()
    {
        return CheckCurrency( totalRequiredCurrency, BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)m_category].value );
    }
}
