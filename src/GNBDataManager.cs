/*
 * Builds and caches upgrade data for heroes, the lab, the mine and trophies from the saved levels
 * in GameSaveDataManager. It also keeps a per-item upgradable flag and a per-feature notification
 * flag. Initialize must run once before anything else, since it allocates every array and data
 * object; ReLoadAllData and the narrower Reload methods later refresh those same objects in place.
 * Update polls about once per second and runs the five UpdateNotification_ methods, which raise a
 * notification only on a change, such as an item newly becoming upgradable or the free ticket
 * count rising. Hero prices and upgrade states come from LoadUpgradeStateRequireCurrency, which
 * needs the hero data loaded first.
 */
using UnityEngine;

public class GNBDataManager : BlSingleton<GNBDataManager>
{
    /// <summary>
    /// Set at the end of Initialize, so any later call returns at once; refreshing goes through
    /// ReLoadAllData instead.
    /// </summary>
    private bool m_bInitialize = false;

    /// <summary>
    /// Hero arrays are indexed by the hero identifier cast to int; every loop covers slots 1 to 5
    /// and slot 0 is never filled.
    /// </summary>
    public GNBHeroDataWeapon[] heroDataWeapon;
    public GNBHeroDataSkill[] heroDataSkill;
    /// <summary>
    /// Discounted enzyme price of whichever action heroUpgradeType holds for that hero (unlock,
    /// skill up or upgrade), set by LoadUpgradeStateRequireCurrency.
    /// </summary>
    public double[] currentHeroRequireCurrency;
    /// <summary>
    /// Jason weapon level a hero needs before it can be opened; read by CheckRequireJasonLevel.
    /// </summary>
    public int[] heroUnlockRequireLevel;
    public UIHeroLayer.UpgradeState[] heroUpgradeType;
    /// <summary>
    /// Upgradable state from the last poll; a false-to-true change is what sets
    /// enableNotificationGNBHero.
    /// </summary>
    public bool[] enableUpgradeHero;
    public bool enableNotificationGNBHero = false;

    public GNBLabData[] labData;
    public bool[] enableUpgradeLab;
    public bool enableNotificationGNBLab = false;

    public GNBMineData mineData;
    public bool enableUpgradeMine = false;
    public bool enableNotificationGNBMine = false;

    public GNBTrophyData[] trophyData;
    public bool[] enableUpgradeTrophy;

    /// <summary>
    /// The timer starts equal to the latency, so the first poll runs on the first frame that adds
    /// any delta time, then roughly once per second.
    /// </summary>
    private float m_updateLatency = 1.0f;
    private float m_updateTimer = 1.0f;

    /// <summary>
    /// Free ticket count seen at the previous item shop poll; an increase over it raises the item
    /// notification.
    /// </summary>
    private int ticketCountGNBItem = new int();
    public bool enableNotificationGNBItem = false;

    public void Initialize()
    {
        if( m_bInitialize == true )
        {
            return;
        }

        // Size 6 so hero identifiers index directly; the loops start at 1.
        heroDataWeapon = new GNBHeroDataWeapon[6];
        heroDataSkill = new GNBHeroDataSkill[6];
        currentHeroRequireCurrency = new double[6];
        heroUnlockRequireLevel = new int[6];
        enableUpgradeHero = new bool[6];
        heroUpgradeType = new UIHeroLayer.UpgradeState[6];

        for(int i = 1; i < 6; i++ )
        {
            heroDataWeapon[i] = new GNBHeroDataWeapon();
            // Weapon and skill objects for a hero are seeded from the saved levels at the same
            // index.
            heroDataWeapon[i].LoadData( ( HeroScriptData.Identifier )i, BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[i] );

            heroDataSkill[i] = new GNBHeroDataSkill();
            heroDataSkill[i].LoadData( ( HeroScriptData.Identifier )i, BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[i] );

            // Placeholder values only: the real state comes from ReloadAllHeroRequireCurrency
            // below and the flag from the first poll.
            heroUpgradeType[i] = UIHeroLayer.UpgradeState.Unlock;
            enableUpgradeHero[i] = false;

            // 영웅 활성화 요괴레벨 조건
            if( i == (int)HeroScriptData.Identifier.Jason )
            {
                // Jason needs no level; the other four read their threshold from a SystemDataTable
                // record, truncated to int.
                heroUnlockRequireLevel[i] = 0;
            }
            else if( i == (int)HeroScriptData.Identifier.Amy )
            {
                heroUnlockRequireLevel[i] = ( int )BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.Amy_unlock_level ).value;
            }
            else if( i == ( int )HeroScriptData.Identifier.Ed )
            {
                heroUnlockRequireLevel[i] = ( int )BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.Ed_unlock_level ).value;
            }
            else if( i == ( int )HeroScriptData.Identifier.Kurt )
            {
                heroUnlockRequireLevel[i] = ( int )BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.Kurt_unlock_level ).value;
            }
            else if( i == ( int )HeroScriptData.Identifier.Larry )
            {
                heroUnlockRequireLevel[i] = ( int )BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.Larry_unlock_level ).value;
            }
        }

        enableNotificationGNBHero = false;

        // Must come after the loop, because it reads heroDataWeapon and heroDataSkill for every
        // hero.
        ReloadAllHeroRequireCurrency();

        labData = new GNBLabData[5];
        enableUpgradeLab = new bool[5];
        // Lab types 0 to 3 are loaded from the saved upgrade levels at the same index.
        for( int i = 0; i < 4; i++ )
        {
            labData[i] = new GNBLabData();
            labData[i].LoadData( (GNBDataTableLab.Type)i, BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[i] );
            enableUpgradeLab[i] = false;
        }
        enableNotificationGNBLab = false;

        mineData = new GNBMineData();
        mineData.LoadData( BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel );
        enableUpgradeMine = false;
        enableNotificationGNBMine = false;

        // One entry per TrophyType 0 to 14. The data is loaded from levelArray, while the max
        // level check uses rewardedLevelArray.
        trophyData = new GNBTrophyData[15];
        enableUpgradeTrophy = new bool[15];
        for( int i = 0; i < 15; i++ )
        {
            trophyData[i] = new GNBTrophyData();
            trophyData[i].LoadData( (TrophyType)i, BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.levelArray[i] );

            // Seeding enableUpgradeTrophy here means trophies that are already upgradable at
            // startup count as known, so the first poll sends no event for them.
            if( trophyData[i].CheckCurrency() == true && trophyData[i].IsMaxLevel( BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.rewardedLevelArray[i] ) == false )
            {
                enableUpgradeTrophy[i] = true;
            }
            else
            {
                enableUpgradeTrophy[i] = false;
            }
        }

        // Any free tickets at startup turn the item notification on, and the count becomes the
        // baseline for later increases.
        ticketCountGNBItem = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.totalTicketCount;
        if( ticketCountGNBItem > 0 )
        {
            enableNotificationGNBItem = true;
        }

        m_bInitialize = true;
    }

    void Update()
    {
        // Relies on Initialize having run, because the polls read the arrays it creates.
        m_updateTimer += Time.deltaTime;

        if( m_updateTimer > m_updateLatency )
        {
            UpdateNotification();

            // Reset to zero rather than reduced by the latency, so time past the second is
            // dropped.
            m_updateTimer = 0.0f;
        }
    }

    /// <summary>
    /// Each poll updates its own flags, so their order does not change the results.
    /// </summary>
    private void UpdateNotification()
    {
        UpdateNotification_Hero();
        UpdateNotification_Lab();
        UpdateNotification_Mine();
        UpdateNotification_Trophy();
        UpdateNotification_ItemShop();
    }

    /// <summary>
    /// Refreshes in place every object Initialize created, so it requires Initialize first; cached
    /// maxLevel values are kept. Hero, lab and mine flags are cleared, so the next poll raises
    /// notifications again for anything still upgradable. Trophy flags are recomputed at once, and
    /// the item shop state is left alone.
    /// </summary>
    public void ReLoadAllData()
    {
        for( int i = 1; i < 6; i++ )
        {
            heroDataWeapon[i].LoadData( (HeroScriptData.Identifier)i, BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[i] );
            heroDataSkill[i].LoadData( (HeroScriptData.Identifier)i, BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[i] );

            heroUpgradeType[i] = UIHeroLayer.UpgradeState.Unlock;
            enableUpgradeHero[i] = false;
        }

        enableNotificationGNBHero = false;

        ReloadAllHeroRequireCurrency();

        for( int i = 0; i < 4; i++ )
        {
            labData[i].LoadData( (GNBDataTableLab.Type)i, BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[i] );
            enableUpgradeLab[i] = false;
        }

        enableNotificationGNBLab = false;

        mineData.LoadData( BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel );
        enableUpgradeMine = false;
        enableNotificationGNBMine = false;

        for( int i = 0; i < 15; i++ )
        {
            trophyData[i].LoadData( (TrophyType)i, BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.levelArray[i] );

            if( trophyData[i].CheckCurrency() == true && trophyData[i].IsMaxLevel( BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.rewardedLevelArray[i] ) == false )
            {
                enableUpgradeTrophy[i] = true;
            }
            else
            {
                enableUpgradeTrophy[i] = false;
            }
        }
    }

    /// <summary>
    /// Only recomputes hero prices and upgrade states from the hero data already loaded; saved
    /// weapon and skill levels are not re-read.
    /// </summary>
    public void ReloadHeroData()
    {
        ReloadAllHeroRequireCurrency();
    }

    /// <summary>
    /// Reloads lab data from the saved levels without touching the lab flags.
    /// </summary>
    public void ReloadLabData()
    {
        for( int i = 0; i < 4; i++ )
        {
            labData[i].LoadData( (GNBDataTableLab.Type)i, BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[i] );
        }
    }

    public void ReloadMineData()
    {
        mineData.LoadData( BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel );
    }

    /// <summary>
    /// Runs the per-hero action and price selection for heroes 1 to 5.
    /// </summary>
    public void ReloadAllHeroRequireCurrency()
    {
        for( int i = 1; i < 6; i++ )
        {
            LoadUpgradeStateRequireCurrency( i );
        }
    }

    /// <summary>
    /// Picks the next action and its price for a hero. A hero that is not opened gets unlock.
    /// Otherwise skill up is chosen while the skill is below max and the weapon level meets the
    /// next skill's required hero level; failing that, weapon upgrade while the weapon is below
    /// max. Prices are rebuilt from the raw record amount and exponent, not from the data objects'
    /// discounted totals, so the implant discount is applied once at the end.
    /// </summary>
    public void LoadUpgradeStateRequireCurrency( int heroType )
    {
        if( (bool)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[heroType] == false )
        {
            // The unlock price comes from the current weapon record, not from the next one.
            currentHeroRequireCurrency[heroType] = CurrencyHelper.GetExponentialCurrencyToTotal( heroDataWeapon[heroType].data.requiredEnzymeAmount, heroDataWeapon[heroType].data.requiredEnzymeExponent );
            heroUpgradeType[heroType] = UIHeroLayer.UpgradeState.Unlock;
        }
        else if( BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[heroType] < heroDataSkill[heroType].maxLevel &&
            BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[heroType] >= heroDataSkill[heroType].nextData.requiredHeroLevel )
        {
            // Skill up takes priority over weapon upgrade when both are possible.
            currentHeroRequireCurrency[heroType] = CurrencyHelper.GetExponentialCurrencyToTotal( heroDataSkill[heroType].nextData.requiredEnzymeAmount, heroDataSkill[heroType].nextData.requiredEnzymeExponent );
            heroUpgradeType[heroType] = UIHeroLayer.UpgradeState.SkillUp;
        }
        else if( BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[heroType] < heroDataWeapon[heroType].maxLevel )
        {
            currentHeroRequireCurrency[heroType] = CurrencyHelper.GetExponentialCurrencyToTotal( heroDataWeapon[heroType].nextData.requiredEnzymeAmount, heroDataWeapon[heroType].nextData.requiredEnzymeExponent );
            heroUpgradeType[heroType] = UIHeroLayer.UpgradeState.Upgrade;
        }

        // Example: an implant value of 0.25 gives ratio 0.75, so a price of 2000 enzyme becomes
        // 1500.
        double ratio = 1.0d - BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value( GNBDataTableImplant.Category.Cost_HeroUnlock );
        currentHeroRequireCurrency[heroType] = currentHeroRequireCurrency[heroType] * ratio;
    }

    /// <summary>
    /// Returns false only for a hero other than Jason whose required level is above Jason's current
    /// weapon level; Jason is always openable. Example: a requirement of 30 with Jason at level 25
    /// returns false.
    /// </summary>
    public static bool CheckRequireJasonLevel( int heroIdx )
    {
        bool bOpenable = true;

        if( heroIdx != (int)HeroDataTableCharacters.Type.Jason )
        {
            if( BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)HeroDataTableCharacters.Type.Jason].data.level < BlSingleton<GNBDataManager>.Instance.heroUnlockRequireLevel[heroIdx] )
            {
                bOpenable = false;
            }
        }

        return bOpenable;
    }

    /// <summary>
    /// An opened hero is marked upgradable when its price is strictly below current enzyme and its
    /// weapon or skill is not yet maxed. The notification is set only when a hero's flag turns from
    /// false to true, and it is cleared when no opened hero qualifies. If the notification is
    /// turned off while a hero stays upgradable, it stays off until some hero newly qualifies.
    /// </summary>
    private void UpdateNotification_Hero()
    {
        bool disableGNBNotification = false;

        for( int i = 1; i < 6; i++ )
        {
            // Unopened heroes skip the reset below, so their flag keeps its last value.
            if( !(bool)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[i] )
            {
                continue;
            }

            // Strict comparison, so enzyme equal to the price does not qualify; a price of 500
            // with 600 enzyme does.
            if( currentHeroRequireCurrency[i] < BlSingleton<GameSaveDataManager>.Instance.resource.enzyme )
            {
                if( !heroDataWeapon[i].IsMaxLevel( BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[i] )
                    || !heroDataSkill[i].IsMaxLevel( BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[i] ) )
                {
                    if( enableUpgradeHero[i] == false )
                    {
                        enableNotificationGNBHero = true;
                    }

                    enableUpgradeHero[i] = true;
                    disableGNBNotification = true;
                    continue;
                }
            }

            enableUpgradeHero[i] = false;
        }

        if( !disableGNBNotification )
            enableNotificationGNBHero = false;
    }

    /// <summary>
    /// Same pattern as the hero poll, driven by lab CheckCurrency and the lab max level. While the
    /// lab is closed nothing changes, so the flags keep their values.
    /// </summary>
    private void UpdateNotification_Lab()
    {
        if( BlSingleton<GameSaveDataManager>.Instance.gnb_lab.gnb_lab_opened == false )
        {
            return;
        }

        bool disableGNBNotification = false;

        for( int i = 0; i < 4; i++ )
        {
            if( labData[i].CheckCurrency() == true &&
               labData[i].IsMaxLevel( BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[i] ) == false )
            {
                if( enableUpgradeLab[i] == false )
                {
                    enableNotificationGNBLab = true;
                }

                enableUpgradeLab[i] = true;
                disableGNBNotification = true;
            }
            else
            {
                enableUpgradeLab[i] = false;
            }
        }

        if( !disableGNBNotification )
            enableNotificationGNBLab = false;
    }

    /// <summary>
    /// Single-item version of the pattern. Unlike the hero and lab polls, losing eligibility clears
    /// the notification directly.
    /// </summary>
    private void UpdateNotification_Mine()
    {
        if( BlSingleton<GameSaveDataManager>.Instance.gnb_factory.Is_GNB_Factory_Open == false )
        {
            return;
        }

        if( mineData.CheckCurrency() == true &&
           mineData.IsMaxLevel( BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel ) == false )
        {
            if( enableUpgradeMine == false )
            {
                enableNotificationGNBMine = true;
            }

            enableUpgradeMine = true;
        }
        else
        {
            enableUpgradeMine = false;
            enableNotificationGNBMine = false;
        }
    }

    /// <summary>
    /// Trophies have no notification flag. A trophy that newly becomes upgradable sends an
    /// AchievementTrophy event to the current scene's dynamic message manager; the event is skipped
    /// when no scene is returned.
    /// </summary>
    private void UpdateNotification_Trophy()
    {
        for( int i = 0; i < 15; i++ )
        {
            if( trophyData[i].CheckCurrency() == true &&
                trophyData[i].IsMaxLevel( BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.rewardedLevelArray[i] ) == false )
            {
                if( enableUpgradeTrophy[i] == false )
                {
                    if( TZSceneHelper.Scene() != null )
                    {
                        TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.AchievementTrophy);
                    }
                }

                enableUpgradeTrophy[i] = true;
            }
            else
            {
                enableUpgradeTrophy[i] = false;
            }
        }
    }

    /// <summary>
    /// Turns the item notification on when the free ticket count rose since the previous poll, for
    /// example from 2 to 3. Once it is on, this poll never turns it off.
    /// </summary>
    private void UpdateNotification_ItemShop()
    {
        int ticketCount = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.totalTicketCount;
        if( enableNotificationGNBItem == false )
        {
            if( ticketCount > ticketCountGNBItem )
            {
                enableNotificationGNBItem = true;
            }
            else
            {
                enableNotificationGNBItem = false;
            }
        }
        // The baseline is updated on every poll, so a drop followed by a rise still triggers.
        ticketCountGNBItem = ticketCount;
    }
}
