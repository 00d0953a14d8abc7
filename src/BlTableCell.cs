using UnityEngine;

/// <summary>
/// BlTable 의 셀 하나. RectTransform 은 테이블이 배치하는 셀 자신이고, DataTransform 은 테이블 사용자가
/// CellDataAtIndex 로 돌려준 내용(셀 아래에 붙는다)이다. Index 는 지금 보여 주는 줄 번호이며,
/// 아직 아무 줄도 보여 주지 않은 셀은 -1 이다. 셀은 다른 줄에 다시 쓰이므로, CellDataAtIndex 에서는
/// 이전 줄의 Index 와 DataTransform 이 그대로 보인다.
/// </summary>
public class BlTableCell
{
	#region Members
	private RectTransform m_rectTransform;
	private RectTransform m_dataTransform;
	private int m_index = -1;
	#endregion

	#region Constructors
	public BlTableCell(RectTransform rectTransform)
	{
		m_rectTransform = rectTransform;
	}
	#endregion

	#region Properties
	public RectTransform RectTransform
	{
		get { return m_rectTransform; }
	}

	public RectTransform DataTransform
	{
		get { return m_dataTransform; }
		internal set { m_dataTransform = value; }
	}

	public int Index
	{
		get { return m_index; }
		internal set { m_index = value; }
	}
	#endregion
}
