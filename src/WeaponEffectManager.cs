/*
 * Owns the trail effects the weapons share. CreateTrailEffect builds a standalone TrailRenderer
 * object. ReserveAutoDestruct queues it for destruction after a delay. Each OnUpdate counts every
 * queued delay down and destroys the objects whose time has run out. Initialize empties the queue.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 무기들이 함께 쓰는 이펙트 관리자. HeroManager 가 하나를 가지고 Initialize 후 매 프레임 OnUpdate 를 부른다.
/// 지금은 관통 탄의 궤적 (TrailRenderer) 을 만들고, 예약된 시간이 지나면 지운다.
/// </summary>
public class WeaponEffectManager
{
	public class TrailEffectManager
	{
		private class Reservation
		{
			public float remainingTime;
			public TrailRenderer trailRenderer;
		}

		#region Members
		private readonly List<Reservation> m_reservationList = new List<Reservation>();
		#endregion

		#region Public Interface
		/// <summary>
		/// Every call creates a new GameObject. It is destroyed only if the caller also passes it
		/// to ReserveAutoDestruct.
		/// </summary>
		public TrailRenderer CreateTrailEffect(string materialFileName, float time, float startWidth, float endWidth, string sortingLayerName, int sortingOrder)
		{
			GameObject trailObject = new GameObject("TrailEffect");
			TrailRenderer trailRenderer = trailObject.AddComponent<TrailRenderer>();

			trailRenderer.material = Resources.Load<Material>(BlResourcesLoader.Instance.AbsolutePath(materialFileName));
			trailRenderer.time = time;
			trailRenderer.sortingLayerName = sortingLayerName;
			trailRenderer.sortingOrder = sortingOrder;
			return trailRenderer;
		}

		// 궤적 꼬리가 사라질 시간 (보통 trailRenderer.time) 뒤에 오브젝트를 지운다.
		public void ReserveAutoDestruct(float delay, TrailRenderer trailRenderer)
		{
			Reservation reservation = new Reservation();
			reservation.remainingTime = delay;
			reservation.trailRenderer = trailRenderer;
			m_reservationList.Add(reservation);
		}

		public void OnUpdate()
		{
			// The countdown uses BlMonoBehaviourObjectManager.deltaTime, not Unity's
			// Time.deltaTime.
			float deltaTime = BlMonoBehaviourObjectManager.deltaTime;
			// The loop runs backwards, so RemoveAt does not shift entries that have not been
			// checked yet.
			for (int index = m_reservationList.Count - 1; index >= 0; index--)
			{
				Reservation reservation = m_reservationList[index];
				reservation.remainingTime -= deltaTime;
				if (reservation.remainingTime <= 0f)
				{
					// If the trail object was already destroyed elsewhere, only the reservation is
					// dropped.
					if (reservation.trailRenderer != null)
					{
						Object.Destroy(reservation.trailRenderer.gameObject);
					}
					m_reservationList.RemoveAt(index);
				}
			}
		}

		public void Clear()
		{
			m_reservationList.Clear();
		}
		#endregion
	}

	#region Members
	private readonly TrailEffectManager m_trailEffectManager = new TrailEffectManager();
	#endregion

	#region Properties
	public TrailEffectManager trailEffectManager
	{
		get { return m_trailEffectManager; }
	}
	#endregion

	#region Public Interface
	public void Initialize()
	{
		m_trailEffectManager.Clear();
	}

	public void OnUpdate()
	{
		m_trailEffectManager.OnUpdate();
	}
	#endregion
}
