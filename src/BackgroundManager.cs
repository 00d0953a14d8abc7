using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 전투 배경 (ScenePlayManager.backgroundManagerPrefab 의 루트). 티어마다 배경 하나를 무작위로 고르고,
/// 티어를 깨면 새 레벨 연출을 한다: 배경이 사라지고 (Disappearing → Disappear), 새 티어 번호를 보여 주고
/// (ShowNewLevelAnimation), 배경이 다시 열린다 (ShowNewLevelAnimationOpen → NORMAL).
/// ScenePlayManager 는 Disappear 에서 ShowNewLevelAnimation 을 부르고 ShowNewLevelAnimationOpen 에서 다음 웨이브를 시작한다.
/// </summary>
public class BackgroundManager : MonoBehaviour
{
	public enum State
	{
		NORMAL,
		Disappearing,
		Disappear,
		ShowNewLevelAnimation,
		ShowNewLevelAnimationOpen,
	}

	#region Members
	public GameObject[] backgroundPrefabArray;

	// 새 티어 번호 연출 (없어도 된다). 자식의 Text 에 티어를 쓴다.
	public GameObject newLevelObject;

	public float disappearPlayTime = 0.5f;
	public float newLevelPlayTime = 1.5f;
	public float openPlayTime = 0.5f;

	private State m_state = State.NORMAL;
	private float m_stateTime;
	private GameObject m_currentBackground;
	private int m_loadedTier = -1;
	private float m_backgroundOpacity = 1f;
	#endregion

	#region Properties
	public State state { get { return m_state; } }
	#endregion

	#region Unity Messages
	private void Awake()
	{
		if (newLevelObject != null) { newLevelObject.SetActive(false); }
	}

	private void Update()
	{
		// 팝업이 열려 있는 동안은 연출도 멈춘다.
		m_stateTime += BlMonoBehaviourObjectManager.deltaTime;

		switch (m_state)
		{
		case State.Disappearing:
			SetBackgroundOpacity(1f - m_stateTime / disappearPlayTime);
			if (m_stateTime >= disappearPlayTime) { State_Set(State.Disappear); }
			break;
		case State.ShowNewLevelAnimation:
			if (m_stateTime >= newLevelPlayTime) { State_Set(State.ShowNewLevelAnimationOpen); }
			break;
		case State.ShowNewLevelAnimationOpen:
			// 사라지지 않았던 배경 (튜토리얼이 바로 부른 연출) 은 그대로 보인다.
			SetBackgroundOpacity(System.Math.Max(m_backgroundOpacity, m_stateTime / openPlayTime));
			if (m_stateTime >= openPlayTime)
			{
				if (newLevelObject != null) { newLevelObject.SetActive(false); }
				State_Set(State.NORMAL);
			}
			break;
		}
	}
	#endregion

	#region Functions
	// 티어가 바뀌었거나 배경이 없을 때만 새 배경을 무작위로 고른다 (같은 티어의 웨이브 사이에는 그대로).
	public void LoadBackgroundRandomly()
	{
		int tierIdentifier = (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier;
		if (m_currentBackground != null && m_loadedTier == tierIdentifier) return;
		if (backgroundPrefabArray == null || backgroundPrefabArray.Length == 0) return;

		if (m_currentBackground != null) { BlSingleton<BackgroundMemoryPoolManager>.Instance.Return(m_currentBackground); }

		m_currentBackground = BlSingleton<BackgroundMemoryPoolManager>.Instance.Request(backgroundPrefabArray[Random.Range(0, backgroundPrefabArray.Length)]);
		m_currentBackground.transform.SetParent(transform, false);
		m_loadedTier = tierIdentifier;
		SetBackgroundOpacity(m_backgroundOpacity);
	}

	// 방금 깬 웨이브가 티어의 마지막이면 (다음 웨이브가 다른 티어) 새 레벨 연출을 해야 한다. 처음 불릴 때 배경을 사라지게 한다.
	public bool ShowNewLevelAnimationAfterClear()
	{
		GameSaveDataStage stage = BlSingleton<GameSaveDataManager>.Instance.stage;
		if (stage.bossState != GameSaveDataStage.BossState.Normal) return false;

		ZombieDataTableWaveTierInfo nextWave = BlSingleton<ZombieDataTableStage>.Instance.GetNextWave((int)stage.currentTier, (int)stage.currentWave);
		if (nextWave.tierIdentifier == (int)stage.currentTier) return false;

		if (m_state == State.NORMAL) { State_Set(State.Disappearing); }
		return true;
	}

	public void ShowNewLevelAnimation(int tierIdentifier)
	{
		if (newLevelObject != null)
		{
			newLevelObject.SetActive(true);
			Text newLevelText = newLevelObject.GetComponentInChildren<Text>();
			if (newLevelText != null) { newLevelText.text = tierIdentifier.ToString(); }
		}
		State_Set(State.ShowNewLevelAnimation);
	}

	private void State_Set(State newState)
	{
		m_state = newState;
		m_stateTime = 0f;
	}

	private void SetBackgroundOpacity(float opacity)
	{
		m_backgroundOpacity = Mathf.Clamp01(opacity);
		if (m_currentBackground == null) return;

		SpriteRenderer[] spriteRendererArray = m_currentBackground.GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < spriteRendererArray.Length; ++i)
		{
			spriteRendererArray[i].color = BlColorHelper.Create(spriteRendererArray[i].color, m_backgroundOpacity);
		}
	}
	#endregion
}
