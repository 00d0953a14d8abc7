/*
 * Runs the awaken screen. Every half second it recomputes the biochip reward for the current tier
 * and updates which buttons are enabled. On a click it grants biochips, resets game and statistics
 * data for awaken, saves, and starts the awaken scene. Both buttons funnel into Awaken, which
 * takes the multiplier; the super path first checks awakenability, the busy flag and the crystal
 * balance, and only then spends crystals. m_bAwakening blocks a second awaken while one is running
 * and also greys out both buttons in Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 각성 화면 (임플란트 화면 안의 하위 레이어). 각성하면 도달한 계층에 따른 바이오칩을 받고, 진행 정보를
/// GameSaveDataBlock.AwakenInitialize 대로 초기화한 뒤 SceneAwaken 을 거쳐 전투로 돌아간다.
/// 슈퍼 각성은 크리스탈을 내고 바이오칩을 SuperAwakenMultiplier 배로 받는다.
/// 각성 워프 아이템이 걸려 있으면 그 계층 수만큼 앞에서 다시 시작한다.
/// </summary>
public class UIAwakenLayer : UILayer
{
    #region Members
    public Text m_bioChipText;                  // 받을 바이오칩
    public UIDoubleTextButton m_awakenButton;
    public UIDoubleTextButton m_superAwakenButton;

    private bool m_bAwakening = false;
    /// <summary>
    /// Refresh runs each time m_updateTime reaches m_updateLatency, so the screen updates every 0.5
    /// seconds.
    /// </summary>
    private float m_updateLatency = 0.5f, m_updateTime = 0.5f;
    #endregion

    #region UILayer
    // 임플란트 화면의 일부라서 현재 레이어와 하단 바 버튼은 임플란트의 것을 쓴다.
    public override UILayerController.GNBLayer GNBType()
    { return UILayerController.GNBLayer.Implant; }

    protected override SceneAnimation OpenAnimation()
    { return SceneAnimation.ScaleUp; }

    protected override SceneAnimation CloseAnimation()
    { return SceneAnimation.ScaleDown; }

    // 부모 (임플란트 레이어) 가 이미 화면에 맞춰져 있다.
    protected override bool IsResizingLayer()
    { return false; }

    protected override void OnAwake()
    {
        m_callBack += AwakenCallBack;
    }

    protected override void OnUpdate()
    {
        m_updateTime += Time.deltaTime;
        if (m_updateTime >= m_updateLatency)
        {
            Refresh();
            // Subtracting rather than zeroing keeps the leftover time, so uneven frame timing does
            // not shift the cadence.
            m_updateTime -= m_updateLatency;
        }
    }

    /// <summary>
    /// Starting at the latency makes the first update after enabling refresh at once.
    /// </summary>
    protected override void Enable()
    { m_updateTime = m_updateLatency; }

    private void AwakenCallBack(UILayer layer, EventLayer eventLayer)
    {
        // Deactivates the object when the layer reports it has closed.
        if (eventLayer == EventLayer.Closed)
            gameObject.SetActive(false);
    }
    #endregion

    #region Button Handlers
    public void OnAwakenButtonClick()
    {
        Awaken(1);
    }

    public void OnSuperAwakenButtonClick()
    {
        int crystalCost = SuperAwakenCost();
        // All checks happen before Use, so a click that cannot awaken spends no crystals.
        if (!CheckAwakenable() || m_bAwakening || BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < crystalCost)
            return;

        BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(crystalCost);
        BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetUsedCrystal(crystalCost);
        // The table value is truncated to int. With a multiplier of 2, a 30-chip reward becomes
        // 60.
        Awaken((int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SuperAwakenMultiplier).value);
    }
    #endregion

    #region Functions
    private bool CheckAwakenable()
    {
        return BlSingleton<GameSaveDataManager>.Instance.stage.currentTier >= BlSingleton<GameSaveDataManager>.Instance.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen();
    }

    private int AwakenBioChip()
    {
        return BlSingleton<HeroDataTableImplantChip>.Instance.Get(BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);
    }

    private int SuperAwakenCost()
    {
        return (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SuperAwakenRequireCrystal).value;
    }

    private void Awaken(int bioChipMultiplier)
    {
        if (!CheckAwakenable() || m_bAwakening)
            return;
        m_bAwakening = true;

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav");

        // 데이터를 바꾸는 동안 하단 바와 전투를 멈춘다.
        GMBController gnbController = BlSingleton<UILayerController>.Instance.GNBController;
        gnbController.EnableGNBUpdate = false;
        gnbController.IsButtonInteract = false;
        TZSceneHelper.Scene().AwakenWillBeOccured();

        // 바이오칩과 각성 횟수는 각성 초기화에서 남는다.
        int bioChip = AwakenBioChip() * bioChipMultiplier;
        BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip += bioChip;
        BlSingleton<StatisticsDataManager>.Instance.implantStatistics.SetAcquiredBiochip(bioChip);
        BlSingleton<StatisticsDataManager>.Instance.implantStatistics.SetAwakenCount(1);

        BlSingleton<GameSaveDataManager>.Instance.AwakenFileInitialize();
        BlSingleton<StatisticsDataManager>.Instance.AwakenFileInitialize();

        // 각성 워프: 1 계층 대신 워프한 계층 수만큼 앞에서 시작한다.
        int warpTier = UIItemAwakenWarpData.getCurrentAwakenWarpValue();
        // Example: a warp value of 3 restarts at tier 4, while 0 or less leaves the tier the reset
        // chose.
        if (warpTier > 0)
            BlSingleton<GameSaveDataManager>.Instance.stage.currentTier = 1 + warpTier;

        // 씬이 바뀌어도 남는 매니저들은 초기화된 데이터로 다시 읽는다.
        BlSingleton<GNBDataManager>.Instance.ReLoadAllData();
        BlSingleton<UIMineFactoryManager>.Instance.Initialize();

        // Saving after the reloads writes the reset state and the new biochips before the awaken
        // scene plays.
        BlSingleton<GameSaveDataManager>.Instance.FileSave();
        BlSingleton<StatisticsDataManager>.Instance.FileSave();

        BlSingleton<UINotificationManager>.Instance.ResetAllObject();
        TZSceneHelper.Scene().PlayAwaken();
    }

    private void Refresh()
    {
        // Both buttons share this flag, and the super button also needs enough crystals, matching
        // the checks in the click handlers.
        bool bAwakenable = CheckAwakenable() && !m_bAwakening;
        int bioChip = AwakenBioChip();

        if (m_bioChipText != null)
            m_bioChipText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, bioChip.ToString());

        if (m_awakenButton != null)
        {
            m_awakenButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, bioChip.ToString());
            m_awakenButton.SetButtonInteractable(bAwakenable, true);
        }

        if (m_superAwakenButton != null)
        {
            int crystalCost = SuperAwakenCost();
            m_superAwakenButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, crystalCost.ToString());
            m_superAwakenButton.SetButtonInteractable(bAwakenable && BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() >= crystalCost, true);
        }
    }
    #endregion
}
