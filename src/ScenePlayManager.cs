/*
 * Drives the battle scene. Awake reads drone settings from the system table, wires child managers
 * and singletons, and registers UI rectangles that block touches; Start hooks callbacks and calls
 * Prepare. Each frame, Update advances the wave timer and hides the boss warning when its clip
 * ends. When the zombie manager reports the wave cleared, Update moves to the next wave, either at
 * once or through the background's new-level animation. PrepareNextWave rewrites tier and wave in
 * save data according to the boss state, updates statistics, may schedule ads or popups, frees
 * pooled objects when needed and calls Prepare again. stopUpdate then makes the next Update do
 * nothing for one frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Together;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenePlayManager : MonoBehaviour
{
    // Common Data
    
    public GameObject         backgroundManagerPrefab;
    
    

    /// <summary>
    /// Set at the end of PrepareNextWave and cleared by the next Update, which then returns at
    /// once. This skips a single frame of timing and clear checks right after a wave is
    /// re-prepared.
    /// </summary>
    [HideInInspector] public bool        stopUpdate;

    public ZombieManager      zombieManager { get; private set; }

    /// <summary>
    /// Seconds spent in the current wave, summed each frame from Time.deltaTime and zeroed by
    /// Prepare. The RetryBossStage branch compares it against 3.
    /// </summary>
    private double            currentWavePlayTime;


    // main components
    public EffectCapsuleManager effectCapsuleManager;

    private HeroManager        heroManager;
    

    // popup

    public SkillIconManager skillIconManager;
    
    /// <summary>
    /// The boss warning object currently shown, or null when none is shown.
    /// </summary>
    private GameObject bossWarningAnimation;

    /// <summary>
    /// Added to the touch-blocking list in Awake when the array is non-empty.
    /// </summary>
    [SerializeField]
    private RectTransform[] upgradeHeroTags;

    private ZombieHealthBarController zombieHealthBarController;
    
    // 재화 관리
    public DynamicCoinManager coinManager { get; private set; }


    // background
    public BackgroundManager backgroundManager { get; private set; }

    // drone
    public int droneInterval = 180;

    /// <summary>
    /// Percent value: the system table value is multiplied by 100 and truncated, so 0.5 becomes 50.
    /// </summary>
    public int droneProbability = 50;

    // fps

    public 	BlFPSController	 fpsController	{get; private set;}

    /// <summary>
    /// Screen areas that block battle touches while their object is active in the hierarchy.
    /// </summary>
    private List<RectTransform>                   battleUnityUIRectTransformList = new List<RectTransform>();

    // 추가 : 동적메세지 매니져

    public DynamicMessageManager dynamicMessageManager;
    
    // 추가 : 피버모드
    public FeverModeController feverModeController;

    /// <summary>
    /// Order matters here: zombieManager gets heroManager right after both are found, and the
    /// static current effect capsule manager is set only after the component has been added.
    /// </summary>
    private void Awake()
    {
        // Truncated to int, so a table value of 180.7 gives 180.
        droneInterval = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneAppearenceIntervalTime).value;
        droneProbability = (int)(BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneAppearenceProbability).value * 100);

        BlSystemInfo.ScreenSleepTime(true);

        // Empties the shared object pool before any manager in this scene takes objects from it.
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Clear();

        IntializeObject();

        skillIconManager = GetComponentInChildren<SkillIconManager>();

        BlSingleton<BackgroundMemoryPoolManager>.Instance.CallAwake();
        // Instantiated from the prefab at the origin, not looked up among the children.
        backgroundManager = GameObject.Instantiate(backgroundManagerPrefab, Vector3.zero, Quaternion.identity).GetComponent<BackgroundManager>();
        
        heroManager       =         GetComponentInChildren<HeroManager>();
        
        coinManager       =  GetComponentInChildren<DynamicCoinManager>();

        effectCapsuleManager = gameObject.AddComponent<EffectCapsuleManager>();

        zombieManager     =        GetComponentInChildren<ZombieManager>();
        zombieManager.heroManager = heroManager;

        EffectCapsuleManager.CurrentActiveEffectCapsuleManager = effectCapsuleManager;
        
        BlSingletonMonoBehaviourObject<DroneManager>.Instance.WakeUp();

        BlSingleton<TutorialExtensionGuideBattle>.Instance.WakeUp();
        BlSingleton<TutorialExtensionGuideEtc>.Instance.WakeUp();

        // Looks up "Canvas/IconBackground" and the boss flee and retry buttons by name, so these
        // objects must already exist when Awake runs.
        BattleUnityUIRectTransformList_Initialize();

        // Update only looks for a cleared wave while this flag is on.
        BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid(true);
    }

    private void Start()
    {
        // Subscribed in Start, after every object's Awake has run and the coin manager has been
        // found.
        coinManager.uiCrystalController.changeStateCallback += dynamicMessageManager.OnUICrystalStateChangeCallback;
        BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.enabled = true;
        
        BlSingleton<ItemManager>.Instance.ActivateItemIconFromSaveData();
        
        
        BlSoundManager.Instance.Stop("intro_cut(-4d).wav");
        
        BlSingletonMonoBehaviourObject<DroneManager>.Instance.gameObject.SetActive(true);
        
        Prepare();

    }

    /// <summary>
    /// Starts the music for the current tier, clears stopUpdate, picks a random background,
    /// re-enables zombie spawning (the kill-all item turns it off) and zeroes the wave timer. It
    /// runs from Start and at the end of every PrepareNextWave.
    /// </summary>
    private void Prepare()
    {
        PlayBGM();

        stopUpdate = false;

        backgroundManager.LoadBackgroundRandomly();

        zombieManager.EnableZombieSpawn(true);

        ZombieManager_Get().Prepare();

        CurrentStagePlayTime_Reset();
    }

    private void Update()
    {
        // The flag is consumed here, so the frame after PrepareNextWave does no timing, no clear
        // check and no EntryScenePlay.
        if (stopUpdate)
        {
            stopUpdate = false;

            return;
        }

        CurrentStagePlayTime_Update();

        if (bossWarningAnimation != null)
        {
            Animator bossWarningAnimationAnimator = bossWarningAnimation.GetComponent<Animator>();
            // The warning is released once playback time reaches the clip length. A reported
            // length of zero never triggers the release.
            if (bossWarningAnimationAnimator.CurrentAnimationLength() > 0 && bossWarningAnimationAnimator.CurrentPlaybackTime() >= bossWarningAnimationAnimator.CurrentAnimationLength())
            {
                ReleaseBossWarningAnimation();
            }
        }

        // Wave-clear handling runs only while the object manager exists, updates are valid
        // (PopupEnabled turns this off while a layer is open) and the zombie manager reports the
        // wave cleared.
        if (BlMonoBehaviourObjectManager.Valid() && BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid() && ZombieManager_Get().Cleared())
        {
            if (ZombieManager_Get().waveManager.bossWave == true)
            {
                BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Register(TutorialExtensionGuideEtcUnit_EventBoard.Event.ClearedBossStage);
            }

            // There are three outcomes. If ShowNewLevelAnimationAfterClear returns false, the next
            // wave starts at once. If the background is in Disappear, the animation for the next
            // wave's tier is requested. Once the background is in ShowNewLevelAnimationOpen, the
            // next wave starts. Any other state is checked again on later frames.
            if (!backgroundManager.ShowNewLevelAnimationAfterClear())
            {
                // 피버모드 종료
                feverModeController.EndFeverMode();
                PrepareNextWave(false);
            }
            else if (backgroundManager.state == BackgroundManager.State.Disappear)
            {
                // The next wave is looked up only to pass its tier to the animation; save data is
                // not changed here.
                ZombieDataTableWaveTierInfo nextWave = BlSingleton<ZombieDataTableStage>.Instance.GetNextWave(
                    (int) BlSingleton<GameSaveDataManager>.Instance.stage.currentTier,
                    (int) BlSingleton<GameSaveDataManager>.Instance.stage.currentWave);
                backgroundManager.ShowNewLevelAnimation(nextWave.tierIdentifier);
            }
            else if (backgroundManager.state == BackgroundManager.State.ShowNewLevelAnimationOpen)
            {
                // 피버모드 종료
                feverModeController.EndFeverMode();
                PrepareNextWave(false);
            }
        }

        EntryScenePlay();
    }

    /// <summary>
    /// Any warning already shown is released first, so only one warning object is tracked at a
    /// time. The new one plays the "boss" state from its start, with the alarm sound.
    /// </summary>
    public void RequestBossWarningAnimation()
    {
        ReleaseBossWarningAnimation();

        bossWarningAnimation = BlSingleton<BossWarningAnimationManager>.Instance.Animation();
        bossWarningAnimation.SetActive(true);
        bossWarningAnimation.GetComponent<Animator>().Play("boss", 0, 0f);
        BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 4, "Boss_alarm(-10d).wav", false, 1f);
    }

    /// <summary>
    /// Does nothing when no warning is shown. Otherwise it hides the warning, drops the reference
    /// and stops the alarm sound.
    /// </summary>
    public void ReleaseBossWarningAnimation()
    {
        if (bossWarningAnimation != null)
        {
            bossWarningAnimation.SetActive(false);
            bossWarningAnimation = null;

            BlSoundManager.Instance.Stop("Boss_alarm(-10d).wav");
        }
    }

    /// <summary>
    /// Moves save data forward according to the boss state. Normal advances to the next wave, which
    /// may start a new tier; Flee picks a random normal wave in the current tier; RetryBossStage
    /// goes back to the wave stored in bossFleeWave. Flee and RetryBossStage always clear the
    /// zombies, effects and hero memory, while Normal does so only when the argument asks for it.
    /// </summary>
    public void PrepareNextWave(bool cleanCurrentMemory)
    {
        // Read before any change, so the Flee branch draws from the tier being played.
        ZombieDataTableWaveTierInfo currentTierInfo = BlSingleton<ZombieDataTableStage>.Instance.GetTierInfo((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);

        if (BlSingleton<GameSaveDataManager>.Instance.stage.bossState == GameSaveDataStage.BossState.Normal)
        {
            ZombieDataTableWaveTierInfo nextWave = BlSingleton<ZombieDataTableStage>.Instance.GetNextWave((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier, (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave);
            
            // Statistics, ad scheduling and achievements run only when the next wave belongs to a
            // different tier than the saved one.
            if (nextWave.tierIdentifier != (int) BlSingleton<GameSaveDataManager>.Instance.stage.currentTier)
            {
                int tier = (int) BlSingleton<GameSaveDataManager>.Instance.stage.currentTier;
                
                // Ads for tiers above 2 depend on player state: state 0 shows one on every tier
                // change, state 1 on odd tiers and state 2 on tiers divisible by 3. For example,
                // leaving tier 9 shows an ad for all three states, while leaving tier 4 shows one
                // only for state 0. Leaving tier 2 shows the upvote popup instead, and any other
                // player state schedules nothing.
                if(tier > 2)
                {
                    switch (BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.playerState)
                    {
                        case 0:
                            Invoke("GoShowAD",1);
                            break;
                        case 1:
                            if(tier % 2 == 1 ) Invoke("GoShowAD",1);
                            break;
                        case 2:
                            if(tier % 3 == 0 ) Invoke("GoShowAD",1);
                            break;
                    }
                }
                else if (tier == 2)
                {
                    StartCoroutine(showUpvotePopup());
                }
                
                BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetTier(1);
                
               
                
                // Accumulated stages grow by one per tier change, and the maximum reached tier is
                // only ever raised.
                BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetAccumulateStages(BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.accumulatedStages + 1);
				
				if (BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.totalMaxReachedTier < nextWave.tierIdentifier)
				{
					BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetMaxReachedTier(nextWave.tierIdentifier);
				}
			   

                // These checks read the tier being left, because currentTier is not updated until
                // later in this method.
                if ((int) BlSingleton<GameSaveDataManager>.Instance.stage.currentTier == 100)
                {
                    BlSingleton<TZGameCenterManager>.Instance.SetAchievementData("ACHIEVEMENT_LEVEL_100_ID", 100);
                }
                else if ((int) BlSingleton<GameSaveDataManager>.Instance.stage.currentTier == 1000)
                {
                    BlSingleton<TZGameCenterManager>.Instance.SetAchievementData("ACHIEVEMENT_LEVEL_1000_ID", 100);
                }
                else if ((int) BlSingleton<GameSaveDataManager>.Instance.stage.currentTier == 2)
                {
	                BlSingleton<OfflineController>.Instance.CheckNetWorkTime();
                }
            }

            // Still the old tier. When the saved wave equals that tier's max wave identifier, the
            // begin-boss-stage try count is called before the wave changes.
            ZombieDataTableWaveTierInfo nextTierInfo = BlSingleton<ZombieDataTableStage>.Instance.GetTierInfo((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);
            if (BlSingleton<GameSaveDataManager>.Instance.stage.currentWave == nextTierInfo.maxWaveIdentifier)
            {
                BlSingleton<GameSaveDataManager>.Instance.stage.BossStageClearTryCount_BeginBossStage();
            }

            BlSingleton<GameSaveDataManager>.Instance.stage.currentTier = nextWave.tierIdentifier;
            // The implant value shortens the run of normal waves: a next wave within
            // waveDecreaseCount of the max jumps straight to the max wave. With max 10 and a
            // decrease of 2, wave 8 passes 8 >= 8 and becomes 10, while wave 7 stays 7. The
            // implant value is truncated to int.
            int waveDecreaseCount = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.Wave_DecreaseNormalWaveInTier);
            if (nextWave.currentWaveIdentifier >= (nextWave.maxWaveIdentifier - waveDecreaseCount))
            {
                BlSingleton<GameSaveDataManager>.Instance.stage.currentWave = nextWave.maxWaveIdentifier;
            }
            else
            {
                BlSingleton<GameSaveDataManager>.Instance.stage.currentWave = nextWave.currentWaveIdentifier;
            }

            // Regular progress resets the count of consecutive flee waves.
            BlSingleton<GameSaveDataManager>.Instance.stage.fleeStateContinuousWaveCount = 0;
        }
        else if (BlSingleton<GameSaveDataManager>.Instance.stage.bossState == GameSaveDataStage.BossState.Flee)
        {
            int randomWaveNumber;
            while (true)
            {
                   
                // Random.Range with int arguments excludes the upper bound, so the +1 lets the max
                // wave be drawn. Draws repeat until a Normal wave type comes up.
                randomWaveNumber = UnityEngine.Random.Range(1, currentTierInfo.maxWaveIdentifier + 1);
                if (ZombieDataTableStageRecordWaveInfo.GetWaveType(randomWaveNumber) == ZombieDataTableStageRecordWaveInfo.WaveType.Normal) { break; }
            }
            BlSingleton<GameSaveDataManager>.Instance.stage.currentWave = randomWaveNumber;
            BlSingleton<GameSaveDataManager>.Instance.stage.fleeStateContinuousWaveCount += 1;
            
            // In Flee, ads follow the count of consecutive flee waves: every 12th for state 0,
            // every 18th for state 1 and every 24th for state 2.
            switch (BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.playerState)
            {
                case 0:
                    if(BlSingleton<GameSaveDataManager>.Instance.stage.fleeStateContinuousWaveCount % 12 == 0) Invoke("GoShowAD",1);
                    break;
                case 1:
                    if(BlSingleton<GameSaveDataManager>.Instance.stage.fleeStateContinuousWaveCount % 18 == 0) Invoke("GoShowAD",1);
                    break;
                case 2:
                    if(BlSingleton<GameSaveDataManager>.Instance.stage.fleeStateContinuousWaveCount % 24 == 0) Invoke("GoShowAD",1);
                    break; 
            }
            
            
            
            // Cleanup is forced here whatever the caller passed.
            cleanCurrentMemory = true;
            ReleaseBossWarningAnimation();
        }
        else if (BlSingleton<GameSaveDataManager>.Instance.stage.bossState == GameSaveDataStage.BossState.RetryBossStage)
        {
            // Removes the cleared-boss-stage event that Update registers when a boss wave is
            // cleared.
            BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Unregister(TutorialExtensionGuideEtcUnit_EventBoard.Event.ClearedBossStage);

            BlSingleton<GameSaveDataManager>.Instance.stage.bossState = GameSaveDataStage.BossState.Normal;
            BlSingleton<GameSaveDataManager>.Instance.stage.currentWave = BlSingleton<GameSaveDataManager>.Instance.stage.bossFleeWave;
            ZombieDataTableWaveTierInfo nextTierInfo = BlSingleton<ZombieDataTableStage>.Instance.GetTierInfo((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);
            // The retry is counted only if the restored wave is the tier's max wave and the wave
            // just ended lasted at least 3 seconds. The timer still holds that wave's time because
            // Prepare has not run yet.
            if (BlSingleton<GameSaveDataManager>.Instance.stage.currentWave == nextTierInfo.maxWaveIdentifier && CurrentStagePlayTime_Get() >= 3.0f)
            {
                BlSingleton<GameSaveDataManager>.Instance.stage.BossStageClearTryCount_RetryBossStage();
            }

            cleanCurrentMemory = true;
        }

        if (cleanCurrentMemory == true)
        {
            EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Reset();
            ZombieManager_Get().ReleaseAllZombies();
            heroManager.ReturnMemory();
        }

        // stopUpdate is set after Prepare, because Prepare clears it.
        BlSingleton<UILayerController>.Instance.GNBController.CheckUIUnlock();

        Prepare();

        stopUpdate = true;
    }

    /// <summary>
    /// Beyond the cleanup in PrepareNextWave, this also releases drones, returns background pool
    /// objects, notifies heroes of the next wave and hides the boss warning.
    /// </summary>
    public void ReleaseMemories()
    {
        heroManager.OnNextWave();
        EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Reset();
        ZombieManager_Get().ReleaseAllZombies();
        BlSingletonMonoBehaviourObject<DroneManager>.Instance.ReleaseAllDrones();
        BlSingleton<BackgroundMemoryPoolManager>.Instance.Return();
        heroManager.ReturnMemory();
        ReleaseBossWarningAnimation();
    }

    public ZombieManager ZombieManager_Get()
    {
        return zombieManager;
    }

    public HeroManager HeroManager_Get()
    {
        // Found again lazily if the reference is null.
        if (heroManager == null) { heroManager = GetComponentInChildren<HeroManager>(); }
        return heroManager;
    }

    /// <summary>
    /// Battle input is accepted only while no UI layer is open.
    /// </summary>
    public bool BattleInputValid()
    {
        // Popup is opened
        if (BlSingleton<UILayerController>.Instance.IsLayerOpened) { return false; }

        return true;
    }
    
    /// <summary>
    /// Run before leaving the scene: drones are released and deactivated, coin objects returned and
    /// all sounds stopped, then the shared pool takes back its objects. PlayAwaken calls it before
    /// loading the awaken scene.
    /// </summary>
    public void ReleaseMemoryForSceneReLoad()
    {
        BlSingletonMonoBehaviourObject<DroneManager>.Instance.ReleaseAllDrones();

        BlSingletonMonoBehaviourObject<DroneManager>.Instance.gameObject.SetActive(false);
        ReleaseBossWarningAnimation();
        coinManager.ReturnMemory();
        BlSoundManager.Instance.StopAll();
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return();
    }

    public void PlayAwaken()
    {
        ReleaseMemoryForSceneReLoad();
        SceneManager.LoadScene("SceneAwaken");
    }
    
    public void AwakenWillBeOccured()
    {
        // Freezes wave, effect and hero updates, then resets and disables the skill effect board.
        ZombieManager_Get().waveManager.stopUpdate = true;
        effectCapsuleManager.stopUpdate = true;
        heroManager.stopUpdate = true;
        BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Reset();

        BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.enabled = false;
    }

    public void BattleUnityUIRectTransformList_Initialize()
    {
        battleUnityUIRectTransformList.Add((GameObject.Find("Canvas").transform.Find("IconBackground")).GetComponent<RectTransform>());

        battleUnityUIRectTransformList.Add((GetZombieHealthBarController().rectTransform.Find("BossFleeButton")).GetComponent<RectTransform>());
        battleUnityUIRectTransformList.Add((GetZombieHealthBarController().rectTransform.Find("BossRetryButton")).GetComponent<RectTransform>());

        // A null or empty array adds nothing.
        if (upgradeHeroTags != null && upgradeHeroTags.Length > 0) { battleUnityUIRectTransformList.AddRange(upgradeHeroTags); }
    }

    public void BattleUnityUIRectTransformList_Add(RectTransform rectTransform)
    {
        battleUnityUIRectTransformList.Add(rectTransform);
    }

    public void BattleUnityUIRectTransformList_Remove(RectTransform rectTransform)
    {
        battleUnityUIRectTransformList.Remove(rectTransform);
    }

    /// <summary>
    /// Returns true at the first active rectangle whose screen area contains the point. Inactive
    /// entries are skipped, and an empty list returns false.
    /// </summary>
    public bool TouchInputBlockedByUnityUIComponent( Vector2 positionScreen )
    {
        int rectTransformCount = battleUnityUIRectTransformList.Count;
        for(int i = 0; i < rectTransformCount; ++i)
        {
            if(battleUnityUIRectTransformList[i].gameObject.activeInHierarchy)
            {
                if(battleUnityUIRectTransformList[i].RectScreenCoordinate().Contains(positionScreen)) { return true; }
            }
        }
        
        return false;
    }

    #region Logic

    private void IntializeObject()
    {
        BlSingleton<InfoSideController>.Instance.Initialize();
        BlSingleton<UIMineFactoryManager>.Instance.Initialize();
    }

    /// <summary>
    /// The in-game BGM starts only if it is not already playing, so it carries on across waves. All
    /// ambience tracks are stopped, then one is chosen at index (tier - 1) % 6: tier 1 and tier 7
    /// both pick the first, and tier 8 picks the second.
    /// </summary>
    public void PlayBGM()
    {
        if (BlSoundManager.Instance.IsPlaying("BGM_ingame.wav") == false)
        {
            BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.BGM, 4, "BGM_ingame.wav", true, 1f);
        }
        
        string[] bgmNameArr = new string[]
        {
            "ambience_battle01.wav",
            "ambience_battle02.wav",
            "ambience_battle03.wav",
            "ambience_battle04.wav",
            "ambience_battle05.wav",
            "ambience_battle06.wav",
        };

        for (var i = 0; i < bgmNameArr.Length; i++)
        {
            BlSoundManager.Instance.Stop(bgmNameArr[i]);
        }
        
        BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.BGM, 4, bgmNameArr[((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier - 1) % 6], true, 1f);
    }

    // 웨이브 스테이지 진행 시간 갱신
    void CurrentStagePlayTime_Update()
    {
        currentWavePlayTime += Time.deltaTime;
    }

    // 웨이브 스테이지 진행 시간 초기화 ( 새 웨이브 시작 시 호출 )
    void CurrentStagePlayTime_Reset()
    {
        currentWavePlayTime = 0;
    }

    // 웨이브 스테이지 진행 시간 획득
    double CurrentStagePlayTime_Get()
    {
        return currentWavePlayTime;
    }

    #endregion

    #region Popup Enable / Disable

    /// <summary>
    /// Updates are turned off only if a layer is actually open.
    /// </summary>
    public void PopupEnabled()
    {
        if(BlSingleton<UILayerController>.Instance.IsLayerOpened == false) { return; }

        BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid(false);
    }

    /// <summary>
    /// Updates are turned back on only once no layer remains open, so closing one of several
    /// stacked layers keeps them off.
    /// </summary>
    public void PopupDisabled()
    {
        if(BlSingleton<UILayerController>.Instance.IsLayerOpened == true) { return; }

        BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid(true);
    }

    #endregion

    /// <summary>
    /// Called every frame from Update. The abuse warning is shown only after the battle guide
    /// tutorial is complete, outside the new-level animation and while no layer is open.
    /// </summary>
    public void EntryScenePlay()
    {
        if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == false) { return; }

        if(backgroundManager.state == BackgroundManager.State.ShowNewLevelAnimationOpen)     { return; }
       
        if(BlSingleton<UILayerController>.Instance.IsLayerOpened) { return; }

        if(BlSingleton<GameSaveDataManager>.Instance.systemInfo.bAbused)
        {
            UIPopupManager.CreateAbuseWarningPopup();
        }
    }

    public ZombieHealthBarController GetZombieHealthBarController()
    {
        // Cached on first use from the object named "ZombieWaveInfo".
        if (zombieHealthBarController == null)
        {
            zombieHealthBarController = GameObject.Find("ZombieWaveInfo").GetComponent<ZombieHealthBarController>();
        }

        return zombieHealthBarController;
    }

    public void GoShowAD()
    {
        // Does nothing if the remove-ad purchase flag is set or no ad can be shown. Otherwise it
        // forces portrait, pauses all sounds, registers the close callback, shows the ad and opens
        // a pause popup with a continue button.
        if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasPayForRemoveAd)
            return;
        
        string adKey = "AD_SCENE_ID";
        if(TGSDK.CouldShowAd(adKey) == false)
        {
            Debug.Log("---could not show---");
            return;
        }
        else
        {
            Screen.orientation = ScreenOrientation.Portrait;
            BlSoundManager.Instance.PauseAll();
            TGSDK.AdCloseCallback = AdCloseCallBack;
            TGSDK.ShowAd(adKey);
            UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("gamePause"), BlSingleton<StringDataTable>.Instance.Get("gamePauseTip"), BlSingleton<StringDataTable>.Instance.Get("continue"));
        }
    }

    public void AdCloseCallBack(string str)
    {
        // Restores portrait orientation, resumes sounds and refreshes the remove-ad UI if that
        // object is found.
        Screen.orientation = ScreenOrientation.Portrait;
        BlSoundManager.Instance.UnPauseAll();
        GameObject UIRemoveAD = GameObject.Find("Canvas/RemoveCtrl/RemoveAD");
        if(UIRemoveAD)
            UIRemoveAD.GetComponent<UISideInfoRemoveAd>().CreateUIRemoveAD();
    }

	private IEnumerator showUpvotePopup()
	{
		// The upvote popup appears two seconds after the tier change.
		yield return new WaitForSeconds(2f);
		UIPopupManager.CreateUpvotePopup();
	}
	
	#region Events
    
    public void AdEventHandler_DronePopup_RequestAd_NO()
    {
        BlSingletonMonoBehaviourObject<DroneManager>.Instance.ResetAdDroneNotAppearTime(true);
   }

    /// <summary>
    /// Resets the drone ad timer, then pays out by reward type. Enzyme and gold each spawn 10
    /// pickups carrying a tenth of the total, scaled to the total's exponent. For a total of 5000
    /// with exponent 3, each pickup carries 500 / 1000 = 0.5 at exponent 3.
    /// </summary>
    public void AdEventHandler_DronePopup_SendReward(DroneAdRewardType rewardType, double rewardTotalAmount)
    {
        BlSingletonMonoBehaviourObject<DroneManager>.Instance.ResetAdDroneNotAppearTime(true);

        switch (rewardType)
        {
           case DroneAdRewardType.Enzyme:

                var num = 10;

                double enzymeAmount = rewardTotalAmount / num;
        
                double tempEnzymeAmount;
                int tempEnzymeExponent;
                
                CurrencyHelper.GetTotalCurrencyToExponential(rewardTotalAmount, out tempEnzymeAmount, out tempEnzymeExponent);

                float enzymeMultiply = (float)(enzymeAmount / Math.Pow(10, tempEnzymeExponent));

                BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetDroppedNPCEnzyme(rewardTotalAmount);

                TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Drone_Enzyme, tempEnzymeAmount, tempEnzymeExponent);

                while(num > 0) 
                {
                    coinManager.Enzyme_GenerateWithPopping(new Vector3(0f, 0f), enzymeMultiply, tempEnzymeExponent, true);
                    num--;
                }
                break;
            case DroneAdRewardType.Gold:

                var goldNum = 10;
                double goldAmount = rewardTotalAmount / goldNum;

                // 드론 획득                
                double tempGoldAmount;
                int tempGoldExponent;

                CurrencyHelper.GetTotalCurrencyToExponential(rewardTotalAmount, out tempGoldAmount, out tempGoldExponent);
                
                float goldMultiply = (float)(goldAmount / Math.Pow(10, tempGoldExponent));

                BlSingleton<StatisticsDataManager>.Instance.factoryStatistics.SetGainedGold(rewardTotalAmount);
                BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetDroppedNPCGold(rewardTotalAmount);
                
                TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Drone_Gold, tempGoldAmount, tempGoldExponent);
                
                while(goldNum > 0) 
                {
                    coinManager.Gold_GenerateWithPopping(new Vector3(0f, 0f), goldMultiply, tempGoldExponent, true); 
                    goldNum--;
                }

                break;
            case DroneAdRewardType.Crystal:

                //기존 1개씩 뿌리던 크리스탈을 5개쪼개 주는걸로
                int crystalBase = 5;
                // The crystal total is truncated to int and split into 5 pickups, with the
                // remainder added to the last. For 23, the remainder is 3 and the base is 4,
                // giving 4, 4, 4, 4 and 7. The message reports the full 23 before the remainder is
                // subtracted.
                int crystal = (int) rewardTotalAmount;
                int baseCrystal = 0;
                int restCrystal = 0;

                restCrystal = crystal % crystalBase;

                TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.Drone_Crystal, crystal);
                crystal = crystal - restCrystal;
                baseCrystal = crystal / crystalBase;
                
                for(int i=0; i < crystalBase; i++) 
                {
                    if(i != crystalBase -1)
                        coinManager.Crystal_GenerateWithPopping(new Vector3(0f, 0f), baseCrystal); 
                    else
                        coinManager.Crystal_GenerateWithPopping(new Vector3(0f, 0f), baseCrystal + restCrystal); 
                }
                
                TZSceneHelper.Scene().coinManager.uiCrystalController.FadeIn();

                break;
        }
    }
    
    public void ItemTempEventHandler_EnzymePack(double amount, int exponent)
    {
        // The amount is cast to float before the drones are requested.
        BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestItemDrones(DroneController.Present.Enzyme, (float)amount, exponent);
    }

    public void ItemTempEventHandler_GoldPack(double amount, int exponent)
    {
        BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestItemDrones(DroneController.Present.Gold, (float)amount, exponent);
    }

    public void ItemTempEventHandler_KillAllZombies(UIItemData dataInfo)
    {
        // Spawning stays off until the next Prepare turns it back on.
        zombieManager.EnableZombieSpawn(false);
        zombieManager.ReleaseAllReadyStateZombies();
        BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 4, "UI_item_eraser.wav", false, 1f);

        var eraserEffObject = UnityEngine.Object.Instantiate<GameObject>((GameObject)BlResourcesLoader.Instance.Load("Nuclear_effect.prefab"), new Vector3(0, 1.5f, 0), Quaternion.identity);
        var eraser = eraserEffObject.GetComponent<ItemEraserController>();
        eraser.SetEraserData(dataInfo);
        eraser.StartEraser();

        // The current wave's total enzyme reward, times the enzyme multiplier, is granted as a
        // single pickup above the origin.
        double tempEnzymeAmount = BlSingleton<ZombieDataTableStage>.Instance.TotalEnzymeReward(
            (int) BlSingleton<GameSaveDataManager>.Instance.stage.currentTier,
            (int) BlSingleton<GameSaveDataManager>.Instance.stage.currentWave);
        tempEnzymeAmount *= TZCurrencyEffect.GetIncreaseEnzymeMutiply();

        double totalEnzymeaAmount;
        int totalEnzymeaExponent;

        CurrencyHelper.GetTotalCurrencyToExponential(tempEnzymeAmount, out totalEnzymeaAmount, out totalEnzymeaExponent);

        coinManager.Enzyme_GenerateWithPopping(new Vector3(0f, 1.5f, 0f), (float) totalEnzymeaAmount, totalEnzymeaExponent, false);
    }

    public void ItemTempEventHandler_InitializeSkillCoolTime()
    {
        BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 4, "UI_item_reset.wav", false, 1f);

        // Plays the reset sound and resets every hero's skill cooldown.
        HeroManager_Get().ResetAllHeroesSkillCoolTime();
    }
    
    #region Information

    struct AcquireReward_ItemFreeTicket_InitialData
    {
        public DroneAdRewardType uiDroneAdRewardType;
        public ItemShopType itemType;
        public DroneController.Present dronePresentIdentifier;

        public AcquireReward_ItemFreeTicket_InitialData(DroneAdRewardType uiDroneAdRewardType, ItemShopType itemType, DroneController.Present dronePresentIdentifier)
        {
            this.uiDroneAdRewardType = uiDroneAdRewardType;
            this.itemType = itemType;
            this.dronePresentIdentifier = dronePresentIdentifier;
        }
    }

    #endregion
    
	#endregion
}
