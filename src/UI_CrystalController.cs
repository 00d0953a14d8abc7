/*
 * Shows the crystal count from GameSaveDataManager and fades the whole display in and out. Add
 * records crystals and repaints. OnUpdate polls the count each frame, runs the same Done-triggered
 * glow as the coin display, then advances the opacity cycle. Calling FadeIn moves from Hide to a 1
 * s fade-in, then Show, then a 1 s fade-out and back to Hide, and that final Hide saves the game
 * and statistics files. Each opacity state change is passed to changeStateCallback when one is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_CrystalController : BlMonoBehaviourObject
{
    /// <summary>
    /// クリスタルの表示ラベル.
    /// </summary>
    public Text textAmount;

    /// <summary>
    /// 状態.
    /// </summary>
    _State state;

    /// <summary>
    /// 経過時間.
    /// </summary>
    float runningTime;

    /// <summary>
    /// 発光エフェクトのオブジェクト.
    /// </summary>
    GameObject glowEffectObject;

    /// <summary>
    /// 発光エフェクトのイメージ.
    /// </summary>
    Image glowEffectImage;

    /// <summary>
    /// 本体のイメージ.
    /// </summary>
    Image bodyImage;

    /// <summary>
    /// 数値表示パネル.
    /// </summary>
    BlUISpriteStringPanel stringPanel;

    /// <summary>
    /// 現在のtextAmount表示値.
    /// -1でfirstを表す.
    /// </summary>
    double currentTextValue = -1;

    /// <summary>
    /// 獲得演出待ち時間.
    /// </summary>
    float getCoinAnimationTime = 0.5f;

    /// <summary>
    /// 非透明度に関する状態.
    /// </summary>
    public enum OpacityState {
        Hide,
        FadeIn,
        Show,
        FadeOut,
    }
    public delegate void OnChangeStateCallback(OpacityState state);

    private OnChangeStateCallback m_changeStateCallback = null;
    public OnChangeStateCallback changeStateCallback {
        set{
            m_changeStateCallback = value;
        }
        get{return m_changeStateCallback;}
    }

    /// <summary>
    /// Starts at Hide, the enum's first value, and OnStart also calls Hide.
    /// </summary>
    OpacityState opacityState;

    /// <summary>
    /// 非透明度のアニメーションにかかる時間.
    /// </summary>
    float opacityAnimationPlayTime;

    ////////////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// イベント.
    /// </summary>
    public enum Event
    {
        /// <summary>
        /// 状態変更.
        /// </summary>
        Standby,
    }

    public delegate void EventHandler(UI_CrystalController sender, Event uiCoinControllerEvent);

    /// <summary>
    /// イベント.
    /// </summary>
    public event EventHandler Delegator = null;

    /// <summary>
    /// 状態.
    /// </summary>
    enum _State
    {
        Standby,
        GetCoin,
    }

    ////////////////////////////////////////////////////////////////////////////////

    // 初期化.
    protected override void OnStart()
    {


        bodyImage = GetComponent<Image>();

        glowEffectObject = transform.Find("GlowEffect").gameObject;
        glowEffectImage = glowEffectObject.GetComponent<Image>();
        glowEffectObject.SetActive(false);

        stringPanel = GetComponentInChildren<BlUISpriteStringPanel>();

        // The panel, body and glow references must be set before this point, because Hide calls
        // SetOpacity, which colors all three and repaints.
        TextAmount_Update(true);
        Hide();
    }

    // メインループ.
    protected override void OnUpdate()
    {
        // Polled every frame, but the panel is repainted only when the saved count changes.
        TextAmount_Update(false);



        switch (state) {

        case _State.Standby:
            break;

        case _State.GetCoin:
            runningTime += BlMonoBehaviourObjectManager.deltaTime;
            if (runningTime >= getCoinAnimationTime) {
                glowEffectObject.SetActive(false);
                State(_State.Standby);
            } else {
                float opacityByAnimationTime = 1.0f - runningTime / getCoinAnimationTime;
                glowEffectImage.color = BlColorHelper.Create(1f, 1f, 1f, opacityByAnimationTime);
            }
            break;
        }
        // This runs after the glow step. During FadeIn or FadeOut, the color SetOpacity gives
        // glowEffectImage replaces the glow alpha set above in the same frame.
        OpacityState_Update();
    }

    /// <summary>
    /// クリスタル獲得.
    /// </summary>
    /// <param name="amount">クリスタル獲得量.</param>
    public void Add(double amount)
    {
        // Amounts below 1 are neither recorded nor added. The int cast truncates, so 2.7 adds 2
        // crystals while statistics receive the full 2.7.
        if (amount >= 1)
        {
            //ステータス
			BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetAcquiredCrystal(amount);
			
            BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, (int)amount);
        }

        // Forced, so the panel repaints even when nothing was added.
        TextAmount_Update(true);
    }

    /// <summary>
    /// textAmountの更新.
    /// </summary>
    public void TextAmount_Update(bool forceUpdateWhenDataIsNotChanged)
    {
        if (forceUpdateWhenDataIsNotChanged
            || currentTextValue != BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get())
        {
            currentTextValue = BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get();
            stringPanel.data = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get());
        }
    }

    private void TextAmount_SetOpacity(float opacity)
    {
        stringPanel.color = BlColorHelper.Create(1f, 1f, 1f, opacity);
    }

    public void DynamicCoinControllerEventHandler(DynamicCoinController sender, DynamicCoinController.Event dynamicCoinControllerEvent)
    {
        switch (dynamicCoinControllerEvent) {

        case DynamicCoinController.Event.Done:
            // Same restart rule as the coin display: a running glow restarts only after at least
            // half of getCoinAnimationTime, 0.25 s, has passed.
            if (state != _State.GetCoin
                || runningTime >= getCoinAnimationTime / 2.0f)
            {
                State(_State.GetCoin);
            }
            break;
        }
    }
    /// <summary>
    /// 状態設定.
    /// </summary>
    /// <param name="newState">状態.</param>
    void State(_State newState)
	{
		switch (newState) {

		case _State.Standby:
			transform.localScale = BlVector3Helper.Create(0.5f, 0.5f, 1.0f);
			// Entering Standby resets the scale to half on x and y and raises Delegator.
			Delegator(this, Event.Standby);
			break;

		case _State.GetCoin:
			runningTime = 0.0f;
			glowEffectObject.SetActive(true);
			glowEffectImage.color = BlColorHelper.Create(1f, 1f, 1f, 0f);
			break;
		}

		state = newState;
	}

	////////////////////////////////////////////////////////////////////////////////
    private void OpacityState_Update()
    {
        switch (opacityState) {
            case OpacityState.FadeIn:
                opacityAnimationPlayTime += BlMonoBehaviourObjectManager.deltaTime;
                // Opacity equals elapsed seconds over a 1 s fade, so 0.4 s gives 0.4.
                if (opacityAnimationPlayTime >= 1.0f) {
                    Show();
                } else {
                    SetOpacity(opacityAnimationPlayTime / 1.0f);
                }
                break;
            case OpacityState.Show:
                opacityAnimationPlayTime += BlMonoBehaviourObjectManager.deltaTime;
                // Show does not reset the timer, so after a fade-in the 5 s limit counts from the
                // fade-in start and full opacity lasts about 4 s.
                if (opacityAnimationPlayTime >= 5.0f) {
                    FadeOut();
                }
                break;
            case OpacityState.FadeOut:
                opacityAnimationPlayTime += BlMonoBehaviourObjectManager.deltaTime;
                if (opacityAnimationPlayTime >= 1.0f) {
                    // Files are written only when a fade-out completes, not when Hide runs from
                    // OnStart.
                    Hide();
                    BlSingleton<GameSaveDataManager>.Instance.FileSave();
                    BlSingleton<StatisticsDataManager>.Instance.FileSave();
                } else {
                    SetOpacity(1f - opacityAnimationPlayTime / 1.0f);
                }
                break;
            case OpacityState.Hide:
                break;
        }
    }

    public void FadeIn()
    {
        switch (opacityState) {
            case OpacityState.FadeIn:
                break;
            case OpacityState.Show:
                // In Show the timer is reset to 0, so full visibility lasts another 5 s from now;
                // the fade-in is not replayed.
                opacityAnimationPlayTime = 0f;
                break;
            case OpacityState.Hide:
            // From FadeOut the fade restarts at 0, so a display at 0.7 opacity drops to near 0 on
            // the next frame and fades in again.
            case OpacityState.FadeOut:
                opacityAnimationPlayTime = 0.0f;
                SetState(OpacityState.FadeIn);
                break;
        }
    }

    private void FadeOut()
    {
        opacityAnimationPlayTime = 0.0f;
        SetState(OpacityState.FadeOut);
    }

    private void Hide()
    {
        SetOpacity(0f);
        SetState(OpacityState.Hide);
    }

    private void Show()
    {
        SetOpacity(1f);
        SetState(OpacityState.Show);
    }

    private void SetOpacity(float opacity)
    {
        // Body, glow and digits share one white color with this alpha, and the forced repaint
        // keeps the digits current while fading.
        var color = BlColorHelper.Create(1f, 1f, 1f, opacity);
        bodyImage.color = color;
        glowEffectImage.color = color;
        TextAmount_SetOpacity(opacity);
        TextAmount_Update(true);
    }

    private void SetState(OpacityState state)
    {
        opacityState = state;
        // The callback is optional; it receives the new state because opacityState is assigned
        // first.
        if (m_changeStateCallback != null)
        {
            m_changeStateCallback(opacityState);
        }
    }
}
