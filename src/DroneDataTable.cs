/*
 * Holds drone reward rows (identifier, weight, minimum stage) and picks rewards from them. A
 * reward is unlocked once the player has awakened at least once or the saved current tier reaches
 * the row's minimum stage. GetWithCondition applies this rule to one present, while GetRandom and
 * GetRandomWithOnlyAvailableAd apply it to a candidate set and then make a weighted random draw.
 * Rows come from one CSV sheet or, through Reload, from a URL, and both routes add them through
 * DataParserEventHandler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class DroneDataTable : DataTableBase<DroneDataTable>
{
    private List<DroneDataTableRecord> recordList = new List<DroneDataTableRecord>();

    void Awake()
    {
    }

    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent
            , BlCSVParserRecord data, int sheetCount)
    {
        // Skips header row 0; the three Read calls take columns in order, since C# evaluates
        // arguments left to right.
        if (data.row >= 1)
        {
            // Retrieve csv element to create record class object, which is identical variable for Stage

            DroneDataTableRecord record = new DroneDataTableRecord(
                    data.Read().ToInt32()     // identifier
                    , data.Read().ToFloat()    // probability
                    , data.Read().ToInt32()    // minimumStage
                    );
            Add(record);
        }
    }

    protected override string DataFileName()
    {
        string[] contentsArray = new string[]
        {
            @"ScriptData/TapZombie_NpcReward/NpcReward.csv",
        };

        // With a single sheet, the base's currentParsingSheetIndex selects entry 0, the only path
        // in the array.
        return contentsArray[currentParsingSheetIndex];
    }

    protected override int SheetCount()
    {
        return 1; //primitive for single sheet - application
    }

    // ------------------------------ Public Interface ------------------------------
    public void Add(DroneDataTableRecord record)
    {
        recordList.Add(record);
    }

    public DroneDataTableRecord Get(int identifier)
    {
        IEnumerable<DroneDataTableRecord> findTables = recordList.Where(record => record.identifier == identifier);
        // First throws InvalidOperationException when no row has this identifier; with duplicates
        // the earliest row wins.
        return findTables.First();
    }

    public DroneDataTableRecord GetByPresent(int present)
    {
        IEnumerable<DroneDataTableRecord> findTables = recordList.Where(record => record.present == present);
        // present is the identifier minus one, set by the record, so present 5 matches the row
        // with identifier 6; throws InvalidOperationException when no row matches.
        return findTables.First();
    }
    public DroneDataTableRecord GetWithCondition(int present)
    {
        DroneDataTableRecord reward = null;
        // GetByPresent throws before the unlock check if the present has no row, so this method
        // returns null only for a locked reward.
        DroneDataTableRecord origin = GetByPresent(present);

        //adv health reward will be prepared only after first awake
        if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount >= 1f ||
                (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier >= origin.minimumStage)
        {
            reward = origin;
        }

        return reward;
    }

    // use only when drone is showed
    public DroneDataTableRecord GetRandom()
    {
        DroneDataTableRecord selectedRecord = null;
        List<DroneDataTableRecord> availableRewardList = new List<DroneDataTableRecord>();

        float totalProbability = 0f;

        int count = recordList.Count;
        for (int i = 0; i< count; i++)
        {
            //adv health reward will be prepared only after first awake
            if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount >= 1f ||
                        (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier >= recordList[i].minimumStage)
            {
                availableRewardList.Add(recordList[i]);
                totalProbability += recordList[i].probability;
            }
        }

        // Weighted draw: weights 2, 3 and 5 give a total of 10; a roll of 4 becomes 2 after the
        // first row and -1 after the second, so the second row is chosen. Each row's chance is its
        // weight over the total.
        float randomAddend = UnityEngine.Random.Range(0f, totalProbability);

        count = availableRewardList.Count;
        for (int i = 0; i< count; i++)
        {
            randomAddend -= availableRewardList[i].probability;
            if(randomAddend <= 0)
            {
                selectedRecord = availableRewardList[i];
                break;
            }
        }

        // A roll left above zero after every subtraction, which float rounding can cause when the
        // roll lands at the total, falls back to the last candidate.
        if (selectedRecord == null)
        {
            selectedRecord = availableRewardList.LastItem(); //primitive for divide sum
        }

        return selectedRecord;
    }

    /// <summary>
    /// Picks only from presents 6, 7 and 8, the ad rewards, using the same unlock rules; returns null
    /// when none of them is unlocked.
    /// </summary>
    public DroneDataTableRecord GetRandomWithOnlyAvailableAd()
    {
        DroneDataTableRecord selectedRecord = null;
        List<DroneDataTableRecord> availableRewardList = new List<DroneDataTableRecord>();

        float totalProbability = 0f;

        AddAvailableRewardList(ref availableRewardList, ref totalProbability, (int)DroneController.Present.EnzymeWithAd);
        AddAvailableRewardList(ref availableRewardList, ref totalProbability, (int)DroneController.Present.GoldWithAd);
        AddAvailableRewardList(ref availableRewardList, ref totalProbability, (int)DroneController.Present.CrystalWidthAd);

        float randomAddend = UnityEngine.Random.Range(0f, totalProbability);

        // Same cumulative subtraction as in GetRandom; here no fallback follows the loop.
        int count = availableRewardList.Count;
        for (int i = 0; i < count; i++)
        {
            randomAddend -= availableRewardList[i].probability;
            if (randomAddend <= 0)
            {
                selectedRecord = availableRewardList[i];
                break;
            }
        }

        return selectedRecord;
    }

    private void AddAvailableRewardList(ref List<DroneDataTableRecord> list,
            ref float totalProbability, int present)
    {
        // Locked presents come back null and are left out, so the list and the running total stay
        // in step.
        DroneDataTableRecord rewardTable = GetWithCondition(present);
        if (rewardTable != null)
        {
            list.Add(rewardTable);
            totalProbability += rewardTable.probability;
        }
    }

    // ------------------------------ Loader ------------------------------
    public void Reload(string csvUrl)
    {
        StartCoroutine(ReloadCoroutine(csvUrl));
    }

    private IEnumerator ReloadCoroutine(string csvUrl)
    {
        // Initialized remains false until download and parsing finish, and is set true even if the
        // request failed.
        Initialized = false;
        {
            WWW csvWWW = new WWW(csvUrl);
            yield return csvWWW;

            if (csvWWW.error == null)
            {
                // Clearing happens only after a successful download, so a failed request keeps the
                // earlier records.
                recordList.Clear();

                BlCSVParser parser = BlCSVParser.Create();
                parser.Delegator += DataParserEventHandler;
                yield return StartCoroutine(
                    parser.ParseCSVTextAssetCoroutine(string.Empty, csvWWW.text)
                );
            }
        }
        Initialized = true;
    }
}
