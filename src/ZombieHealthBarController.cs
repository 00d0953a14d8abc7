/*
 * Redraws the top wave info every frame from the play scene's zombie manager and the saved stage.
 * The tier and wave text is rebuilt only when the saved tier or wave changes. The health bar shows
 * the share of wave health still left. The boss timer and flee button appear only while a boss
 * wave is fought in the Normal boss state, and the retry button follows the Flee state. The button
 * handlers ask the tutorial whether the action is allowed, then forward to the wave manager's
 * BossFlee or BossRetry.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 화면 위쪽의 웨이브 정보 ("ZombieWaveInfo"): 티어와 웨이브, 웨이브에 남은 좀비 체력, 보스 제한 시간,
/// 그리고 자식 버튼 BossFleeButton (보스 웨이브 중, 도망) 과 BossRetryButton (도망 중, 보스 재도전).
/// </summary>
public class ZombieHealthBarController : MonoBehaviour
{
	#region Members
	public Text waveText;
	public Image healthBarImage;
	public Image bossTimeBarImage;

	private RectTransform m_rectTransform;
	private GameObject m_bossFleeButton;
	private GameObject m_bossRetryButton;

	/// <summary>
	/// These hold the tier and wave last written to waveText, so Update rebuilds the text only when
	/// they change. Starting at -1 makes the first Update rebuild it whenever the saved values
	/// differ from -1.
	/// </summary>
	private int m_shownTier = -1;
	private int m_shownWave = -1;
	#endregion

	#region Properties
	public RectTransform rectTransform
	{
		get
		{
			if (m_rectTransform == null) { m_rectTransform = GetComponent<RectTransform>(); }
			return m_rectTransform;
		}
	}
	#endregion

	#region Unity Messages
	private void Start()
	{
		// The children are looked up once here. Update null-checks them, so it does not touch the
		// buttons before this has run.
		m_bossFleeButton = rectTransform.Find("BossFleeButton").gameObject;
		m_bossRetryButton = rectTransform.Find("BossRetryButton").gameObject;
	}

	private void Update()
	{
		ScenePlayManager scenePlayManager = TZSceneHelper.Scene();
		if (scenePlayManager == null || scenePlayManager.zombieManager == null) return;

		GameSaveDataStage stage = BlSingleton<GameSaveDataManager>.Instance.stage;
		if (m_shownTier != (int)stage.currentTier || m_shownWave != (int)stage.currentWave) { InitializeWaveInfo(); }

		ZombieWaveManagerController waveManager = scenePlayManager.zombieManager.waveManager;
		if (healthBarImage != null)
		{
			// Example: 250 remaining of a 1000 total gives 0.25. A total of zero shows an empty
			// bar instead of dividing by zero.
			healthBarImage.fillAmount = waveManager.waveHealthTotal > 0.0 ? Mathf.Clamp01((float)(scenePlayManager.zombieManager.HealthRemaining() / waveManager.waveHealthTotal)) : 0f;
		}

		bool bossEngaging = waveManager.bossWave && stage.bossState == GameSaveDataStage.BossState.Normal;
		if (bossTimeBarImage != null)
		{
			bossTimeBarImage.gameObject.SetActive(bossEngaging && waveManager.bossEngagingTime > 0f);
			// The fill is kept current even while the bar is hidden, so it is already right when
			// the bar reappears.
			if (waveManager.bossEngagingTime > 0f) { bossTimeBarImage.fillAmount = waveManager.bossRemainingTime / waveManager.bossEngagingTime; }
		}

		if (m_bossFleeButton != null) { m_bossFleeButton.SetActive(bossEngaging); }
		// 튜토리얼이 재도전 버튼을 숨겨 두는 동안 (HideRetryButton) 은 건드리지 않는다.
		if (m_bossRetryButton != null && !BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists(TutorialExtensionGuideEtcUnit_EventBoard.Event.HideRetryButton))
		{
			m_bossRetryButton.SetActive(stage.bossState == GameSaveDataStage.BossState.Flee);
		}
	}
	#endregion

	#region Functions
	// 티어와 웨이브 표시. 일반 웨이브를 줄이는 임플란트 (Wave_DecreaseNormalWaveInTier) 가 있으면 그만큼 적은 웨이브로 보인다.
	public void InitializeWaveInfo()
	{
		GameSaveDataStage stage = BlSingleton<GameSaveDataManager>.Instance.stage;
		m_shownTier = (int)stage.currentTier;
		m_shownWave = (int)stage.currentWave;

		int maxWave = BlSingleton<ZombieDataTableStage>.Instance.MaxWaveIdentifier(m_shownTier);
		int waveDecreaseCount = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.Wave_DecreaseNormalWaveInTier);
		// Example: tier 2, wave 8, a max of 10 and a decrease of 3 show "2 - 7/7". Max keeps at
		// least one wave when the decrease reaches the max.
		int shownMaxWave = System.Math.Max(1, maxWave - waveDecreaseCount);
		int shownWave = System.Math.Min(m_shownWave, shownMaxWave);

		if (waveText != null) { waveText.text = string.Format("{0} - {1}/{2}", m_shownTier, shownWave, shownMaxWave); }
	}

	public void OnBossFleeButtonClicked()
	{
		// When the tutorial rejects this action, the click does nothing.
		if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc)) return;

		TZSceneHelper.Scene().zombieManager.waveManager.BossFlee();
	}

	public void OnBossRetryButtonClicked()
	{
		if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Battle_Select_RetryButton)) return;

		TZSceneHelper.Scene().zombieManager.waveManager.BossRetry();
	}
	#endregion
}
