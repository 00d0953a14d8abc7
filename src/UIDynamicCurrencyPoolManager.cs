/*
 * Pools flying currency objects as children of this RectTransform and treats any inactive object
 * as free. Awake fills the pool with m_startCount inactive instances. GetObject returns the first
 * inactive object, or instantiates a new one when none is free, and DisableAll stops every object
 * in flight.
 */
using System.Collections.Generic;
using UnityEngine;

//오브젝트가 날라가는 객체들을 관리하기위해 오브젝트풀패턴을 사용
public class UIDynamicCurrencyPoolManager : MonoBehaviour
{
	List<UIDynamicCurrency> m_crystalPool = new List<UIDynamicCurrency>();
	private RectTransform m_rectTransform;
	public GameObject m_crystalPrefab;
	public int m_startCount = 10;
	/// <summary>
	/// Consulted only by AddDynamicCurrency; GetObject creates instances without checking it.
	/// </summary>
	public int MaxCount = 30;

	private void Awake()
	{
		m_rectTransform = GetComponent<RectTransform>();
		AddDynamicCurrency( m_startCount );
	}

	public UIDynamicCurrency GetObject()
	{
		UIDynamicCurrency dynamicCash = null;

		for( int i = 0, count = m_crystalPool.Count; i < count; ++i )
		{
			// Uses activeSelf, so an object is free whenever its own flag is off, whatever its
			// parents' state.
			if( false == m_crystalPool[i].gameObject.activeSelf )
			{
				dynamicCash = m_crystalPool[i];
				break;
			}
		}

		if( dynamicCash == null )
			dynamicCash = CreateDynamicCurrency();

		return dynamicCash;
	}

	private void AddDynamicCurrency( int count )
	{
		if( m_crystalPool.Count >= MaxCount )
			return;

		for( int i = 0; i < count; i++ )
		{
			CreateDynamicCurrency();
		}
	}

	private UIDynamicCurrency CreateDynamicCurrency()
	{
		UIDynamicCurrency dynamicCrystal = GameObject.Instantiate( m_crystalPrefab ).GetComponent<UIDynamicCurrency>();
		// Passing false keeps the prefab's local position, rotation and scale under the new
		// parent.
		dynamicCrystal.transform.SetParent( m_rectTransform, false );
		// New instances start inactive, so GetObject sees them as free.
		dynamicCrystal.gameObject.SetActive( false );
		m_crystalPool.Add( dynamicCrystal );

		return dynamicCrystal;
	}

	public void DisableAll()
	{
		for( int i = 0, count = m_crystalPool.Count; i < count; ++i )
		{
			if( m_crystalPool[i].gameObject.activeSelf )
			{
				// Objects stopped here never call AddCurrencyData, which runs only at the end of a
				// flight.
				m_crystalPool[i].gameObject.SetActive( false );
			}
		}
	}
}
