/*
 * Shows the resource.data value from GameSaveDataManager on a BlUISpriteStringPanel, polling it
 * every frame and repainting only on change. Add increases the saved value, and init replaces it.
 * A DynamicCoinController Done event starts a 0.5 s GetCoin timer. glowEffectObject and
 * glowEffectImage are never set, so the glow steps are skipped and only the timer, the scale reset
 * and the Standby event take effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_DataController : BlMonoBehaviourObject {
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

    public enum Event {
        Standby,
    }

    public delegate void EventHandler(UI_DataController sender, Event uiCoinControllerEvent);

    public event EventHandler Delegator = null;

    /// <summary>
    /// 状態.
    /// </summary>
    enum _State {
        Standby,
        GetCoin,
    }

    // 初期化.
    protected override void OnStart() {
        stringPanel = GetComponentInChildren<BlUISpriteStringPanel>();

        TextAmount_Update();
    }

    // メインループ.
    protected override void OnUpdate() {

        // Cheap when nothing changed, since TextAmount_Update first compares against the last
        // value shown.
        TextAmount_Update();

        switch (state) {

            case _State.Standby:
                break;

            case _State.GetCoin:
                runningTime += BlMonoBehaviourObjectManager.deltaTime;
                if (runningTime >= getCoinAnimationTime) {
                    State(_State.Standby);
                } else {
                    // The glow image is never assigned here, so it is only updated when present.
                    float opacityByAnimationTime = 1.0f - runningTime / getCoinAnimationTime;
                    if (glowEffectImage != null) {
                        glowEffectImage.color = BlColorHelper.Create(1f, 1f, 1f, opacityByAnimationTime);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// データ獲得.
    /// </summary>
    /// <param name="amount">獲得量.</param>
    public void Add(double amount) {
        // Adds to the saved value, so 10 plus 2.5 gives 12.5, whereas init overwrites it outright.
        BlSingleton<GameSaveDataManager>.Instance.resource.data += amount;
        TextAmount_Update();
    }

    public void init(double amount)
    {
        // Replaces the saved value, so init(0) clears it; the panel repaints only if this differs
        // from what is shown.
        BlSingleton<GameSaveDataManager>.Instance.resource.data = amount;
        TextAmount_Update();
    }

    /// <summary>
    /// textAmountの更新.
    /// </summary>
    public void TextAmount_Update() {
        // currentTextValue starts at -1, so the first call repaints unless the saved value is
        // exactly -1.
        if (currentTextValue != (double)BlSingleton<GameSaveDataManager>.Instance.resource.data) {
            currentTextValue = (double)BlSingleton<GameSaveDataManager>.Instance.resource.data;
            // The cached value is updated even when no panel was found, so a panel would be
            // painted only on a later change.
            if (stringPanel != null)
            {
                stringPanel.data = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)BlSingleton<GameSaveDataManager>.Instance.resource.data);
            }
        }
    }
    public void DynamicCoinControllerEventHandler(DynamicCoinController sender, DynamicCoinController.Event dynamicCoinControllerEvent) {
        switch (dynamicCoinControllerEvent) {

        case DynamicCoinController.Event.Done:
            // A running timer restarts only after at least 0.25 s, half of getCoinAnimationTime,
            // so Done events closer together than that are ignored.
            if (state != _State.GetCoin
                || runningTime >= getCoinAnimationTime / 2.0f) {
                State(_State.GetCoin);
            }
            break;
        }
    }
    /// <summary>
    /// 状態設定.
    /// </summary>
    /// <param name="newState">状態.</param>
    void State(_State newState) {

        switch (newState) {

            case _State.Standby:
                // Standby resets the scale to half size on x and y before notifying listeners.
                transform.localScale = BlVector3Helper.Create(0.5f, 0.5f, 1.0f);
                // The event is raised only when a handler is subscribed.
                if (Delegator != null) {
                    Delegator(this, Event.Standby);
                }
                break;

            case _State.GetCoin:
                runningTime = 0.0f;
                if (glowEffectImage != null) {
                    glowEffectImage.color = BlColorHelper.Create(1f, 1f, 1f, 0f);
                }
                break;
        }

        state = newState;
    }
}
