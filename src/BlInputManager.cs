using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 터치 입력 매니저
/// 프레임마다 처음 물어볼 때 Input 의 터치를 읽어 BlInputUnit 으로 만든다. 그래서 어느 스크립트가 먼저 불러도 같은 프레임에는 같은 입력을 본다.
/// </summary>
public class BlInputManager : BlSingleton<BlInputManager>
{
	#region Members
	private readonly List<BlInputUnit> m_unitList = new List<BlInputUnit>();
	private int m_unitCount = 0;
	private int m_readFrame = -1;
	#endregion

	#region Functions
	// 인스턴스를 미리 만들어 둔다.
	public void WakeUp()
	{
	}

	public bool Valid()
	{
		return isActiveAndEnabled;
	}

	// 이번 프레임에 state 상태인 입력들
	public List<BlInputUnit> ValidUnitList(BlInputUnit.State state)
	{
		ReadInput();
		List<BlInputUnit> validUnitList = new List<BlInputUnit>();
		for (int i = 0; i < m_unitCount; ++i)
		{
			if (m_unitList[i].state == state) validUnitList.Add(m_unitList[i]);
		}
		return validUnitList;
	}

	private void ReadInput()
	{
		if (m_readFrame == Time.frameCount) return;
		m_readFrame = Time.frameCount;

		m_unitCount = Input.touchCount;
		for (int i = 0; i < m_unitCount; ++i)
		{
			if (m_unitList.Count <= i) m_unitList.Add(new BlInputUnit());
			m_unitList[i].Set(Input.GetTouch(i));
		}
	}
	#endregion
}
