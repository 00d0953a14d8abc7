/*
 * Shows the resource.gold value from GameSaveDataManager, polled every frame and repainted only on
 * change. Add increases gold but caps it at UIMineManager's maxGoldNum. A DynamicCoinController
 * Done event shows a "GlowEffect" child image that fades out over 0.5 s. The display then returns
 * to Standby, resets its scale and raises Delegator if a handler is subscribed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GoldController : BlMonoBehaviourObject
{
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
	/// ゴールドの演出待ち時間.
	/// </summary>
	float getCoinAnimationTime = 0.5f;

	public enum Event
	{
		Standby,
	}

	public delegate void EventHandler(UI_GoldController sender, Event uiCoinControllerEvent);

	public event EventHandler Delegator = null;

	/// <summary>
	/// 状態.
	/// </summary>
	enum _State
	{
		Standby,
		GetCoin,
	}

	// 初期化.
	protected override void OnStart()
	{

		// A child named "GlowEffect" with an Image is required; it starts hidden and is shown only
		// in GetCoin.
		glowEffectObject = transform.Find("GlowEffect").gameObject;
		glowEffectImage = glowEffectObject.GetComponent<Image>();
		glowEffectObject.SetActive(false);

		stringPanel = GetComponentInChildren<BlUISpriteStringPanel>();

		TextAmount_Update();
	}

	// メインループ.
	protected override void OnUpdate()
	{


		TextAmount_Update();

		switch (state) {

		case _State.Standby:
			break;

		case _State.GetCoin:
			runningTime += BlMonoBehaviourObjectManager.deltaTime;
			if (runningTime >= getCoinAnimationTime) {
				glowEffectObject.SetActive(false);
				State(_State.Standby);
			} else {
				// Alpha drops linearly, so 0.1 s into the 0.5 s effect gives 0.8.
				float opacityByAnimationTime = 1.0f - runningTime / getCoinAnimationTime;
				glowEffectImage.color = BlColorHelper.Create(1f, 1f, 1f, opacityByAnimationTime);
			}
			break;
		}
	}

	/// <summary>
	/// ゴールド獲得.
	/// </summary>
	/// <param name="amount">獲得量.</param>
	public void Add(double amount)
	{
		BlSingleton<GameSaveDataManager>.Instance.resource.gold += amount;
		
        // The cap applies only upward: gold 950 plus 100 with a 1000 cap stores 1000, while a
        // negative amount is subtracted unchecked.
        if (BlSingleton<GameSaveDataManager>.Instance.resource.gold > VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.maxGoldNum) {
            BlSingleton<GameSaveDataManager>.Instance.resource.gold = VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.maxGoldNum;
        }

        // Repaints at once instead of waiting for the next OnUpdate poll.
        TextAmount_Update();
	}

	/// <summary>
	/// textAmountの更新.
	/// </summary>
	public void TextAmount_Update()
	{
		// The -1 start value makes the first call repaint unless gold is exactly -1; after that,
		// only changes repaint.
		if (currentTextValue != (double)BlSingleton<GameSaveDataManager>.Instance.resource.gold) {
			currentTextValue = (double)BlSingleton<GameSaveDataManager>.Instance.resource.gold;
			stringPanel.data = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent((double)BlSingleton<GameSaveDataManager>.Instance.resource.gold);
		}
	}

    public void DynamicCoinControllerEventHandler(DynamicCoinController sender, DynamicCoinController.Event dynamicCoinControllerEvent)
    {
        switch (dynamicCoinControllerEvent) {

        case DynamicCoinController.Event.Done:
            // Half the effect time, 0.25 s, must pass before another Done restarts a running glow;
            // earlier events are dropped.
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
			// The event is raised only when a handler is subscribed.
			if (Delegator != null) {
				Delegator(this, Event.Standby);
			}
			break;

		case _State.GetCoin:
			runningTime = 0.0f;
			// The glow is shown with alpha 0 here; OnUpdate sets it near 1 on the next frame and
			// fades it from there.
			glowEffectObject.SetActive(true);
			glowEffectImage.color = BlColorHelper.Create(1f, 1f, 1f, 0f);
			break;
		}

		state = newState;
	}
}
