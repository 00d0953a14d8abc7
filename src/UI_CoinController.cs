/*
 * Shows the resource.enzyme total from GameSaveDataManager on a BlUISpriteStringPanel and plays a
 * glow fade when a DynamicCoinController reports Done. The panel is refreshed at start, after Add,
 * and once per accumulated second in OnUpdate, and it repaints only when the total changed. A Done
 * event switches to GetCoin, where the glow fades over getCoinAnimationTime. Returning to Standby
 * resets the scale and raises Delegator.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_CoinController : BlMonoBehaviourObject
{
	/// <summary>
	/// 酵素の表示ラベル.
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
	/// 自動更新までの残り.
	/// </summary>
	float autoUpdateRemainingTime;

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

	public delegate void EventHandler(UI_CoinController sender, Event uiCoinControllerEvent);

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

		// A child named "GlowEffect" with an Image is required; both OnUpdate and State use these
		// references.
		glowEffectObject = transform.Find("GlowEffect").gameObject;
		glowEffectImage = glowEffectObject.GetComponent<Image>();
		glowEffectObject.SetActive(false);

		stringPanel = GetComponentInChildren<BlUISpriteStringPanel>();

		TextAmount_Update();
	}

	// メインループ.
	protected override void OnUpdate()
	{

		// 自動更新.
		autoUpdateRemainingTime += BlMonoBehaviourObjectManager.deltaTime;
		// The loop drains whole seconds, so a 2.5 s frame runs two refreshes and carries 0.5 s
		// into the next frame.
		while (autoUpdateRemainingTime >= 1.0f) {
			TextAmount_Update();
			autoUpdateRemainingTime -= 1.0f;
		}

		switch (state) {

		case _State.Standby:
			break;

		case _State.GetCoin:
			runningTime += BlMonoBehaviourObjectManager.deltaTime;
			if (runningTime >= getCoinAnimationTime) {
				glowEffectObject.SetActive(false);
				State(_State.Standby);
			} else {
				// Alpha falls linearly from 1 to 0; at 0.25 s of 0.5 s it is 0.5.
				float opacityByAnimationTime = 1.0f - runningTime / getCoinAnimationTime;
				glowEffectImage.color = BlColorHelper.Create(1f, 1f, 1f, opacityByAnimationTime);
			}
			break;
		}
	}

	/// <summary>
	/// 合計酵素量を返す.
	/// </summary>
	/// <returns>合計酵素量.</returns>
	public double Coin()
	{
		return (double)BlSingleton<GameSaveDataManager>.Instance.resource.enzyme;
	}

	/// <summary>
	/// 酵素獲得.
	/// </summary>
	/// <param name="amount">酵素獲得量.</param>
	public void Add(double amount)
	{

		// The saved total and the battle statistics both receive the amount before the repaint.
		BlSingleton<GameSaveDataManager>.Instance.resource.enzyme += amount;
		BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetAcquiredEnzyme(amount);

		TextAmount_Update();
	}

	/// <summary>
	/// textAmountの更新.
	/// </summary>
	public void TextAmount_Update()
	{
		// currentTextValue starts at -1, so the first call repaints. Later calls repaint only when
		// the saved total differs from the last value shown.
		if (currentTextValue != (double)BlSingleton<GameSaveDataManager>.Instance.resource.enzyme) {
			currentTextValue = (double)BlSingleton<GameSaveDataManager>.Instance.resource.enzyme;
			stringPanel.data = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)BlSingleton<GameSaveDataManager>.Instance.resource.enzyme);
		}
	}
    public void DynamicCoinControllerEventHandler(DynamicCoinController sender, DynamicCoinController.Event dynamicCoinControllerEvent)
    {
        switch (dynamicCoinControllerEvent) {

        case DynamicCoinController.Event.Done:
            // A new Done restarts the glow only if none is running or at least half of it (0.25 s)
            // has passed. This keeps closely spaced Done events from restarting it every frame.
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
			Delegator(this, Event.Standby);
			break;

		case _State.GetCoin:
			runningTime = 0.0f;
			glowEffectObject.SetActive(true);
			// The alpha set here is replaced on the next OnUpdate by the fade value, which starts
			// near 1.
			glowEffectImage.color = BlColorHelper.Create(1f, 1f, 1f, 0f);
			break;
		}

		state = newState;
	}

	////////////////////////////////////////////////////////////////////////////////
}
