/*
 * Spawns a burst of pooled currency sprites that fly from a start point toward m_targetTM,
 * applying the inspector's rotation and scale options to each one.
 */
using UnityEngine;

//캐쉬, 크리스탈 등 화폐가 날아가는 연출을 관리하는 클래스
public class UIDynamicCurrencyController : MonoBehaviour
{
	public UIDynamicCurrencyPoolManager m_crystalPoolManager;
	public RectTransform m_targetTM;

	public bool IsRotate;
	public bool IsScaleAnimation;

	public Vector3 StartScale;
	public Vector3 EndScale;

	public void SpawnDynamicCurrency( double amount, int currencyImageCount, Vector3 startPosition, Vector2 firstRange, Vector2 secondRange )
	{
		for( int i = 0; i < currencyImageCount; i++ )
		{
			UIDynamicCurrency currency = m_crystalPoolManager.GetObject();
			currency.gameObject.SetActive( true );
			// The target position is read when each sprite is spawned, so later moves of
			// m_targetTM do not redirect sprites already in flight.
			currency.SetDynamicCurrency( 0, m_targetTM.position, startPosition, firstRange, secondRange );

			if( IsRotate == true )
				currency.RandomRotate();

			// While the scale animation runs, it overwrites localRotation every frame, so the
			// random start angle from RandomRotate does not persist.
			if( IsScaleAnimation == true )
				currency.SetScaleAnimation( StartScale, EndScale );
		}
	}

	public void DisableAll()
	{
		m_crystalPoolManager.DisableAll();
	}
}
