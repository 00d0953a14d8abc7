using UnityEngine;

/// <summary>
/// 게임 오브젝트 베이스 클래스
/// Unity 메시지를 OnAwake/OnStart/OnUpdate/OnFixedUpdate 로 넘기고, 업데이트가 무효인 동안은 OnUpdate/OnFixedUpdate 를 멈춘다.
/// BlMonoBehaviourObjectManager.UpdateValid(bool) 이 모든 오브젝트의 유효 상태를 바꾸고, 바뀔 때 OnUpdatePause/OnUpdateResume 을 부른다.
/// 입력이 눌린 프레임에 OnTouch, 떼어진 프레임에 OnRelease 를 유효 상태와 관계없이 부른다.
/// </summary>
public class BlMonoBehaviourObject : MonoBehaviour
{
	#region Members
	private bool m_updateValid = true;
	#endregion

	#region Unity Messages
	private void Awake()
	{
		// 생성 시점의 매니저 상태를 따른다. 일시 정지 중에 만든 오브젝트는 멈춘 채로 시작한다.
		BlMonoBehaviourObjectManager manager = BlSingleton<BlMonoBehaviourObjectManager>.Instance;
		manager.Register(this);
		m_updateValid = manager.UpdateValid();
		OnAwake();
	}

	private void Start()
	{
		OnStart();
	}

	private void Update()
	{
		BlInputManager inputManager = BlSingleton<BlInputManager>.Instance;
		if (inputManager.Valid())
		{
			if (inputManager.ValidUnitList(BlInputUnit.State.Pressed).Count > 0) OnTouch();
			if (inputManager.ValidUnitList(BlInputUnit.State.Released).Count > 0) OnRelease();
		}

		if (m_updateValid) OnUpdate();
	}

	private void FixedUpdate()
	{
		if (m_updateValid) OnFixedUpdate();
	}

	private void OnDestroy()
	{
		BlMonoBehaviourObjectManager.Unregister(this);
	}
	#endregion

	#region Functions
	public bool UpdateValid()
	{
		return m_updateValid;
	}

	public void UpdateValid(bool valid)
	{
		if (m_updateValid == valid) return;
		m_updateValid = valid;
		if (valid) OnUpdateResume();
		else OnUpdatePause();
	}
	#endregion

	#region Virtual Functions
	protected virtual void OnAwake() { }
	protected virtual void OnStart() { }
	protected virtual void OnUpdate() { }
	protected virtual void OnFixedUpdate() { }
	protected virtual void OnUpdatePause() { }
	protected virtual void OnUpdateResume() { }
	protected virtual void OnTouch() { }
	protected virtual void OnRelease() { }
	#endregion
}
