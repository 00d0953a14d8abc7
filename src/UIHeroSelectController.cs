/*
 * Manages the row of hero tabs, where hero id N maps to tab N-1. A shared selection frame is moved
 * onto the chosen tab, and a shared glow marks the next hero that can be unlocked.
 * CheckUnlockableHeroes finds that hero and SetLockImage places the glow on it, while
 * SetSelectImage hides the glow when the selected hero is that same one. Levels and opened flags
 * come from GameSaveDataManager save data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroSelectController : MonoBehaviour
{
	public Image selectImage;
	public Image unlockGlowImage;

	[SerializeField]
	private UIHeroSelectTap[] m_heroSelectTaps;

	private HeroScriptData.Identifier m_selectHero;
	private HeroScriptData.Identifier m_unlockableHero;

	/// <summary>
	/// Offset for the selection frame on its tab; the unlock glow is placed at the tab's origin
	/// instead.
	/// </summary>
	private Vector3 glowEffectPosition = new Vector3(0, 7.0f, 0);

	public UIHeroSelectTap[] heroSelectTaps { get { return m_heroSelectTaps; } }

	public void Initialize()
	{
		// Tab i shows the save entry i+1, which is the inverse of the id-minus-one mapping in the
		// other methods.
		for (int i = 0; i < m_heroSelectTaps.Length; ++i)
		{
			//초기 영웅 정보 세팅
			m_heroSelectTaps[i].SetLevelText((int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[i + 1]);		
			m_heroSelectTaps[i].SetHeroTapButtonState(BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[i + 1]);
		}
	}

	public void UpdateLevelText(HeroScriptData.Identifier heroType)
	{
		m_heroSelectTaps[(int)heroType - 1].SetLevelText((int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[(int)heroType]);
	}

	public void UpdateHeroTapButtonState(HeroScriptData.Identifier heroType)
	{
		m_heroSelectTaps[(int)heroType - 1].SetHeroTapButtonState(BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[(int)heroType]);
	}

	public void SetSelectImage(HeroScriptData.Identifier selectHero)
	{
		m_selectHero = selectHero;
		m_heroSelectTaps[(int)selectHero - 1].SetSelectImage(selectImage, glowEffectPosition);

		// Selecting the hero that carries the unlock glow hides the glow, so the two images never
		// share a tab.
		if (m_selectHero == m_unlockableHero)
			unlockGlowImage.gameObject.SetActive(false);
	}

	public void SetLockImage(HeroScriptData.Identifier heroType, bool isUnlock)
	{
		m_unlockableHero = heroType;

		m_heroSelectTaps[(int)heroType - 1].SetLockImage(isUnlock);

		// The glow moves only when another hero is selected; otherwise SetSelectImage has already
		// hidden it.
		if (m_selectHero != m_unlockableHero)
		{
			unlockGlowImage.gameObject.SetActive(isUnlock);
			m_heroSelectTaps[(int)heroType - 1].SetSelectImage(unlockGlowImage, Vector3.zero);
		}
	}

	public void AttachNotificationTag(HeroScriptData.Identifier heroType)
	{
		m_heroSelectTaps[(int)heroType - 1].AttachNotificationTag();
	}

	public void DetachNotificationTag(HeroScriptData.Identifier heroType)
	{
		m_heroSelectTaps[(int)heroType - 1].DetachNotificationTag();
	}

	public void CheckUnlockableHeroes()
	{
		bool unlockState = true;

		// Scans Amy through Kurt in order and stops at the first hero whose predecessor is opened
		// but who is still locked, so only one hero gets the hint.
		for (int i = (int)HeroScriptData.Identifier.Amy; i <= (int)HeroScriptData.Identifier.Kurt; ++i)
		{
			if (BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[i - 1] &&
			    !BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[i])
			{
				// Strictly greater here, while the layer's own check accepts equality, so with
				// exactly the price in enzyme the button is active but the tab shows no glow.
				if (BlSingleton<GameSaveDataManager>.Instance.resource.enzyme > BlSingleton<GNBDataManager>.Instance.currentHeroRequireCurrency[i] &&
				    GNBDataManager.CheckRequireJasonLevel(i))
					SetLockImage((HeroScriptData.Identifier)i, true);
				else
					SetLockImage((HeroScriptData.Identifier)i, false);

				unlockState = false;
				break;
			}
		}

		// If no hero was found waiting to be unlocked, the glow is hidden.
		if(unlockState)
			unlockGlowImage.gameObject.SetActive(false);
	}
}
