/*
 * Runs one hero's active skill as a three-state machine whose timers live in the hero's save
 * record, not in this object. Update is called from outside each frame. In Ready it polls touches,
 * in UsingSkill it hands control to the subclass hook, and in WaitingCoolTime it counts the
 * cooldown down. State changes go through State_Set, which updates the save flags and redraws the
 * cooldown panel over the hero. Initialize must run first, because every method reaches the save
 * record and script data through heroController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 영웅 액티브 스킬의 베이스. Ready 에서 영웅을 터치하면 (또는 드론/아이템이 Use 를 부르면) UsingSkill 이 되고,
/// 하위 클래스가 플레이 시간이 끝났을 때 WaitingCoolTime 으로 넘기면 쿨타임을 센 뒤 다시 Ready 가 된다.
/// 남은 쿨타임과 플레이 시간은 GameSaveDataHero 의 영웅 기록에 있다.
/// </summary>
public class HeroSkill
{
	public enum State
	{
		Ready = 0,
		UsingSkill,
		WaitingCoolTime
	}

	// 6 부터 19 까지는 아이템 효과 (ItemManager, 아이템 저장 기록의 identifier 와 같은 값)
	public enum Type
	{
		AttackAllTargetsInScreen = 0,
		AttackAutoTapping = 1,
		IncreaseHeroAttackDamageMultiplier = 2,
		IncreaseHeroCriticalChance = 3,
		IncreaseHeroPenetrationChance = 4,
		GenerateEnzymesWhenTapping = 5,
		Item_IncreaseMaxBullet_Level1 = 6,
		Item_IncreaseMaxBullet_Level2 = 7,
		Item_IncreaseMaxBullet_Level3 = 8,
		Item_AutoTapping = 9,
		Item_DecreaseReloadTime = 10,
		Item_IncreaseOfflineEnzyme = 11,
		Item_IncreaseGoldMining = 12,
		Item_IncreaseAttackDamage = 13,
		Item_AwakenWarp_Level1 = 14,
		Item_AwakenWarp_Level2 = 15,
		Item_AwakenWarp_Level3 = 16,
		Item_AwakenWarp_Level4 = 17,
		Item_AwakenWarp_Level5 = 18,
		Item_EnzymeBuff = 19
	}

	#region Static
	// HeroScriptData.Identifier 순서 (0 번은 비어 있다). 쿨타임은 초.
	private static readonly float[] s_coolTimeTotalArray = new float[] { 0f, 300f, 600f, 600f, 600f, 900f };
	/// <summary>
	/// Both arrays are indexed by hero identifier, so identifier 2 gets a 600 second cooldown and
	/// 20 seconds of play time. An identifier past 5 throws IndexOutOfRangeException.
	/// </summary>
	private static readonly int[] s_skillPlayTimeArray = new int[] { 0, 15, 20, 10, 12, 15 };

	// 영웅 모델 중심에서 이 거리 (메인 카메라 월드 좌표) 안의 터치가 스킬을 쓴다.
	private const float TouchHalfSize = 0.35f;

	public static float CoolTimeTotal(HeroScriptData.Identifier identifier)
	{
		return s_coolTimeTotalArray[(int)identifier];
	}

	public static int SkillPlayTime(HeroScriptData.Identifier identifier)
	{
		return s_skillPlayTimeArray[(int)identifier];
	}
	#endregion

	#region Members
	public HeroController heroController;
	public GameObject skillActivePrefab;

	private State m_state = State.Ready;
	/// <summary>
	/// This flag only hides the ready cursor. CheckTouch does not read it, so touches still fire
	/// the skill.
	/// </summary>
	private bool m_skillCursorEnabled = true;

	private GameObject m_coolTimePanel;
	private Image m_coolTimeGauge;
	private GameObject m_cursorObject;
	private Text m_remainingTimeText;
	#endregion

	#region Properties
	public State state
	{
		get { return m_state; }
	}

	protected HeroDataTableSkillRecord record
	{
		get
		{
			HeroScriptData.Identifier identifier = heroController.scriptData.identifier;
			// The level comes from the saved skill level array, so that level must have a row for
			// this hero in Skill.csv or Get throws.
			return BlSingleton<HeroDataTableSkill>.Instance.Get(identifier, BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[(int)identifier]);
		}
	}
	#endregion

	#region Public Interface
	public void Initialize(HeroController controller)
	{
		heroController = controller;

		GameSaveDataHeroRecord data = SaveData();

		// 스킬을 쓰던 중에 저장된 경우 (씬이 다시 열림) 효과판은 비었으므로 스킬은 끝난 것으로 본다.
		if (data.skillRemainingPlayTime > 0f)
		{
			data.skillRemainingPlayTime = 0f;
			RestoreBackupCoolTime(data);
		}

		if (data.skillRemainingCoolTime > 0f)
		{
			// The state is set directly rather than through State_Set, so OnSkillInitialize is not
			// called. The panel is first drawn on the next Update or cursor change.
			m_state = State.WaitingCoolTime;
			data.skillRemainingInfoReady = false;
		}
		else
		{
			m_state = State.Ready;
			data.skillRemainingCoolTime = 0f;
			data.skillRemainingInfoReady = true;
		}
	}

	public float CoolTimeTotal()
	{
		return CoolTimeTotal(heroController.scriptData.identifier);
	}

	protected void State_Set(State newState)
	{
		GameSaveDataHeroRecord data = SaveData();

		m_state = newState;
		switch (newState)
		{
		case State.UsingSkill:
			data.skillRemainingInfoReady = false;
			OnSkillInitialize();
			break;
		case State.WaitingCoolTime:
			data.skillRemainingPlayTime = 0f;
			data.skillRemainingInfoReady = false;
			// 드론 선물로 쓴 스킬은 쓰기 전 쿨타임으로 돌아간다.
			RestoreBackupCoolTime(data);
			// The reserved reset is checked after the backup is restored, so the reset wins: a
			// restored 120 s becomes 0 and the state moves straight on to Ready.
			if (data.skillResetReserved)
			{
				data.skillResetReserved = false;
				data.skillRemainingCoolTime = 0f;
			}
			if (data.skillRemainingCoolTime <= 0f)
			{
				// This recursive call to Ready zeroes the cooldown and marks the info ready. The
				// panel is then refreshed twice, once inside this call and once after it.
				State_Set(State.Ready);
			}
			break;
		case State.Ready:
			data.skillRemainingCoolTime = 0f;
			data.skillRemainingInfoReady = true;
			break;
		}
		CoolTimePanel_Refresh();
	}

	public void Use()
	{
		if (m_state == State.UsingSkill)
		{
			return;
		}

		// The full cooldown is written before the state change, so it is already in place when the
		// subclass later switches to WaitingCoolTime. A Use during WaitingCoolTime restarts the
		// cooldown at full length.
		SaveData().skillRemainingCoolTime = CoolTimeTotal();
		State_Set(State.UsingSkill);
	}

	public void Update()
	{
		GameSaveDataHeroRecord data = SaveData();

		switch (m_state)
		{
		case State.Ready:
			CheckTouch();
			break;
		case State.UsingSkill:
			OnSkillUpdate();
			break;
		case State.WaitingCoolTime:
			// 아이템 "스킬 초기화" 는 HeroManager 가 예약만 하고 여기서 적용한다.
			if (data.skillResetReserved)
			{
				data.skillResetReserved = false;
				data.skillRemainingCoolTime = 0f;
			}
			if (BlSingleton<GameSaveDataManager>.Instance.hero.enableCountSkillCooldown)
			{
				// While the manager's flag is off, the cooldown is frozen. With 0.01 s left and a
				// 0.016 s frame it drops to -0.006, and Ready then sets it back to 0.
				data.skillRemainingCoolTime -= BlMonoBehaviourObjectManager.deltaTime;
			}
			if (data.skillRemainingCoolTime <= 0f)
			{
				State_Set(State.Ready);
			}
			break;
		}
		CoolTimePanel_Refresh();
	}

	public void CheckTouch()
	{
		if (m_state != State.Ready)
		{
			return;
		}
		if (BlSingleton<BlInputManager>.Instance.Valid() == false)
		{
			return;
		}

		Vector3 heroPosition = heroController.PositionInMainCamera();
		List<BlInputUnit> unitList = BlSingleton<BlInputManager>.Instance.ValidUnitList(BlInputUnit.State.Pressed);
		for (int index = 0, count = unitList.Count; index < count; index++)
		{
			BlInputUnit.Record inputRecord = unitList[index].RecordCurrent();
			if (TZSceneHelper.Scene().TouchInputBlockedByUnityUIComponent(inputRecord.positionPixel))
			{
				continue;
			}

			Vector3 touchPosition = inputRecord.PositionWorldCoordinate();
			// This is a square hit test, 0.7 world units wide, around the hero; only x and y are
			// compared.
			if (Mathf.Abs(touchPosition.x - heroPosition.x) <= TouchHalfSize && Mathf.Abs(touchPosition.y - heroPosition.y) <= TouchHalfSize)
			{
				if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.ActivateHeroSkill, heroController.scriptData.identifier))
				{
					Use();
				}
				// Returns on the first touch inside the square even when the tutorial blocks the
				// action, so later touches in this frame are not checked.
				return;
			}
		}
	}

	public void EnableSkillCursor()
	{
		m_skillCursorEnabled = true;
		CoolTimePanel_Refresh();
	}

	public void DisableSkillCursor()
	{
		m_skillCursorEnabled = false;
		CoolTimePanel_Refresh();
	}

	public void PositionUpdated()
	{
		if (m_coolTimePanel != null)
		{
			m_coolTimePanel.transform.position = heroController.PositionInMainCamera();
		}
		OnPositionUpdated();
	}

	public virtual void OnUpdatePause()
	{
		SkillActivePrefab_PlayParticles(false);
	}

	public virtual void OnUpdateResume()
	{
		SkillActivePrefab_PlayParticles(true);
	}

	public virtual float EffectValue()
	{
		// The default effect is the table value for the current skill level. Subclasses may
		// override it, and the default exponent is 0.
		return record.value;
	}

	public virtual int EffectValueExponent()
	{
		return 0;
	}
	#endregion

	#region Virtual Functions
	protected virtual HeroSkill.Type SkillType()
	{
		return HeroSkill.Type.AttackAllTargetsInScreen;
	}

	protected virtual void OnSkillInitialize() { }
	/// <summary>
	/// OnSkillInitialize runs once, from State_Set, on entering UsingSkill. OnSkillUpdate runs on
	/// every Update while in that state.
	/// </summary>
	protected virtual void OnSkillUpdate() { }
	protected virtual void OnPositionUpdated() { }

	protected virtual bool ShowRemainingSkillTime()
	{
		return false;
	}

	protected virtual float RemainingSkillTime()
	{
		return 0f;
	}
	#endregion

	#region Functions
	protected int SkillPlayTime()
	{
		return SkillPlayTime(heroController.scriptData.identifier);
	}

	private GameSaveDataHeroRecord SaveData()
	{
		return BlSingleton<GameSaveDataManager>.Instance.hero.Data(heroController.scriptData.identifier);
	}

	private void RestoreBackupCoolTime(GameSaveDataHeroRecord data)
	{
		if (data.skillCoolTimeBackedUp)
		{
			// Puts back the cooldown saved before the skill was used and clears the flag, so the
			// backup is applied only once.
			data.skillRemainingCoolTime = data.skillBackupCoolTime;
			data.skillCoolTimeBackedUp = false;
		}
	}

	private void SkillActivePrefab_PlayParticles(bool play)
	{
		if (skillActivePrefab == null)
		{
			return;
		}
		ParticleSystem[] particleSystemArray = skillActivePrefab.GetComponentsInChildren<ParticleSystem>();
		for (int index = 0; index < particleSystemArray.Length; index++)
		{
			if (play) particleSystemArray[index].Play();
			else particleSystemArray[index].Pause();
		}
	}

	// 영웅 위의 쿨타임 패널: Gauge 는 남은 쿨타임 비율, Cursor 는 스킬을 쓸 수 있음, Time 은 남은 스킬 시간.
	private void CoolTimePanel_Refresh()
	{
		if (m_coolTimePanel == null)
		{
			// Without a hero manager or panel prefab the whole refresh is skipped. State changes
			// still happen, but nothing is drawn.
			if (heroController.heroManager == null || heroController.heroManager.skillCoolTimePanelPrefab == null)
			{
				return;
			}
			m_coolTimePanel = (GameObject)Object.Instantiate(heroController.heroManager.skillCoolTimePanelPrefab);
			m_coolTimeGauge = m_coolTimePanel.transform.Find("Gauge").GetComponent<Image>();
			m_cursorObject = m_coolTimePanel.transform.Find("Cursor").gameObject;
			m_remainingTimeText = m_coolTimePanel.transform.Find("Time").GetComponent<Text>();
			m_coolTimePanel.transform.position = heroController.PositionInMainCamera();
		}

		float coolTimeRate = 0f;
		if (m_state == State.WaitingCoolTime)
		{
			// Fill is remaining over total, so 150 s left of 300 s gives 0.5. The fill stays 0
			// outside WaitingCoolTime.
			coolTimeRate = Mathf.Clamp01(SaveData().skillRemainingCoolTime / CoolTimeTotal());
		}
		m_coolTimeGauge.fillAmount = coolTimeRate;
		m_cursorObject.SetActive(m_state == State.Ready && m_skillCursorEnabled);

		bool showTime = (m_state == State.UsingSkill && ShowRemainingSkillTime());
		m_remainingTimeText.gameObject.SetActive(showTime);
		if (showTime)
		{
			// Time is rounded up, so 4.2 seconds left shows 5, and the display reaches 0 only once
			// no time is left.
			m_remainingTimeText.text = Mathf.CeilToInt(RemainingSkillTime()).ToString();
		}
	}
	#endregion
}
