/*
 * Creates pooled enzyme, gold and crystal coins and keeps a list of the ones in flight. When a
 * coin lands, it adds the coin's amount to the counter of the matching type. Every public generate
 * method calls the private Generate with its popping flags. CoinArrived takes the coin off the
 * list before handing the object back. ReturnMemory empties the list of coins that never arrived.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 전투 화면의 재화 (효소, 골드, 크리스탈) 를 만들고, 재화 표시 (UI_Coin, UI_Gold, UI_Crystal) 에 닿으면
/// 저장 데이터에 더한다. ScenePlayManager 의 자식 오브젝트에 붙는다.
/// 값은 값 + 지수 (CurrencyHelper) 로 받는다.
/// </summary>
public class DynamicCoinManager : MonoBehaviour
{
	#region Members
	public UI_CoinController uiCoinController;
	public UI_GoldController uiGoldController;
	public UI_CrystalController uiCrystalController;

	private List<DynamicCoinController> m_coinList = new List<DynamicCoinController>();
	#endregion

	#region Unity Messages
	private void Awake()
	{
		// 재화 표시는 반짝임이 끝날 때 받는 쪽 확인 없이 Standby 를 알린다. 여기서 더 할 일은 없다.
		uiCoinController.Delegator += delegate { };
		uiGoldController.Delegator += delegate { };
		uiCrystalController.Delegator += delegate { };
	}
	#endregion

	#region Generate
	/// <summary>
	/// Neither pops nor scatters; the Vector2 position widens to a Vector3 with z 0.
	/// </summary>
	public DynamicCoinController Coin_Generate(DynamicCoinController.CoinType coinType, Vector2 position, float value, int exponent)
	{
		return Generate(coinType, position, value, exponent, false, false);
	}

	public DynamicCoinController Enzyme_Generate(Vector2 position, float value, int exponent)
	{
		return Generate(DynamicCoinController.CoinType.Enzyme, position, value, exponent, false, false);
	}

	// randomDirection 이 false 면 옆으로 퍼지지 않고 곧게 튀어 오른다.
	public DynamicCoinController Enzyme_GenerateWithPopping(Vector3 position, double value, int exponent, bool randomDirection)
	{
		return Generate(DynamicCoinController.CoinType.Enzyme, position, value, exponent, true, randomDirection);
	}

	public DynamicCoinController Gold_GenerateWithPopping(Vector3 position, double value, int exponent, bool randomDirection)
	{
		return Generate(DynamicCoinController.CoinType.Gold, position, value, exponent, true, randomDirection);
	}

	/// <summary>
	/// The int value widens to double; with the default exponent 0 it is taken as the plain amount.
	/// </summary>
	public DynamicCoinController Crystal_GenerateWithPopping(Vector3 position, int value, int exponent = 0, bool randomDirection = true)
	{
		return Generate(DynamicCoinController.CoinType.Crystal, position, value, exponent, true, randomDirection);
	}

	private DynamicCoinController Generate(DynamicCoinController.CoinType coinType, Vector3 position, double value, int exponent, bool popping, bool randomDirection)
	{
		GameObject coinObject = BlSingleton<DynamicCoinMemoryPoolManager>.Instance.Request();
		DynamicCoinController coin = coinObject.GetComponent<DynamicCoinController>();
		// Adds the component when the pooled object lacks one, so Initialize always has a
		// controller.
		if (coin == null) { coin = coinObject.AddComponent<DynamicCoinController>(); }

		coin.Initialize(this, coinType, position, value, exponent, popping, randomDirection);
		// Listed so that ReturnMemory can take back coins that are still flying when the scene
		// ends.
		m_coinList.Add(coin);
		return coin;
	}
	#endregion

	#region Functions
	// 재화 표시의 위치 (화면 좌표) 를 월드 좌표로
	public Vector3 TargetPosition(DynamicCoinController.CoinType coinType)
	{
		// Enzyme and any unlisted type fall back to the enzyme counter, as Counter's default
		// shows.
		Vector2 screenPosition = Counter(coinType).transform.position;
		return screenPosition.ToWorldCoordinatePosition();
	}

	public void CoinArrived(DynamicCoinController coin)
	{
		// Removed first so that a later ReturnMemory cannot hand the same object back to the pool
		// twice.
		m_coinList.Remove(coin);

		double amount = CurrencyHelper.GetExponentialCurrencyToTotal(coin.value, coin.exponent);
		switch (coin.coinType)
		{
		case DynamicCoinController.CoinType.Enzyme:
			uiCoinController.Add(amount);
			uiCoinController.DynamicCoinControllerEventHandler(coin, DynamicCoinController.Event.Done);
			break;
		case DynamicCoinController.CoinType.Gold:
			uiGoldController.Add(amount);
			uiGoldController.DynamicCoinControllerEventHandler(coin, DynamicCoinController.Event.Done);
			break;
		case DynamicCoinController.CoinType.Crystal:
			uiCrystalController.Add(amount);
			uiCrystalController.DynamicCoinControllerEventHandler(coin, DynamicCoinController.Event.Done);
			break;
		}

		// The object goes back to the pool only after the counter has handled the Done event for
		// it.
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(coin.gameObject);
	}

	// 씬을 떠나기 전에 날고 있는 재화를 모두 풀로 돌려놓는다.
	public void ReturnMemory()
	{
		for (int i = 0; i < m_coinList.Count; ++i)
		{
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(m_coinList[i].gameObject);
		}
		// Clearing after the loop, not inside it, keeps the indexes valid while the list is
		// walked.
		m_coinList.Clear();
	}

	private MonoBehaviour Counter(DynamicCoinController.CoinType coinType)
	{
		switch (coinType)
		{
		case DynamicCoinController.CoinType.Gold: return uiGoldController;
		case DynamicCoinController.CoinType.Crystal: return uiCrystalController;
		default: return uiCoinController;
		}
	}
	#endregion
}
