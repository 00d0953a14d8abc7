/*
 * Runs the boot sequence before gameplay starts. Start launches InitGame, which awaits each stage
 * in turn: plugin setup, data stages interleaved with TZLoadingManager
 * ProcessStepN/WaitProcessStepN pairs, login, and finally a scene load. The serializable holder
 * classes group Inspector-assigned assets, and InitGameData2 hands each group to its manager. Most
 * steps yield a frame between calls, so the work is spread over several frames. Progress text
 * appears only when displayText is assigned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Set in the Inspector. InitGameData2 passes the whole group to TutorialManager.Initialize and
/// also copies the font into BlFPSController.sharedFont.
/// </summary>
[System.Serializable]
public class SceneLoadingManagerResourcesForTutorial
{
    public Font fontForTutorial;
    public Sprite spriteFinger;
}
/// <summary>
/// InitGameData2 passes the prefab and the sprite array together to
/// DynamicCoinMemoryPoolManager.Initialize.
/// </summary>
[System.Serializable]
public class SceneLoadingManagerMemoryInfoDynamicCoin
{
    public GameObject dynamicCoinPrefab;
    public Sprite[] spriteArray;
}
[System.Serializable]
public class SceneLoadingManagerMemoryInfoTapEffect
{
    public GameObject prefab;
}
/// <summary>
/// InitGameData2 passes both prefabs to ZombieMemoryPoolManagerNew.Initialize before that pool is
/// grown.
/// </summary>
[System.Serializable]
public class SceneLoadingManagerMemoryInfoZombie
{
    public GameObject basePrefab;
    public GameObject dustPrefab;
}
[System.Serializable]
public class SceneLoadingManagerResourceForBossWarningManager
{
    public GameObject bossWarningAnimationPrefab;
}

public class SceneLoadingManager : MonoBehaviour
{
	#region 튜토리얼 정보
	public SceneLoadingManagerResourcesForTutorial tutorialInfo;
	#endregion

	#region 메모리 정보
	public SceneLoadingManagerMemoryInfoDynamicCoin dynamicCoinInfoMemoryInfo;
	public SceneLoadingManagerMemoryInfoTapEffect tapEffectMemoryInfo;
	public SceneLoadingManagerMemoryInfoZombie zombieMemoryInfo;
	#endregion

	#region 이팩트 정보
	public SceneLoadingManagerResourceForBossWarningManager bossWarningInfo;
	#endregion

    #region 디버그에 쓰일 텍스트
    /// <summary>
    /// Optional. DebugText and every progress message in the stages skip writing when this is null.
    /// </summary>
    public Text displayText;
    #endregion

    #region 로딩 스테이지 매니져
    /// <summary>
    /// Its Initialize runs at the start of InitGameData1. After that, each data stage N calls
    /// ProcessStepN first and awaits WaitProcessStepN last, for N from 1 to 4.
    /// </summary>
    private TZLoadingManager loadingManager = new TZLoadingManager();
    #endregion

    #region 로딩 이미지 입니다.
    /// <summary>
    /// Hidden while the login coroutine runs and shown again afterwards, so it must be assigned.
    /// </summary>
    public GameObject loadingImageObject;
    #endregion

    #region 디버그 표시 메소드
    private void DebugText(string text)
    {
        if (displayText != null)
        {
            displayText.text = text;
        }
    }
    #endregion

    #region 유니티 펑션
    /// <summary>
    /// Awake runs before Start, so the notification receiver is set up before any boot coroutine
    /// begins.
    /// </summary>
    void Awake()
    {
        BlSingleton<TZNotificationReceiver>.Instance.Initialize();
    }

    void Start()
    {
        Debug.Log("############## JD: RELEASE MODE ################");
        Application.targetFrameRate = 60;

        // 화면이 Loack 되지 않게 조치
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        BlDeviceInfo.Initialize();

        // Start returns at once, and the rest of the boot runs inside this coroutine across later
        // frames.
        StartCoroutine(InitGame());
    }
    #endregion
    
    #region 외부 플러그인 1차 초기화
    IEnumerator InitExternalPlugin1()
    {
        BlSingleton<TZGameCenterManager>.Instance.Initialize();
        
        // Gives the Game Center manager one frame after Initialize before InitGame moves on.
        yield return null;
    }
    #endregion

    #region 외부 플러그인 2차 초기화
    IEnumerator InitExternalPlugin2()
    {
        BlSingleton<TZNotification_Manager>.Instance.Initialize();
        #region 어나운스먼트
        {
            // TZAct is initialized, given one frame, and then its warning popup check is awaited,
            // so this stage ends only when that check ends.
            BlSingleton<TZAct>.Instance.Initialize();
            yield return null;
            yield return StartCoroutine(BlSingleton<TZAct>.Instance.WarningPopupCheckCoroutine());
        }
        #endregion
    }
    #endregion

    #region 게임 1차 데이터 초기화
    IEnumerator InitGameData1()
    {


        // 로딩 메니져의 집을 초기화 합니다.
        loadingManager.Initialize();
        yield return null;
        
        loadingManager.ProcessStep1();
        yield return null;
        
        // 인터넷 연결 및 각 유저에게 혈당되는 에셋 번들 버젼을 구한다.
        {
            if (displayText != null)
            {
                displayText.text = "Waiting PatchTableDataTable\n";
            }
            if (BlSingleton<PatchTableDataTable>.Instance.isDoneParsing == false)
            {
                yield return null;
            }
            AssetBundleHelper.Instance.MakeIndividualAssetBundleVersions(BlSingleton<PatchTableDataTable>.Instance.GetRecordList());
        }

        
        // Each entry's Init coroutine is started in this order. They then run side by side, and
        // the wait loop below needs every one of them to finish.
        DataTableBaseInterface[] dataBaseArray =
            {
                BlSingleton<SystemDataTable>.Instance,
                BlSingleton<LanguageFontSizeDataTable>.Instance,
                BlSingleton<AdvertisementDataTable>.Instance,
                BlSingleton<PriceDataTable>.Instance,
                BlSingleton<DroneDataTable>.Instance,
                BlSingleton<NotificationDataTable>.Instance,
                BlSingleton<ExpMarkDataTable>.Instance,
                // 문자열에 대한 언어 초기화. 언어별로 번역해줘야 한다.
                BlSingleton<StringDataTable>.Instance,

                // 트로피 네임. 
                BlSingleton<GNBDataTableTrophy>.Instance,
                BlSingleton<GNBDataTableImplant>.Instance,
                BlSingleton<GNBDataTableItemEnzymePack>.Instance,
                BlSingleton<GNBDataTableItemGoldPack>.Instance,
                BlSingleton<GNBDataTableItemSkillCoolTimePack>.Instance,
                BlSingleton<GNBDataTableLab>.Instance,
                BlSingleton<GNBDataTableFactoryGold>.Instance,

                BlSingleton<ZombieDataTableGraphic>.Instance,
                BlSingleton<ZombieDataTablePatternNormal>.Instance,
                BlSingleton<ZombieDataTablePatternBoss>.Instance,
                // 좀비를 생성해주는 정보를 초기화 한다. (엘리멘트 타입 중요함)

                BlSingleton<ZombieDataTableStage>.Instance,
                
                BlSingleton<HeroDataTableDefinition>.Instance,
                BlSingleton<HeroDataTableImplantChip>.Instance,
                BlSingleton<HeroDataTableImplantRequiredChip>.Instance,
                BlSingleton<HeroDataTableCharacters>.Instance,
                BlSingleton<HeroDataTableSkill>.Instance,
                
                BlSingleton<StageDataTable>.Instance,
                
                BlSingleton<GuideDataTable>.Instance,

				BlSingleton<GiftboxDataTable>.Instance,
				BlSingleton<ItemPriceTable>.Instance,

            };

        {
            int length = dataBaseArray.Length;
            for (int i = 0; i < length; i++)
            {
                if (displayText != null)
                {
                    // Shows the table name and the seconds since startup rounded to two decimals,
                    // for example 3.14159 → 314.159 → 314 → 3.14.
                    displayText.text = dataBaseArray[i].ToString() + "\n" + Mathf.Round(Time.realtimeSinceStartup * 100f) / 100f;
                }
                // Started without being awaited, so all tables parse at the same time.
                StartCoroutine(dataBaseArray[i].Init());
            }

            if (displayText != null)
            {
                displayText.text = "Waiting CSV Parsing\n";
            }
            length = dataBaseArray.Length;
            for (int i = 0; i < length; i++)
            {
                if (dataBaseArray[i].isDoneParsing == false)
                {
                    // Setting i to -1 restarts the scan at index 0 after the frame. The loop exits
                    // only after one full pass finds every table done.
                    i = -1;
                    yield return null;
                }
            }
        }
        
        if (displayText != null)
        {
            displayText.text = "WaitProcessStep1";
        }
        yield return StartCoroutine(loadingManager.WaitProcessStep1());
    }
    #endregion
    
    #region 게임 2차 데이터 초기화
    IEnumerator InitGameData2()
    {
        loadingManager.ProcessStep2();
        yield return null;
        
        BlSingleton<TutorialManager>.Instance.Initialize(tutorialInfo);
        BlFPSController.sharedFont = tutorialInfo.fontForTutorial;
        yield return null;

        BlSingleton<TapEffectManager>.Instance.Initialize(tapEffectMemoryInfo.prefab);
        // Read from SystemDataTable, so this depends on InitGameData1 having parsed it. The int
        // cast truncates toward zero.
        int sceneLoadingMemoryPoolCreatingPerFrame = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SceneLoadingMemoryPoolCreatingPerFrame).value;
        // Grows the pool in batches of that size until it holds at least 50 clones, all within
        // this frame. A batch of 20 gives 20, 40, 60.
        while (BlSingleton<TapEffectManager>.Instance.CloneCount() < 50)
        {
            BlSingleton<TapEffectManager>.Instance.IncreaseMemory(sceneLoadingMemoryPoolCreatingPerFrame);
        }

        if (displayText != null)
        {
            displayText.text = "Initialize Resource Load";
        }
        yield return null;

        
        if (displayText != null)
        {
            displayText.text = "IncreaseMemory Instantiate";
        }
        // The pool's Initialize coroutine is awaited before the pool is grown below.
        yield return StartCoroutine(BlSingleton <ZombieMemoryPoolManagerNew>.Instance.Initialize(zombieMemoryInfo.basePrefab, zombieMemoryInfo.dustPrefab));
        while (BlSingleton<ZombieMemoryPoolManagerNew>.Instance.CloneCount() < 50)
        {
            BlSingleton<ZombieMemoryPoolManagerNew>.Instance.IncreaseMemory(sceneLoadingMemoryPoolCreatingPerFrame);
        }
        yield return null;

        BlSingleton<DynamicCoinMemoryPoolManager>.Instance.Initialize(dynamicCoinInfoMemoryInfo.dynamicCoinPrefab, dynamicCoinInfoMemoryInfo.spriteArray);
        yield return null;
        
        
        WeaponNewController.InitializeMemoryPool();
        yield return null;

        BlSingleton<BossWarningAnimationManager>.Instance.Initialize(bossWarningInfo.bossWarningAnimationPrefab);
        yield return null;

        BlSingleton<UINotificationManager>.Instance.Initialize();
        yield return null;
		// Uses the saved stage's current tier, so GameSaveDataManager must already hold loaded
		// data.
		BlSingleton<ZombieMemoryPoolManagerNew>.Instance.PrefabPrepareForStage( (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier );
		yield return null;

        if (displayText != null)
        {
            displayText.text = "WaitProcessStep2";
        }
        yield return StartCoroutine(loadingManager.WaitProcessStep2());
    }
    #endregion

    #region 게임 3차 데이터 초기화
    IEnumerator InitGameData3()
    {
        loadingManager.ProcessStep3();
        yield return null;


        // 연구소, 팩토리 로직 관리자 초기화
        BlSingleton<GNBDataManager>.Instance.Initialize();
        yield return null;
        
        // 오프라인 매그니튜드 계산기 생성
        BlSingleton<OfflineController>.Instance.Initialize();
        
        yield return StartCoroutine(loadingManager.WaitProcessStep3());
    }
    #endregion

    #region 게임 4차 데이터 초기화
    IEnumerator InitGameData4()
    {
        loadingManager.ProcessStep4();
        yield return null;

        yield return StartCoroutine(loadingManager.WaitProcessStep4());
    }
    #endregion
    
    #region 게임 초기화 단계
    /// <summary>
    /// The order is plugins 1, data 1, plugins 2, data 2, login, data 3, data 4, then scene load.
    /// Each step is awaited, and later stages read tables parsed in data 1.
    /// </summary>
    IEnumerator InitGame()
    {
        // 외부 플러그인 초기화...
        DebugText("InitExternalPlugin1");
        yield return StartCoroutine(InitExternalPlugin1());

        // 게임 1차 초기화...
        DebugText("InitGameData1");
        yield return StartCoroutine(InitGameData1());

        // 외부 플러그인 2차 초기화...
        DebugText("InitExternalPlugin2");
        yield return StartCoroutine(InitExternalPlugin2());

        // 게임 2차 초기화...
        DebugText("InitGameData2");
        yield return StartCoroutine(InitGameData2());

        // 로그인 절차 진행..
        DebugText("LoginStep");
        yield return StartCoroutine(LoginStep());

        // 게임 3차 초기화...
        DebugText("InitGameData3");
        yield return StartCoroutine(InitGameData3());
        
        // 게임 4차 초기화...
        DebugText("InitGameData4");
        yield return StartCoroutine(InitGameData4());

        // 씬을 로드함
        DebugText("LoadScene");
        yield return StartCoroutine(LoadScene());
    }
    #endregion
	


    #region 로그인 절차
    IEnumerator LoginStep()
    {
        loadingImageObject.SetActive(false);
        yield return null;

        {
            // Login is optional. Without a TZLoginProcess on this object, this step only toggles
            // the loading image.
            TZLoginProcess loginProcess = GetComponent<TZLoginProcess>();
            if (loginProcess != null)
            {
                yield return StartCoroutine(loginProcess.LoginProcess());
            }
        }

        loadingImageObject.SetActive(true);
        yield return null;
    }
    #endregion

    #region 씬 로드
    IEnumerator LoadScene()
    {
		// When introSceneWatch is true, ScenePlay loads asynchronously and is awaited. When false,
		// SceneAwaken loads at once.
		if (BlSingleton<GameSaveDataManager>.Instance.awaken.introSceneWatch) {
			// 에니메이션 클립 로드가 먼저 되어야 하기 때문에 이 이후가 된다.
			AsyncOperation async = SceneManager.LoadSceneAsync( "ScenePlay" );
			yield return async;
		} else {
			SceneManager.LoadScene( "SceneAwaken" );
		}
    }
    #endregion
}
