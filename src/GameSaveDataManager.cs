/*
 * Keeps the game's save state as section objects that share an Initialize, WriteTo, ReadFrom,
 * OnSuspend and OnResume contract, plus a singleton manager that persists them to a file. Most
 * sections write a version number followed by their fields. They read by resetting to defaults,
 * reading the stored version, then dispatching to the reader for that layout, and finally setting
 * version to the latest so the next write uses the current layout. The manager reaches the
 * sections through a GameSaveDataBlock created in Awake, where it also loads or creates the save
 * file. It keeps a backup copy after each good load, autosaves from Update on a timer, forwards
 * pause and quit to the block, and compares the clock with the stored last play time to count and
 * escalate abuse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Tracks crystals as separate append-only lists of additions and uses for each source, so a
/// balance is recomputed from the entries on each query rather than stored.
/// </summary>
public class GameSaveDataCrystal : GameSaveDataManagerInterface, BlMemoryStreamHandler {
    private const int latestVersion = 1;

    private int version;

    public enum CrystalSource {
        InPlay,

        InAppBilling
    }

    private List<int> crystalSourceInPlayList;

    private List<int> crystalSourceInAppBillingList;

    private List<int> crystalUsedInPlayList;

    private List<int> crystalUsedInAppBillingList;

    private bool getDefaultCrystal;

    /// <summary>
    /// Resets to an empty ledger; ReadFrom calls this first, so a stream with an unrecognised
    /// version leaves empty lists rather than the previous contents.
    /// </summary>
    public void Initialize() {
        version = 1;
        crystalSourceInPlayList = new List<int>();
        crystalSourceInAppBillingList = new List<int>();
        crystalUsedInPlayList = new List<int>();
        crystalUsedInAppBillingList = new List<int>();
        getDefaultCrystal = false;
    }

    /// <summary>
    /// Stores the amount as a new entry exactly as given; an enum value outside the two cases is
    /// ignored.
    /// </summary>
    public void Add(CrystalSource source, int amount) {
        switch (source) {
        case CrystalSource.InPlay:
            crystalSourceInPlayList.Add(amount);
            break;
        case CrystalSource.InAppBilling:
            crystalSourceInAppBillingList.Add(amount);
            break;
        }
    }

    /// <summary>
    /// Total of both source balances, e.g. InPlay additions 100 and uses 40 plus InAppBilling
    /// additions 50 and no uses gives 60 + 50 = 110.
    /// </summary>
    public int Get() {
        return Get(CrystalSource.InPlay) + Get(CrystalSource.InAppBilling);
    }

    /// <summary>
    /// Sums the source's additions and subtracts the sum of its uses on every call, so the cost
    /// grows with the number of recorded entries.
    /// </summary>
    public int Get(CrystalSource source) {
        int result = 0;
        switch (source) {
        case CrystalSource.InAppBilling: {
            int i = 0;
            for (int count = crystalSourceInAppBillingList.Count; i < count; i++) {
                result += crystalSourceInAppBillingList[i];
            }

            i = 0;
            for (int count = crystalUsedInAppBillingList.Count; i < count; i++) {
                result -= crystalUsedInAppBillingList[i];
            }

            break;
        }
        case CrystalSource.InPlay: {
            int j = 0;
            for (int count2 = crystalSourceInPlayList.Count; j < count2; j++) {
                result += crystalSourceInPlayList[j];
            }

            j = 0;
            for (int count2 = crystalUsedInPlayList.Count; j < count2; j++) {
                result -= crystalUsedInPlayList[j];
            }

            break;
        }
        }

        return result;
    }

    /// <summary>
    /// Spends from the InAppBilling balance first and charges only the remainder to InPlay.
    /// Example: InAppBilling balance 30 and amount 50 give amount3 = 30, amount drops to 20,
    /// amount2 = 20, so 20 is recorded as an InPlay use and 30 as an InAppBilling use. With an
    /// InAppBilling balance of zero or less the whole amount goes to InPlay, and an amount of zero
    /// or less records nothing.
    /// </summary>
    public void Use(int amount) {
        int num = Get(CrystalSource.InAppBilling);
        int amount2 = 0;
        int amount3 = 0;
        if (Get(CrystalSource.InAppBilling) > 0) {
            if (amount > num) {
                amount3 = num;
            } else {
                amount3 = amount;
            }

            amount -= amount3;
        }

        if (amount > 0) {
            amount2 = amount;
        }

        if (amount2 > 0) {
            Use(CrystalSource.InPlay, amount2);
        }

        if (amount3 > 0) {
            Use(CrystalSource.InAppBilling, amount3);
        }
    }

    /// <summary>
    /// Appends a use entry without looking at the balance; Use(int) is what decides how a spend is
    /// split between sources.
    /// </summary>
    public void Use(CrystalSource source, int amount) {
        switch (source) {
        case CrystalSource.InPlay:
            crystalUsedInPlayList.Add(amount);
            break;
        case CrystalSource.InAppBilling:
            crystalUsedInAppBillingList.Add(amount);
            break;
        }
    }

    /// <summary>
    /// True only while no InAppBilling addition has ever been recorded; uses are not counted, so
    /// spending those crystals back down to zero still returns false.
    /// </summary>
    public bool IsAvailableBannerAds() {
        if (crystalSourceInAppBillingList.Count > 0) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The order here must match the case 1 reads in ReadFrom; getDefaultCrystal is not part of the
    /// stream.
    /// </summary>
    public void WriteTo(BlMemoryStream destination) {
        destination.Write(version);
        destination.Write(crystalSourceInPlayList);
        destination.Write(crystalSourceInAppBillingList);
        destination.Write(crystalUsedInPlayList);
        destination.Write(crystalUsedInAppBillingList);
    }

    /// <summary>
    /// Returns false for a version above latestVersion, and then no fields are read, so the empty
    /// lists from Initialize remain. Version is forced to 1 afterwards so the next WriteTo uses the
    /// current layout.
    /// </summary>
    public bool ReadFrom(BlMemoryStream source) {
        bool result = true;

        Initialize();
        version = source.ReadInt();
        if (version > latestVersion) {
            result = false;
        }

        switch (version) {
        case 1:
            crystalSourceInPlayList = source.ReadIntList();
            crystalSourceInAppBillingList = source.ReadIntList();
            crystalUsedInPlayList = source.ReadIntList();
            crystalUsedInAppBillingList = source.ReadIntList();
            break;
        }

        version = 1;

        return result;
    }

    public void OnSuspend() { }

    public void OnResume() { }
}

/// <summary>
/// Holds currency amounts as ObscuredDouble from the CodeStage Anti-Cheat library, which keeps the
/// values obscured in memory, and owns the crystal ledger, whose bytes are nested inside this
/// section's stream.
/// </summary>
public class GameSaveDataResource : GameSaveDataManagerInterface, BlMemoryStreamHandler {
    private const int latestVersion = 1;

    private int version;

    public ObscuredDouble enzyme;

    public ObscuredDouble coin;

    public ObscuredDouble ammo;

    public ObscuredDouble gold;

    public ObscuredDouble data;

    public GameSaveDataCrystal crystal = new GameSaveDataCrystal();

    /// <summary>
    /// With includeCrystal false the currencies are zeroed but the crystal ledger keeps its
    /// entries.
    /// </summary>
    public void Initialize(bool includeCrystal) {
        version = 1;
        enzyme = 0.0;
        coin = 0.0;
        ammo = 0.0;
        gold = 0.0;
        data = 0.0;
        if (includeCrystal) {
            crystal.Initialize();
        }
    }

    public void Initialize() {
        Initialize(true);
    }

    /// <summary>
    /// Each ObscuredDouble is cast to a plain double for writing; the order must match the case 1
    /// reads, with the crystal block last.
    /// </summary>
    public void WriteTo(BlMemoryStream destination) {
        destination.Write(version);
        destination.Write((double) enzyme);
        destination.Write((double) coin);
        destination.Write((double) ammo);
        destination.Write((double) gold);
        crystal.WriteTo(destination);
    }

    /// <summary>
    /// A false result from the nested crystal read makes the whole read false. A version above
    /// latestVersion also returns false after reading nothing, leaving the values set by
    /// Initialize(true).
    /// </summary>
    public bool ReadFrom(BlMemoryStream source) {
        bool result = true;

        Initialize(true);
        version = source.ReadInt();
        switch (version) {
        case 1:
            enzyme = source.ReadDouble();
            coin = source.ReadDouble();
            ammo = source.ReadDouble();
            gold = source.ReadDouble();
            if (!crystal.ReadFrom(source)) {
                result = false;
            }

            break;
        }

        if (version > latestVersion) {
            result = false;
        }

        version = 1;

        return result;
    }

    public void OnSuspend() { }

    public void OnResume() { }
}

/// <summary>
/// Review and like flags plus the time a review was last seen, with three stored layouts in which
/// each newer one appends fields to the previous one.
/// </summary>
public class GameSaveDataEstimate : GameSaveDataManagerInterface, BlMemoryStreamHandler {
    private const int latestVersion = 3;

    private int version;

    public bool isReviewed;

    public bool bShowAmyReview;

    public bool bShowLarryReview;

    public bool bShowDroneReview;

    public bool bShowTrophyReview;

    public bool bShowImplantReview;

    /// <summary>
    /// Written with ToBinary, which keeps the DateTimeKind; Initialize sets it to local time.
    /// </summary>
    public DateTime lastSeenReview;

    public bool bFacebookLike;

    public void Initialize() {
        version = latestVersion;
        isReviewed = false;
        bShowAmyReview = false;
        bShowLarryReview = false;
        bShowDroneReview = false;
        bShowTrophyReview = false;
        bShowImplantReview = false;
        lastSeenReview = DateTime.Now;
        bFacebookLike = false;
    }

    public void WriteTo(BlMemoryStream destination) {
        destination.Write(version);
        destination.Write(isReviewed);
        destination.Write(bShowAmyReview);
        destination.Write(bShowLarryReview);
        destination.Write(bShowDroneReview);
        destination.Write(bShowTrophyReview);
        destination.Write(bShowImplantReview);
        destination.Write(lastSeenReview.ToBinary());
        destination.Write(bFacebookLike);
    }

    /// <summary>
    /// A version 1 stream has no timestamp, so lastSeenReview keeps the DateTime.Now set by
    /// Initialize; versions 1 and 2 have no like flag, so bFacebookLike stays false.
    /// </summary>
    public bool ReadFrom(BlMemoryStream source) {
        bool result = true;
        Initialize();
        version = source.ReadInt();
        if (version > latestVersion) {
            result = false;
        }

        switch (version) {
        case 1:
            Version1Read(source);
            break;
        case 2:
            Version2Read(source);
            break;
        case 3:
            Version3Read(source);
            break;
        }

        version = latestVersion;

        return result;
    }

    /// <summary>
    /// Each reader calls the previous one first because layouts only append. A version 3 stream is
    /// therefore read as the six version 1 flags, then the timestamp, then the like flag, which is
    /// the WriteTo order.
    /// </summary>
    private void Version3Read(BlMemoryStream source) {
        Version2Read(source);
        bFacebookLike = source.ReadBool();
    }

    private void Version2Read(BlMemoryStream source) {
        Version1Read(source);
        lastSeenReview = DateTime.FromBinary(source.ReadInt64());
    }

    private void Version1Read(BlMemoryStream source) {
        isReviewed = source.ReadBool();
        bShowAmyReview = source.ReadBool();
        bShowLarryReview = source.ReadBool();
        bShowDroneReview = source.ReadBool();
        bShowTrophyReview = source.ReadBool();
        bShowImplantReview = source.ReadBool();
    }

    public void OnSuspend() { }

    public void OnResume() { }
}

/// <summary>
/// Keeps the friend IDs from which a reward has already been received.
/// </summary>
public class GameSaveDataSocial : GameSaveDataManagerInterface, BlMemoryStreamHandler {
    private const int latestVersion = 1;

    private int version;

    public List<string> receivedRewardFriendID = new List<string>();

    /// <summary>
    /// Only sets the version and leaves the friend list as it is; AwakenInitialize is what empties
    /// it.
    /// </summary>
    public void Initialize() {
        version = latestVersion;
    }

    public void AwakenInitialize() {
        receivedRewardFriendID.Clear();
    }

    public void WriteTo(BlMemoryStream destination) {
        destination.Write(version);
        destination.Write(receivedRewardFriendID);
    }

    /// <summary>
    /// Does not call Initialize first, so for an unrecognised version the list held before the call
    /// is kept.
    /// </summary>
    public bool ReadFrom(BlMemoryStream source) {
        bool result = true;
        version = source.ReadInt();

        if (version > latestVersion) {
            result = false;
        }

        switch (version) {
        case 1:
            Version1Read(source);
            break;
        }

        version = latestVersion;

        return result;
    }

    private void Version1Read(BlMemoryStream source) {
        receivedRewardFriendID = source.ReadStringList();
    }

    public void OnSuspend() { }

    public void OnResume() { }
}

/// <summary>
/// Has no version number; the stream holds a single int.
/// </summary>
public class GameSaveDataStatistic : GameSaveDataManagerInterface, BlMemoryStreamHandler {
    public int accumulatedStages = 0;

    public void Initialize() {
        accumulatedStages = 0;
    }

    public void WriteTo(BlMemoryStream destination) {
        destination.Write(accumulatedStages);
    }

    public bool ReadFrom(BlMemoryStream source) {
        bool result = true;
        Initialize();
        accumulatedStages = source.ReadInt();
        return result;
    }
    public void OnSuspend() { }

    public void OnResume() { }
}

/// <summary>
/// Session times, daily flags, cloud identity and abuse counters, stored in eight cumulative
/// layouts.
/// </summary>
public class GameSaveDataSystemInfo : GameSaveDataManagerInterface, BlMemoryStreamHandler {
    private const int latestVersion = 8;

    private int version;

    public DateTime lastPlayTime;

    /* ver 8 */
    public DateTime lastNetTime;

    public bool hasLoginReward;

    public bool hasDailyChallenge;

    public bool hasDailyDiamond;

    public bool hasPayForRemoveAd;

    public int totalCost;

    public ObscuredInt leftDiamondDays;

    public double firstSaveTime_Old;

    public bool bOldVersion;

    public DateTime firstSaveTime;

    public DateTime onlineRunTime;

    public double totalOnlinePlayThisTime;

    public bool isRunOnline;

    public bool bSynchronizeData;

    public string cloudUserID;

    public int abuseStep;

    public int abuseCount;

    public bool abusePunish;

    public bool bAbused;

    public int accumulatedAbuseCount;

    /// <summary>
    /// lastPlayTime and firstSaveTime start from the same UtcNow value, and firstSaveTime_Old is
    /// that time of day in seconds, e.g. 13:30:00 gives 48600.
    /// </summary>
    public void Initialize() {
        version = latestVersion;
        lastPlayTime = DateTime.UtcNow;

        /* ver 8 */
        lastNetTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        leftDiamondDays = 0;
        totalCost = 0;
        hasDailyChallenge = false;
        hasLoginReward = false;
        hasDailyDiamond = false;
        hasPayForRemoveAd = false;

        firstSaveTime_Old = lastPlayTime.TimeOfDay.TotalSeconds;
        bOldVersion = false;
        firstSaveTime = lastPlayTime;
        bSynchronizeData = false;
        abuseStep = 0;
        abuseCount = 0;
        abusePunish = false;
        bAbused = false;
        cloudUserID = string.Empty;
        totalOnlinePlayThisTime = 0.0;
        isRunOnline = false;
        accumulatedAbuseCount = 0;
    }

    /// <summary>
    /// Always writes the version 8 layout, whose order must match Version1Read through Version8Read
    /// run as a chain. totalOnlinePlayThisTime, isRunOnline, onlineRunTime and bAbused are not in
    /// the stream.
    /// </summary>
    public void WriteTo(BlMemoryStream destination) {
        destination.Write(version);
        destination.Write(lastPlayTime.ToBinary());
        destination.Write(firstSaveTime_Old);
        destination.Write(bOldVersion);
        destination.Write(firstSaveTime.ToBinary());
        destination.Write(bSynchronizeData);
        destination.Write(abuseStep);
        destination.Write(abuseCount);
        destination.Write(abusePunish);
        destination.Write(cloudUserID);
        destination.Write(accumulatedAbuseCount);

        /* ver 8 */
        destination.Write(lastNetTime.ToBinary());
        destination.Write((int) leftDiamondDays);
        destination.Write(totalCost);
        destination.Write(hasDailyChallenge);
        destination.Write(hasLoginReward);
        destination.Write(hasDailyDiamond);
        destination.Write(hasPayForRemoveAd);
    }

    /// <summary>
    /// An older stream fills only the fields its layout has, and later fields keep their Initialize
    /// defaults; e.g. a version 5 stream leaves cloudUserID empty and lastNetTime at the 1970
    /// value.
    /// </summary>
    public bool ReadFrom(BlMemoryStream source) {
        bool result = true;
        Initialize();
        version = source.ReadInt();
        if (version > latestVersion) {
            result = false;
        }

        switch (version) {
        case 1:
            Version1Read(source);
            break;
        case 2:
            Version2Read(source);
            break;
        case 3:
            Version3Read(source);
            break;
        case 4:
            Version4Read(source);
            break;
        case 5:
            Version5Read(source);
            break;
        case 6:
            Version6Read(source);
            break;
        case 7:
            Version7Read(source);
            break;
        case 8:
            Version8Read(source);
            break;
        }

        version = latestVersion;
        return result;
    }

    private void Version1Read(BlMemoryStream source) {
        lastPlayTime = DateTime.FromBinary(source.ReadInt64());
    }

    /// <summary>
    /// From here on each reader runs its predecessor first and then reads only the fields its
    /// version added.
    /// </summary>
    private void Version2Read(BlMemoryStream source) {
        Version1Read(source);
        firstSaveTime_Old = source.ReadDouble();
        bOldVersion = source.ReadBool();
    }

    private void Version3Read(BlMemoryStream source) {
        Version2Read(source);
        firstSaveTime = DateTime.FromBinary(source.ReadInt64());
    }

    private void Version4Read(BlMemoryStream source) {
        Version3Read(source);
        bSynchronizeData = source.ReadBool();
    }

    private void Version5Read(BlMemoryStream source) {
        Version4Read(source);
        abuseStep = source.ReadInt();
        abuseCount = source.ReadInt();
        abusePunish = source.ReadBool();
    }

    private void Version6Read(BlMemoryStream source) {
        Version5Read(source);
        cloudUserID = source.ReadString();
    }

    private void Version7Read(BlMemoryStream source) {
        Version6Read(source);
        accumulatedAbuseCount = source.ReadInt();
    }

    /// <summary>
    /// Reads all version 7 fields through the chain, then the version 8 fields in WriteTo order;
    /// leftDiamondDays is stored as a plain int and becomes an ObscuredInt on assignment.
    /// </summary>
    private void Version8Read(BlMemoryStream source) {
        Version7Read(source);
        lastNetTime = DateTime.FromBinary(source.ReadInt64());
        leftDiamondDays = source.ReadInt();
        totalCost = source.ReadInt();
        hasDailyChallenge = source.ReadBool();
        hasLoginReward = source.ReadBool();
        hasDailyDiamond = source.ReadBool();
        hasPayForRemoveAd = source.ReadBool();
    }

    public void OnSuspend() { }

    public void OnResume() { }
}

/// <summary>
/// Completion flags indexed by TutorialIdentifier plus the identifiers whose reward was received,
/// with four stored layouts.
/// </summary>
public class GameSaveDataTutorial : GameSaveDataManagerInterface, BlMemoryStreamHandler {
    private const int latestVersion = 4;

    private int version;

    private bool[] completeFlagArray;

    private List<int> rewardRecrivedTutorialIdentifierList;

    /// <summary>
    /// The identifier's int value is the array index, so it must be below the array length: 18
    /// after Initialize, or the length produced by the read.
    /// </summary>
    public bool Complete(TutorialIdentifier identifier) {
        return completeFlagArray[(int) identifier];
    }

    public void Complete(TutorialIdentifier identifier, bool flag) {
        completeFlagArray[(int) identifier] = flag;
    }

    public void Initialize() {
        version = latestVersion;
        int flagCount = 18;
        completeFlagArray = new bool[flagCount];
        for (int i = 0; i < completeFlagArray.Length; i++) {
            completeFlagArray[i] = false;
        }

        rewardRecrivedTutorialIdentifierList = new List<int>();
    }

    public void WriteTo(BlMemoryStream destination) {
        destination.Write(version);
        destination.Write(completeFlagArray);
        destination.Write(rewardRecrivedTutorialIdentifierList);
    }

    /// <summary>
    /// Unlike the other sections, each layout reader replaces the array and list on its own rather
    /// than calling an earlier reader.
    /// </summary>
    public bool ReadFrom(BlMemoryStream source) {
        bool result = true;
        Initialize();
        version = source.ReadInt();
        if (version > latestVersion) {
            result = false;
        }

        switch (version) {
        case 1:
            ReadFrom_Ver1(source);
            break;
        case 2:
            ReadFrom_Ver2(source);
            break;
        case 3:
            ReadFrom_Ver3(source);
            break;
        case 4:
            ReadFrom_Ver4(source);
            break;
        }

        version = latestVersion;

        return result;
    }

    /// <summary>
    /// The current layout: flags, then the reward list, in WriteTo order.
    /// </summary>
    public void ReadFrom_Ver4(BlMemoryStream source) {
        completeFlagArray = source.ReadBoolArray();
        rewardRecrivedTutorialIdentifierList = source.ReadIntList();
    }

    /// <summary>
    /// Version 3 stored only the flags, so the reward list starts empty.
    /// </summary>
    public void ReadFrom_Ver3(BlMemoryStream source) {
        completeFlagArray = source.ReadBoolArray();
        rewardRecrivedTutorialIdentifierList = new List<int>();
    }

    /// <summary>
    /// Appends five true flags after the stored ones, so Complete reports those extra indices as
    /// done; a stored array of n flags becomes n + 5.
    /// </summary>
    public void ReadFrom_Ver2(BlMemoryStream source) {
        completeFlagArray = source.ReadBoolArray();
        List<bool> list = BlArrayExtension.ToList(completeFlagArray);
        bool item = true;
        bool item2 = true;
        bool item3 = true;
        bool item4 = true;
        bool item5 = true;
        list.Add(item);
        list.Add(item2);
        list.Add(item3);
        list.Add(item4);
        list.Add(item5);
        completeFlagArray = list.ToArray();
        rewardRecrivedTutorialIdentifierList = new List<int>();
    }

    /// <summary>
    /// Appends six true flags, so n stored flags become n + 6, and registers the
    /// ConvertFromVer1ToVer3 event on the event board with no arguments.
    /// </summary>
    public void ReadFrom_Ver1(BlMemoryStream source) {
        completeFlagArray = source.ReadBoolArray();
        List<bool> list = BlArrayExtension.ToList(completeFlagArray);
        bool item = true;
        bool item2 = true;
        bool item3 = true;
        bool item4 = true;
        bool item5 = true;
        bool item6 = true;
        list.Add(item);
        list.Add(item2);
        list.Add(item3);
        list.Add(item4);
        list.Add(item5);
        list.Add(item6);
        completeFlagArray = list.ToArray();
        BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Register(
            TutorialExtensionGuideEtcUnit_EventBoard.Event.ConvertFromVer1ToVer3, new object[0]);
        rewardRecrivedTutorialIdentifierList = new List<int>();
    }

    /// <summary>
    /// Adds through BlListExtension.AddIfDoesNotContain; the list is written and read together with
    /// the flags.
    /// </summary>
    public void RewardRecrivedTutorialIdentifierList_Add(int tutorialIdentifier) {
        BlListExtension.AddIfDoesNotContain(rewardRecrivedTutorialIdentifierList, tutorialIdentifier);
    }

    public bool RewardRecrivedTutorialIdentifierList_Received(int tutorialIdentifier) {
        return rewardRecrivedTutorialIdentifierList.Contains(tutorialIdentifier);
    }

    public void OnSuspend() { }

    public void OnResume() { }
}

/// <summary>
/// Stores one counter under a version number.
/// </summary>
public class GameSaveDataUpdating : GameSaveDataManagerInterface, BlMemoryStreamHandler {
    private const int latestVersion = 1;

    private int version;

    public int updateNotiCount;

    public void Initialize() {
        version = latestVersion;
        updateNotiCount = 0;
    }

    public void WriteTo(BlMemoryStream destination) {
        destination.Write(version);
        destination.Write(updateNotiCount);
    }

    public bool ReadFrom(BlMemoryStream source) {
        bool result = true;
        Initialize();
        version = source.ReadInt();
        if (version > latestVersion) {
            result = false;
        }

        switch (version) {
        case 1:
            Version1Read(source);
            break;
        }

        version = latestVersion;

        return result;
    }

    private void Version1Read(BlMemoryStream source) {
        updateNotiCount = source.ReadInt();
    }

    public void OnSuspend() { }

    public void OnResume() { }
}

/// <summary>
/// Singleton that owns the GameSaveDataBlock and exposes each section through a forwarding
/// property.
/// </summary>
public class GameSaveDataManager : BlSingleton<GameSaveDataManager> {
    /// <summary>
    /// saveDataBlock is assigned only in Awake, so these getters need Awake to have run first.
    /// </summary>
    public GameSaveDataResource resource {
        get { return saveDataBlock.resource; }
    }

    public GameSaveDataStage stage {
        get { return saveDataBlock.stage; }
    }

    public GameSaveDataGNBLab gnb_lab {
        get { return saveDataBlock.gnb_lab; }
    }

    public GameSaveDataGNBFactory gnb_factory {
        get { return saveDataBlock.gnb_factory; }
    }

    public GameSaveDataGNBHeroes gnb_heroes {
        get { return saveDataBlock.gnb_heroes; }
    }

    public GameSaveDataHero hero {
        get { return saveDataBlock.hero; }
    }

    public GameSaveDataGNBImplant gnb_implant {
        get { return saveDataBlock.gnb_implant; }
    }

    public GameSaveDataGNBItemShop gnb_itemShop {
        get { return saveDataBlock.gnb_itemShop; }
    }

    public GameSaveDataGNBTrophy gnb_trophy {
        get { return saveDataBlock.gnb_trophy; }
    }

    public GameSaveDataBattleSceneDamage gnb_battleSceneDamage {
        get { return saveDataBlock.gnb_battleSceneDamage; }
    }

    public GameSaveDataSystemInfo systemInfo {
        get { return saveDataBlock.systemInfo; }
    }

    public GameSaveDataGNBSetting gnb_setting {
        get { return saveDataBlock.gnb_setting; }
    }

    public GameSaveDataDrone drone {
        get { return saveDataBlock.drone; }
    }

    public GameSaveDataAwaken awaken {
        get { return saveDataBlock.awaken; }
    }

    public GameSaveDataCheat cheat {
        get { return saveDataBlock.cheat; }
    }

    public GameSaveDataTutorial tutorial {
        get { return saveDataBlock.tutorial; }
    }

    public GameSaveDataEstimate estimate {
        get { return saveDataBlock.estimate; }
    }

    public GameSaveDataUpdating updating {
        get { return saveDataBlock.updating; }
    }

    public GameSaveDataEventReward eventReward {
        get { return saveDataBlock.eventReward; }
    }

    public GameSaveDataSocial social {
        get { return saveDataBlock.social; }
    }

    public GameSaveDataStatistic statistic {
        get { return saveDataBlock.statistic; }
    }

    public GameSaveDataBlock saveDataBlock { get; private set; }

    /// <summary>
    /// Seconds since the last FileSave; advanced in Update and reset by FileSave.
    /// </summary>
    private float autoSaveTimer;

    /// <summary>
    /// True between OnResume and OnSuspend; it makes each of them act only once per transition.
    /// </summary>
    private bool focus;

    public static string BinaryVersion() {
        return "1.0.0";
    }

    public static int EmbeddedAssetBundleList() {
        return 1;
    }

    public string FileName() {
        return "GameSaveFileName.dat";
    }

    private string FileBackUpName() {
        return "GameSaveFileNameBackUp.dat";
    }

    public string FilePath() {
        return FilePath(FileName());
    }

    private string FileBackUpPath() {
        return FilePath(FileBackUpName());
    }

    /// <summary>
    /// Joins BlFileManager.PersistentDataPath and the name with a forward slash.
    /// </summary>
    private string FilePath(string name) {
        string text = BlFileManager.PersistentDataPath();
        text += "/";
        text += name;
        return text;
    }

    public bool FileExists() {
        return FileExists(FilePath());
    }

    public bool FileBackUpExists() {
        return FileExists(FileBackUpPath());
    }

    private bool FileExists(string path) {
        return BlFileManager.Exists(path);
    }

    public void FileRemove() {
        if (FileExists()) {
            BlFileManager.Remove(FilePath());
        }
    }

    public void FileBackUpRemove() {
        if (FileBackUpExists()) {
            BlFileManager.Remove(FileBackUpPath());
        }
    }

    /// <summary>
    /// Deletes any existing file before writing the serialized block, then resets the autosave
    /// timer so the next automatic save waits a full term.
    /// </summary>
    public void FileSave() {
        if (FileExists()) {
            FileRemove();
        }

        BlFileManager.Write(FilePath(), saveDataBlock.ToMemoryStream());
        autoSaveTimer = 0f;
    }

    /// <summary>
    /// Unlike FileSave, this leaves the autosave timer alone.
    /// </summary>
    private void FileBackUpSave() {
        if (FileBackUpExists()) {
            FileBackUpRemove();
        }

        BlFileManager.Write(FileBackUpPath(), saveDataBlock.ToMemoryStream());
    }

    /// <summary>
    /// If the main file does not load successfully, the backup is loaded when one exists and the
    /// statistics backup is restored too; the backup's own result is not checked. After a good load
    /// the backup is overwritten with the data that just loaded, along with the statistics backup.
    /// </summary>
    public void FileLoad() {
        if (!saveDataBlock.InitializeWithMemoryStream(BlFileManager.LoadAsMemoryStream(FilePath()))) {
            if (FileBackUpExists()) {
                saveDataBlock.InitializeWithMemoryStream(BlFileManager.LoadAsMemoryStream(FileBackUpPath()));
                BlSingleton<StatisticsDataManager>.Instance.FileBackUpLoad();
            }
        } else {
            FileBackUpSave();
            BlSingleton<StatisticsDataManager>.Instance.FileBackUpSave();
        }
    }

    /// <summary>
    /// Resets the block through DataInitialize(true) and writes it to disk at once.
    /// </summary>
    public void FileInitialize() {
        saveDataBlock.DataInitialize(true);
        FileSave();
    }

    /// <summary>
    /// The focus guard skips a repeated suspend, e.g. a pause followed by quit reaches the block's
    /// OnSuspend only once.
    /// </summary>
    public void OnSuspend() {
        if (!focus) {
            return;
        }

        focus = false;
        saveDataBlock.OnSuspend();
    }

    public void OnResume() {
        if (focus) {
            return;
        }

        focus = true;
        saveDataBlock.OnResume();
    }

    public void AwakenFileInitialize() {
        saveDataBlock.AwakenInitialize();
        FileSave();
    }

    /// <summary>
    /// A missing save file means a fresh start: defaults are written and the first free ticket gift
    /// is granted; otherwise the file is loaded. OnResume runs last so focus starts out true.
    /// </summary>
    private void Awake() {
        saveDataBlock = new GameSaveDataBlock();
        if (!FileExists()) {
            FileInitialize();
            gnb_itemShop.freeTicket.GetFirstFreeTicketGift();
        } else {
            FileLoad();
        }

        OnResume();
    }

    /// <summary>
    /// totalOnlinePlayThisTime advances by Unity's Time.deltaTime, while the autosave timer uses
    /// BlMonoBehaviourObjectManager.deltaTime. Autosave waits until the SystemDataTable has
    /// finished parsing, then saves once the timer passes the SynchronizeSaveTimeTerm value.
    /// </summary>
    private void Update() {
        systemInfo.totalOnlinePlayThisTime += Time.deltaTime;
        autoSaveTimer += BlMonoBehaviourObjectManager.deltaTime;
        if (BlSingleton<SystemDataTable>.Instance.isDoneParsing && autoSaveTimer >
            BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SynchronizeSaveTimeTerm).value) {
            FileSave();
        }
    }

    /// <summary>
    /// Pausing suspends and returning resumes; the focus flag drops repeated calls.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            OnSuspend();
        } else {
            OnResume();
        }
    }

    private void OnApplicationQuit() {
        OnSuspend();
    }

    private void OnDestroy() { }

    public IEnumerator CheckAbuse_Coroutine() {
        yield return null;
    }

    /// <summary>
    /// Once bAbused is set this returns at once. Otherwise, a current UTC time more than 60 seconds
    /// earlier than the stored lastPlayTime counts as one occurrence in both counters.
    /// </summary>
    public void CheckAbuse() {
        GameSaveDataSystemInfo gameSaveDataSystemInfo = BlSingleton<GameSaveDataManager>.Instance.systemInfo;
        if (gameSaveDataSystemInfo.bAbused) {
            return;
        }

        double num = (DateTime.UtcNow - gameSaveDataSystemInfo.lastPlayTime).TotalSeconds;
        if (num < -60.0) {
            gameSaveDataSystemInfo.abuseCount++;
            gameSaveDataSystemInfo.accumulatedAbuseCount++;
            // The threshold record is chosen from abuseStep, e.g. step 0 reads type 27. When
            // abuseCount reaches that record's value, abusePunish is set and the count restarts.
            // The step rises only while the type is below 31, so it stops at 4 and the type stops
            // at 31.
            int type = 27 + gameSaveDataSystemInfo.abuseStep;
            if (gameSaveDataSystemInfo.abuseCount >=
                (int) BlSingleton<SystemDataTable>.Instance.Get((SystemDataTableRecord.Type) type).value) {
                gameSaveDataSystemInfo.abusePunish = true;
                gameSaveDataSystemInfo.abuseCount = 0;
                if (type < 31) {
                    gameSaveDataSystemInfo.abuseStep++;
                }
            }

            // In ScenePlay a warning popup is shown and checks continue; in any other scene
            // bAbused is set, which ends all further checks.
            if (SceneManager.GetActiveScene().name.Equals("ScenePlay")) {
                UIPopupManager.CreateAbuseWarningPopup();
            } else {
                gameSaveDataSystemInfo.bAbused = true;
            }
        }
    }
}
