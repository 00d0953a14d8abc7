using UnityEngine;


// playTime 동안 파티클의 시작 속도를 지금 값에서 (baseSpeed + transform 과 목표 사이 거리 * speedPerDistance) 로 바꾼다.
// 목표가 Transform 이면 그 위치를 따라가며 거리를 다시 잰다. 불꽃이 목표까지 닿게 하는 데 쓴다.
public class EffectCapsuleActionParticleSystemChangeStartSpeed : EffectCapsuleAction
{
	#region Members
	private ParticleSystem m_particleSystem;
	private Transform m_transform;
	private Transform m_target;
	private Vector2 m_targetPosition;
	private float m_baseSpeed;
	private float m_speedPerDistance;
	private float m_beginSpeed;
	#endregion

	public void Initialize(float playTime, ParticleSystem particleSystem, Transform transform, Transform target, float baseSpeed, float speedPerDistance)
	{
		Initialize(playTime, particleSystem, transform, target.position, baseSpeed, speedPerDistance);
		m_target = target;
		RelatedObject_Add(target);
	}

	public void Initialize(float playTime, ParticleSystem particleSystem, Transform transform, Vector3 targetPosition, float baseSpeed, float speedPerDistance)
	{
		m_playTime = playTime;
		m_particleSystem = particleSystem;
		m_transform = transform;
		m_targetPosition = targetPosition;
		m_baseSpeed = baseSpeed;
		m_speedPerDistance = speedPerDistance;
		RelatedObject_Add(particleSystem);
		RelatedObject_Add(transform);
	}

	protected override void OnBegin()
	{
		m_beginSpeed = m_particleSystem.startSpeed;
	}

	protected override void OnUpdate()
	{
		if (m_target != null) m_targetPosition = m_target.position;
		float distance = (m_targetPosition - (Vector2)m_transform.position).magnitude;
		float endSpeed = m_baseSpeed + distance * m_speedPerDistance;
		m_particleSystem.startSpeed = m_beginSpeed + (endSpeed - m_beginSpeed) * Progress();
	}
}
