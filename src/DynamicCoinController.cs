/*
 * Animates one dropped coin through three timed stages: a ballistic pop, a short pause, then an
 * accelerating flight to a per-type target that its manager supplies. The coin hands itself back
 * to that manager once at the end. Initialize must run before Update does anything, because the
 * manager field is the gate. Clearing that field before CoinArrived keeps the arrival from being
 * reported twice.
 */
using UnityEngine;

/// <summary>
/// 전투 화면에 떨어진 재화 하나 (효소, 골드, 크리스탈). 튀어 올랐다가 (Pop) 잠시 머문 뒤 (Stay)
/// 화면 위의 재화 표시 쪽으로 날아가고 (MoveToUI), 닿으면 DynamicCoinManager 가 저장 데이터에 더하고 풀로 돌려놓는다.
/// 동전 오브젝트는 DynamicCoinMemoryPoolManager 의 풀에서 온다.
/// </summary>
public class DynamicCoinController : MonoBehaviour
{
	/// <summary>
	/// The numeric value indexes the pool manager's sprite array, so this order must match that
	/// array.
	/// </summary>
	public enum CoinType
	{
		Enzyme = 0,
		Gold,
		Crystal,
	}

	public enum Event
	{
		Done,
	}

	private enum State
	{
		Pop,
		Stay,
		MoveToUI,
	}

	#region Members
	/// <summary>
	/// Upward speed 3 and gravity 10 over 0.6 s give height 3·0.6 − 5·0.36 = 0, so the pop ends
	/// level with where it began, drifting sideways at most 1.2·0.6 = 0.72.
	/// </summary>
	private const float popPlayTime = 0.6f;
	private const float popSpeed = 3f;
	private const float popSpreadSpeed = 1.2f;
	private const float gravity = 10f;
	private const float stayPlayTime = 0.5f;
	private const float moveToUIPlayTime = 0.5f;

	private DynamicCoinManager m_manager;
	private State m_state;
	/// <summary>
	/// Seconds spent in the current state; State_Set resets it.
	/// </summary>
	private float m_runningTime;
	/// <summary>
	/// Position captured when the state began; Pop and MoveToUI both measure from it.
	/// </summary>
	private Vector3 m_startPosition;
	private Vector2 m_popVelocity;
	#endregion

	#region Properties
	public CoinType coinType { get; private set; }
	public double value { get; private set; }
	public int exponent { get; private set; }
	#endregion

	#region Functions
	/// <summary>
	/// popping false skips the arc and starts in Stay; randomDirection false makes the pop go
	/// straight up.
	/// </summary>
	public void Initialize(DynamicCoinManager manager, CoinType coinType, Vector3 position, double value, int exponent, bool popping, bool randomDirection)
	{
		m_manager = manager;
		this.coinType = coinType;
		this.value = value;
		this.exponent = exponent;

		DynamicCoinMemoryPoolManager memoryPoolManager = BlSingleton<DynamicCoinMemoryPoolManager>.Instance;
		transform.position = position;
		transform.localScale = memoryPoolManager.coinOriginalScale;
		SpriteRenderer spriteRenderer = GetComponentInChildren<SpriteRenderer>();
		spriteRenderer.sortingLayerName = memoryPoolManager.originalLayerName;
		// The sprite is left unchanged when the array is missing or has no entry for this type.
		if (memoryPoolManager.spriteArray != null && (int)coinType < memoryPoolManager.spriteArray.Length)
		{
			spriteRenderer.sprite = memoryPoolManager.spriteArray[(int)coinType];
		}

		m_popVelocity = BlVector2Helper.Create(randomDirection ? Random.Range(-popSpreadSpeed, popSpreadSpeed) : 0f, popSpeed);
		State_Set(popping ? State.Pop : State.Stay);
	}

	/// <summary>
	/// Skips any remaining pop or pause; the flight starts from wherever the coin is now.
	/// </summary>
	public void MoveToUIImmediately()
	{
		State_Set(State.MoveToUI);
	}

	private void State_Set(State newState)
	{
		m_state = newState;
		m_runningTime = 0f;
		// Capturing the position here lets each stage continue from where the previous one left
		// the coin.
		m_startPosition = transform.position;
	}
	#endregion

	#region Unity Messages
	private void Update()
	{
		// A coin not yet initialized, or one already handed back, does nothing.
		if (m_manager == null) return;

		// 팝업이 열려 있는 동안은 멈춘다.
		m_runningTime += BlMonoBehaviourObjectManager.deltaTime;

		switch (m_state)
		{
		case State.Pop:
			{
				// Clamped so the final frame lands exactly at the arc's end instead of falling
				// past it.
				float time = System.Math.Min(m_runningTime, popPlayTime);
				transform.position = m_startPosition + BlVector3Helper.Create(m_popVelocity.x * time, m_popVelocity.y * time - 0.5f * gravity * time * time, 0f);
				if (m_runningTime >= popPlayTime) { State_Set(State.Stay); }
			}
			break;
		case State.Stay:
			if (m_runningTime >= stayPlayTime) { State_Set(State.MoveToUI); }
			break;
		case State.MoveToUI:
			{
				// 점점 빨라지며 표시 쪽으로 간다.
				float progress = Mathf.Clamp01(m_runningTime / moveToUIPlayTime);
				// Squaring gives ease-in: at half the time the coin has covered a quarter of the
				// distance.
				progress *= progress;
				// The target is read every frame, so the coin follows it if it moves.
				Vector3 targetPosition = m_manager.TargetPosition(coinType);
				transform.position = m_startPosition + (targetPosition - m_startPosition) * progress;
				if (m_runningTime >= moveToUIPlayTime)
				{
					// The manager is cleared before the callback, so later Update calls exit early
					// and the arrival is reported only once.
					DynamicCoinManager manager = m_manager;
					m_manager = null;
					manager.CoinArrived(this);
				}
			}
			break;
		}
	}
	#endregion
}
