/*
 * Runs the hero screen. It tracks one selected hero, shows that hero's weapon and skill data
 * through m_heroDataView and its tab through m_heroSelectController, and spends enzyme on
 * level-ups, unlocks and skill-ups. Every way of choosing a hero ends in SelectHero, which pushes
 * the selection, unlock hints, prices and button images to both views. Purchases go through
 * OnButtonClicked: it checks enzyme, changes the save data, deducts the price, and has
 * GNBDataManager recompute prices before the buttons are redrawn. OnUpdate repeats the currency,
 * button and notification refresh once per second, so the screen follows enzyme gained elsewhere.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIHeroLayer : UILayer
{
	/// <summary>
	/// The kind of purchase the main button makes. GNBDataManager.heroUpgradeType holds one per
	/// hero, and OnButtonClicked branches on it.
	/// </summary>
	public enum UpgradeState
	{
		Upgrade,
		Unlock,
		SkillUp,
		Disabled,	// 버튼 이미지 목록의 비활성 이미지 번호 (UIHeroDataView)
	}

	public UIHeroDataView m_heroDataView;

	public UIHeroSelectController m_heroSelectController;


	public Text m_enzymeText;

	public UISpreadButton m_spreadButton;






	/// <summary>
	/// Set in OnStart so that Enable skips the reload and reselect until the portraits have been
	/// initialized once.
	/// </summary>
	private bool m_bInitialize = false;


	/// <summary>
	/// Starts at UPDATE_LATENCY so that the first OnUpdate refreshes at once instead of one second
	/// later.
	/// </summary>
	private float m_updateTime = UPDATE_LATENCY;

	/// <summary>
	/// Jason stays selected until OnLevelEnter or a button chooses another hero.
	/// </summary>
	private HeroScriptData.Identifier m_selectHero = HeroScriptData.Identifier.Jason;
	private const float UPDATE_LATENCY 	= 1.0f/* seconds */;

	public HeroScriptData.Identifier SelectedHero { get { return m_selectHero; } }
	//---------------------------------------------------------------------
	// UILayer member
	//---------------------------------------------------------------------
	public override UILayerController.GNBLayer GNBType()
	{
		return UILayerController.GNBLayer.Heroes;
	}

	protected override UILayer.SceneAnimation	OpenAnimation()
	{
		return UILayer.SceneAnimation.ScaleUp;
	}

	protected override UILayer.SceneAnimation	CloseAnimation()
	{
		return UILayer.SceneAnimation.ScaleDown;
	}


	public override void OnLevelEnter(BlMemoryStream memoryStream)
	{
		// Reads the hero id as the first int of the stream, where OnLevelExit writes it, so both
		// methods must keep the same layout.
		memoryStream.SeekToBegin();
		int heroType = memoryStream.ReadInt();

		m_selectHero = (HeroScriptData.Identifier)heroType;

		SelectHero(m_selectHero);
	}

	public override void OnLevelExit(BlMemoryStream memoryStream)
	{
		memoryStream.SeekToBegin();
		// Written at the stream start so that OnLevelEnter reads it back as its first int.
		memoryStream.Write((int)m_selectHero);
	}

	protected override void OnAwake()
	{
		// Without this handler the layer's object would stay active after its close animation
		// ends.
		m_callBack += HeroCallBack;
	}

	protected override void OnStart()
	{
		// Set first so that any later Enable call does the reload and reselect itself.
		m_bInitialize = true;

		// Hero data is reloaded before the portraits and the selection are drawn from it.
		BlSingleton<GNBDataManager>.Instance.ReloadHeroData();

		InitHeroPortrait();

		SelectHero (m_selectHero);
	}

	private void InitHeroPortrait()
	{
		m_heroSelectController.Initialize();
	}

	protected override void OnUpdate()
	{
		// The timer subtracts the interval instead of resetting, so leftover time carries over.
		// For example, at 1.03 s it fires and keeps 0.03. A 2.5 s frame fires once and leaves 1.5,
		// so the next frame fires again.
		m_updateTime += Time.deltaTime;

		if (m_updateTime >= UPDATE_LATENCY)
		{
			RefreshCurrency();
			UpdateUpgradeButtonImage();
			UpdateHeroNotiTag();
			m_updateTime -= UPDATE_LATENCY;
		}
	}

	public void RefreshCurrency()
	{
		// The enzyme label is optional; without it only the buttons and tags refresh.
		if(m_enzymeText != null)
		{
			m_enzymeText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, CurrencyToString(BlSingleton<GameSaveDataManager>.Instance.resource.enzyme));
		}
	}

	protected override void Enable()
	{
		// Before OnStart has run, OnStart does this same work, so Enable only repeats it on later
		// shows.
		if (m_bInitialize)
		{
			BlSingleton<GNBDataManager>.Instance.ReloadHeroData();
			SelectHero (m_selectHero);
		}
	}

	protected override void Disable()
	{
		// Resetting to the full interval makes the next show refresh on its first frame.
		m_updateTime = UPDATE_LATENCY;
	}

	protected void HeroCallBack(UILayer layer, UILayer.EventLayer eventLayer)
	{
		switch( eventLayer )
		{
		case UILayer.EventLayer.Closed:
			m_rectTransform.gameObject.SetActive(false);
			break;
		}
	}
	//---------------------------------------------------------------------
	// Button Listener
	//---------------------------------------------------------------------
	public void OnSelectJasonButton()
	{
		// While the tutorial blocks Etc actions the tap is ignored, with no sound and no change of
		// selection.
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc) == false)
			return;

		BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1f, false, 1f);

		SelectHero(HeroScriptData.Identifier.Jason);



	}

	public void OnSelectAmyButton()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc) == false)
			return;

		BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1f, false, 1f);

		SelectHero(HeroScriptData.Identifier.Amy);
	}

	public void OnSelectKurtButton()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc) == false)
			return;

		BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1f, false, 1f);
		
		SelectHero(HeroScriptData.Identifier.Kurt);
	}

	public void OnSelectEdButton()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc) == false)
			return;

		BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1f, false, 1f);
		
		SelectHero(HeroScriptData.Identifier.Ed);
	}

	public void OnSelectLarryButton()
	{
		if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc) == false)
			return;

		BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1f, false, 1f);
		
		SelectHero(HeroScriptData.Identifier.Larry);
	}

	public void SelectHero(HeroScriptData.Identifier heroType)
	{
		// The hero id is cast to an int and used as the index into every per-hero array in
		// GNBDataManager and the save data.
		m_selectHero = heroType;

		m_heroSelectController.SetSelectImage(m_selectHero);

		m_heroSelectController.CheckUnlockableHeroes();

		// Price labels are set before the button images, which are graded against those same
		// prices.
		UpdateUpgradeRequireCurrency();

		UpdateUpgradeButtonImage();

		m_heroDataView.SetHeroType(heroType,BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)m_selectHero].data,BlSingleton<GNBDataManager>.Instance.heroDataSkill[(int)m_selectHero].data);
	}
	public void OnLevelButtonClicked()
	{
		// Ignored while m_spreadButton reports isOpenByPressButton. Otherwise it performs the
		// hero's current UpgradeState for one level, at the price GNBDataManager holds for it.
		if(!m_spreadButton.isOpenByPressButton)
		{
			OnButtonClicked(BlSingleton<GNBDataManager>.Instance.heroUpgradeType[(int)m_selectHero], 1
			                ,BlSingleton<GNBDataManager>.Instance.currentHeroRequireCurrency[(int)m_selectHero]);
		}
	}

	public void On10LevelUpButtonClicked()
	{
		// Always a weapon upgrade of ten levels, priced at the precomputed ten-level sum from the
		// weapon data.
		OnButtonClicked(UpgradeState.Upgrade, 10,
		                BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)m_selectHero].total10LevelUpRequiredCurrency);
	}

	public void On50LevelUpButtonClicked()
	{
		OnButtonClicked(UpgradeState.Upgrade, 50,
		                BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)m_selectHero].total50LevelUpRequiredCurrency);
	}

	private void OnButtonClicked(UpgradeState upgradeState, int levelUp, double requireCurrency)
	{
		// With too little enzyme the click returns silently. The sound then plays before the
		// per-state gates, so a blocked Upgrade or Unlock plays it but spends nothing.
		if (!CheckRequireCurrency(requireCurrency))
			return;

		BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_levelup_common(-3d).wav", 1f, false, 1f);

		switch (upgradeState)
		{
		case UpgradeState.Upgrade:
				if (BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.SubMenu_Upgrade) == false)
					return;

			OnUpgradeButtonClicked(levelUp, requireCurrency);
			break;
		case UpgradeState.Unlock:
			// An unlock needs the previous hero to be opened; otherwise nothing is spent.
			if (!CheckUnlockCondition())
				return;

			OnUnlockButtonClicked(requireCurrency);
			break;
		case UpgradeState.SkillUp:
			OnSkillButtonClicked(requireCurrency);
			break;
		}

		//재화 갱신
		BlSingleton<GameSaveDataManager>.Instance.resource.enzyme -= requireCurrency;

		// Prices are recomputed after the level or unlock changed, so the labels and the next
		// click use the new price.
		BlSingleton<GNBDataManager>.Instance.LoadUpgradeStateRequireCurrency((int)m_selectHero);

		UpdateUpgradeRequireCurrency();

		UpdateUpgradeButtonImage();

		// Refreshed last so that the unlock hint reflects the enzyme left after this purchase.
		m_heroSelectController.CheckUnlockableHeroes();
	}

	private void OnUpgradeButtonClicked(int upgradeLevel, double requireCurrency)
	{
		int heroType = (int)m_selectHero;

		// Levels only rise below the maximum, and an overshoot is clamped. For example, level 95
		// with max 100 and +10 gives 105, which is set to 100.
		if (BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[heroType] < //무기레벨이 Max레벨보다 작을때만 업그레이드
		    BlSingleton<GNBDataManager>.Instance.heroDataWeapon[heroType].maxLevel)
		{
			BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[heroType] += upgradeLevel;

			if (BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[heroType] >
			             BlSingleton<GNBDataManager>.Instance.heroDataWeapon[heroType].maxLevel)
				BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[heroType] = BlSingleton<GNBDataManager>.Instance.heroDataWeapon[heroType].maxLevel;
		}

		int nextLevel = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[(int)m_selectHero];
		m_heroSelectController.UpdateLevelText(m_selectHero);

		// Weapon data is reloaded for the level actually stored, so a clamped level loads the
		// max-level record.
		BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)m_selectHero].LoadData(m_selectHero, nextLevel);

		m_heroDataView.RefreshWeaponInfo(BlSingleton<GNBDataManager>.Instance.heroDataWeapon [(int)m_selectHero].data);

		if (m_selectHero == HeroScriptData.Identifier.Jason)	// 제이슨 스킬 수치 향상.
			m_heroDataView.RefreshSkillInfo();

		m_heroDataView.PlayWeaponLevelUpEffect();
		
		// Statistics receive the requested level count (for example 10) even when clamping granted
		// fewer levels.
		BlSingleton<StatisticsDataManager>.Instance.heroStatistics.SetHeroesWeaponLevelUp(m_selectHero, upgradeLevel);

		BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetUsedWeaponEnzyme(m_selectHero, requireCurrency);
	}

	private void OnUnlockButtonClicked(double requireCurrency)
	{
		int heroType = (int)m_selectHero;

		// Opened flags in the save are indexed by hero id, the same as levels.
		BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[heroType] = true;

		// 오픈 된 히어로 추가
		TZSceneHelper.Scene().HeroManager_Get().AddNewOpenedHero();

		m_heroSelectController.UpdateHeroTapButtonState(m_selectHero);

		m_heroDataView.SetHeroImage(heroType);

		// An unlock is recorded as one weapon level and one skill level.
		BlSingleton<StatisticsDataManager>.Instance.heroStatistics.SetHeroesWeaponLevelUp(m_selectHero, 1);
		BlSingleton<StatisticsDataManager>.Instance.heroStatistics.SetHeroesSkillLevelUp(m_selectHero, 1);
		BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetUsedWeaponEnzyme(m_selectHero, requireCurrency);

		// Uses ==, so the achievement is sent only by the unlock that makes the opened count
		// exactly five.
		if (BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_openedCount() == 5)
			BlSingleton<TZGameCenterManager>.Instance.SetAchievementData("ACHIEVEMENT_ID_PLACEHOLDER", 100);
	}

	private void OnSkillButtonClicked(double requireCurrency)
	{
		int heroType = (int)m_selectHero;

		// The skill level rises by one only below the maximum; at the maximum the data is just
		// reloaded.
		if (BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[heroType] <
			BlSingleton<GNBDataManager>.Instance.heroDataSkill[heroType].maxLevel )
		{
			BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[heroType]++;
		}

		BlSingleton<GNBDataManager>.Instance.heroDataSkill[heroType].LoadData(m_selectHero, (int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[heroType]);

		m_heroDataView.RefreshSkillInfo(BlSingleton<GNBDataManager>.Instance.heroDataSkill [heroType].data);
		
		m_heroDataView.PlaySkillLevelUpEffect();
		
		// Counted as one skill level even when the level was already at the maximum.
		BlSingleton<StatisticsDataManager>.Instance.heroStatistics.SetHeroesSkillLevelUp(m_selectHero, 1);
		
		BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetUsedSkillEnzyme(m_selectHero, requireCurrency);
	}
	//---------------------------------------------------------------------
	// 업그레이드 정보 Upgrade Refresh
	//---------------------------------------------------------------------

	private void UpdateUpgradeRequireCurrency()
	{
		// Shows three prices: the single-step price for the current UpgradeState, and the
		// ten-level and fifty-level weapon sums.
		m_heroDataView.RefreshButtonCurrency(BlSingleton<GNBDataManager>.Instance.currentHeroRequireCurrency[(int)m_selectHero]);

		m_heroDataView.Refresh10LevelUpButtonCurrency(BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)m_selectHero].total10LevelUpRequiredCurrency);
		m_heroDataView.Refresh50LevelUpButtonCurrency(BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)m_selectHero].total50LevelUpRequiredCurrency);
	}

	//userDefault정보와 데이터테이블 정보를 비교하여 버튼상태를 변경(MaxLevel의 유무확인)
	public void UpdateUpgradeButtonImage()
	{
		// Example: with the weapon at max, skill at 3 of 10, enough enzyme and the Jason-level
		// rule met, the main button is active for the current state. In the Unlock state it is
		// still greyed while the previous hero is locked. If both levels are at max it shows the
		// done state.
		int heroType = (int)m_selectHero;
		UpgradeState upgradeType = BlSingleton<GNBDataManager>.Instance.heroUpgradeType [heroType];
		int weaponLevel = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[heroType];
		int skillLevel = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[heroType];
		bool isMaxWeaponLevel = BlSingleton<GNBDataManager>.Instance.heroDataWeapon[heroType].IsMaxLevel(weaponLevel);
		bool isMaxSkillLevel = BlSingleton<GNBDataManager>.Instance.heroDataSkill[heroType].IsMaxLevel(skillLevel);

		//특정 업그레이드에 소모되는 재화가 보유재화보다 높을 경우는 회색버튼
		if (CheckRequireCurrency(BlSingleton<GNBDataManager>.Instance.currentHeroRequireCurrency[heroType]) &&
		    GNBDataManager.CheckRequireJasonLevel(heroType) &&
		    (!isMaxWeaponLevel || !isMaxSkillLevel)) // 서로 다른 만렙 조건때문에 && 일시 버튼이 표시 되지 않음.
		{
			m_heroDataView.SetButtonImage(upgradeType);

			// The Unlock state can pass the price checks but still be greyed if the previous hero
			// is not opened.
			if (upgradeType == UpgradeState.Unlock && !CheckUnlockCondition())
				m_heroDataView.SetDisableButtonImage();
		}
		// UpgradeState 표시
		else
		{
			m_heroDataView.SetDisableButtonImageWithText(upgradeType);

			if (isMaxSkillLevel && isMaxWeaponLevel)
				m_heroDataView.SetDisableButtonImageWithDoneUpgrade();
		}
		//10레벨업 50레벨업 버튼
		if (!isMaxWeaponLevel)
		{
			//잠금된 상태에서 10레벨업 버튼 활성화 되는 것 방지
			if (upgradeType == UpgradeState.Unlock)
			{
				// A hero in the Unlock state gets no bulk level-up buttons, whatever its enzyme.
				m_heroDataView.SetDisable10UpgradeButtonImage();
				m_heroDataView.SetDisable50UpgradeButtonImage();
			}
			else
			{
				// Each sum is checked on its own. With 12,000 enzyme, a 10-level price of 8,000
				// and a 50-level price of 60,000, only the 10 button lights.
				if (CheckRequireCurrency(BlSingleton<GNBDataManager>.Instance.heroDataWeapon [heroType].total10LevelUpRequiredCurrency))
					m_heroDataView.Set10UpgradeButtonImage();
				else
					m_heroDataView.SetDisable10UpgradeButtonImage();

				if (CheckRequireCurrency(BlSingleton<GNBDataManager>.Instance.heroDataWeapon [heroType].total50LevelUpRequiredCurrency))
					m_heroDataView.Set50UpgradeButtonImage();
				else
					m_heroDataView.SetDisable50UpgradeButtonImage();
			}
		}
		else if (isMaxWeaponLevel)
		{
			m_heroDataView.SetDisable10UpgradeButtonImage();
			m_heroDataView.SetDisable50UpgradeButtonImage();
		}
	}

	private bool CheckRequireCurrency(double totalEnzyme)
	{
		bool bCheck = true;
		// Equal amounts count as affordable: 500 enzyme against a price of 500 passes.
		if (BlSingleton<GameSaveDataManager>.Instance.resource.enzyme < totalEnzyme)
		{
			bCheck = false;
		}
		
		return bCheck;
	}

	private bool CheckUnlockCondition()
	{
		bool bCheck = true;
		// Checks the opened flag one index below the selected hero's id, so heroes unlock in
		// identifier order.
		if (!BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[((int)m_selectHero) - 1])
		{
			bCheck = false;
		}

		return bCheck;
	}

	private void UpdateHeroNotiTag()
	{
		// Runs from Jason up to, but not including, Max. The tab's attach and detach do nothing
		// when the tag is already in that state, so this per-second call never stacks tags.
		for (int i = (int)HeroScriptData.Identifier.Jason; i < (int)HeroScriptData.Identifier.Max; ++i)
		{
			if (BlSingleton<GNBDataManager>.Instance.enableUpgradeHero[i])
			{
				m_heroSelectController.AttachNotificationTag((HeroScriptData.Identifier)i);
			}
			else
			{
				m_heroSelectController.DetachNotificationTag((HeroScriptData.Identifier)i);
			}
		}
	}
}
