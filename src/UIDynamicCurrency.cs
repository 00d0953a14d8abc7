/*
 * Base class for one currency sprite that flies along a curve built from four points over one
 * second. It can scale and turn as it goes, then hands its value on through AddCurrencyData and
 * deactivates itself. SetDynamicCurrency must run before the next Update of an active object,
 * since Update reads the curve it builds; SetScaleAnimation switches on the scale and rotation
 * tween. Pooled objects are reused, and every call to SetDynamicCurrency resets the flight timer.
 */
using UnityEngine;

public abstract class UIDynamicCurrency : MonoBehaviour
{
	public RectTransform rectTransform
	{
		get
		{
			return m_rectTransform;
		}
	}

	/// <summary>
	/// Set for each flight and left for subclasses to use in AddCurrencyData.
	/// </summary>
	protected double m_amount;
	private RectTransform m_rectTransform;

	private float m_flyTime = 1f;
	private BlBezierCurve m_bezierCurve;
	private float m_flyTimer;

	private bool m_bScaleAnimation;
	private float m_randRotateValue;
	private Vector3 m_scaleAmount;
	private Vector3 m_startScale;
	private Vector3 m_endScale;

	protected abstract void AddCurrencyData();

	public bool IsScaleAnimation
	{
		set
		{
			m_bScaleAnimation = value;
		}
	}

	private void Awake()
	{
		m_rectTransform = GetComponent<RectTransform>();
	}

	private void Update()
	{
		m_flyTimer += BlMonoBehaviourObjectManager.deltaTime;

		if( m_flyTimer <= m_flyTime )
		{
			m_rectTransform.position = m_bezierCurve.Position( m_flyTime, m_flyTimer );
			ScaleAnimation();
		}
		else
		{
			if( m_bScaleAnimation )
			{
				m_bScaleAnimation = false;
				// Snaps to the final scale, since the last animated frame can stop short of rate
				// 1.
				m_rectTransform.localScale = m_endScale;
			}

			// Runs once per flight, because deactivation stops Update until the object is reused.
			AddCurrencyData();
			this.gameObject.SetActive( false );
		}
	}

	public void SetDynamicCurrency( double amount, Vector3 target, Vector3 startPosition, Vector2 firstRange, Vector2 secondRange )
	{
		m_amount = amount;
		m_rectTransform.position = startPosition;

		Vector3 mid1 = m_rectTransform.position;
		Vector3 mid2 = m_rectTransform.position;

		// Each middle point is drawn uniformly within ±200 units of its range centre on x and y; z
		// stays at the start position's z.
		mid1.x = Random.Range( firstRange.x - 200f, firstRange.x + 200f );
		mid1.y = Random.Range( firstRange.y - 200f, firstRange.y + 200f );

		mid2.x = Random.Range( secondRange.x - 200f, secondRange.x + 200f );
		mid2.y = Random.Range( secondRange.y - 200f, secondRange.y + 200f );

		m_bezierCurve = new BlBezierCurve( m_rectTransform.position, mid1, mid2, target );
		m_flyTimer = 0f;
	}

	public void RandomRotate()
	{
		m_rectTransform.Rotate( new Vector3( 0, 0, Random.Range( 0f, 360f ) ) );
	}

	private void ScaleAnimation()
	{
		if( !m_bScaleAnimation )
			return;

		float rate = m_flyTimer / m_flyTime;

		// sin(π/2·rate) eases out, so at rate 0.5 the scale has covered about 71% of the change.
		// The rotation follows the same curve and replaces any rotation set by RandomRotate.
		m_rectTransform.localScale = m_startScale + m_scaleAmount * Mathf.Sin( Mathf.PI * 0.5f * rate );
		m_rectTransform.localRotation = Quaternion.AngleAxis( m_randRotateValue * Mathf.Sin( Mathf.PI * 0.5f * rate ), Vector3.forward );
	}

	public void SetScaleAnimation( Vector3 startScale, Vector3 endScale )
	{
		m_bScaleAnimation = true;
		m_scaleAmount = endScale - startScale;

		m_startScale = startScale;
		m_endScale = endScale;
		m_randRotateValue = Random.Range( 0f, 360f );
	}
}
