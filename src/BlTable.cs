using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 세로 스크롤 테이블. 자신이나 부모의 BlITableUser 가 마스크(보이는 영역)의 위치와 크기, 셀 사이 거리,
/// 줄 수, 줄마다의 내용을 준다. 마스크 안에 보이는 줄에만 셀을 두고, 스크롤로 벗어난 셀은 새로 보이는
/// 줄에 다시 쓴다 (CellDataAtIndex 에는 이전 Index 와 DataTransform 이 남은 셀이 넘어간다).
/// 줄의 위치와 크기는 사용자가 AddCellRelativePositionInList / AddCellSizeInList 로 정한 값을 쓰고,
/// 없으면 앞 줄 바로 아래에 붙이며 크기는 내용의 sizeDelta + 셀 사이 거리로 잰다.
/// 위치의 y 와 스크롤 오프셋은 내용의 맨 위에서 아래로 커진다 (세로 테이블이라 x 오프셋은 쓰지 않는다).
/// 자신이나 부모에 BlTableAnimation 이 있으면 UpdateCellList 로 줄이 늘었을 때 맨 윗줄(0번)을 그 애니메이션으로 보여 준다.
/// 사용자가 끌면 내용이 손가락을 따라 움직인다 (줄의 버튼 위에서 시작한 드래그도 이 테이블로 온다).
/// </summary>
public class BlTable : MonoBehaviour, IDragHandler
{
	#region Members
	private const float FORCE_SCROLLING_SPEED = 10f;	// 남은 거리 중 1초에 움직이는 비율 (velocityMultiply 배)

	private BlITableUser m_user;
	private BlTableAnimation m_animation;

	private RectTransform m_maskLayer;
	private RectTransform m_contentLayer;

	private List<BlTableCell> m_cellList = new List<BlTableCell>();			// 보이는 줄의 셀 (Index 순)
	private List<BlTableCell> m_freeCellList = new List<BlTableCell>();		// 다시 쓸 셀 (비활성)

	private Dictionary<int, Vector2> m_cellSizeList = new Dictionary<int, Vector2>();
	private Dictionary<int, Vector2> m_cellPositionList = new Dictionary<int, Vector2>();
	private Dictionary<int, Vector2> m_measuredCellSizeList = new Dictionary<int, Vector2>();
	private bool m_hasDefaultCellSize;
	private Vector2 m_defaultCellSize;

	private List<Vector2> m_rowPositionList = new List<Vector2>();
	private List<Vector2> m_rowSizeList = new List<Vector2>();
	private List<int> m_visibleIndexList = new List<int>();
	private float m_contentHeight;

	private int m_cellCount;
	private float m_offset;
	private bool m_built;
	private bool m_scrollEnable = true;

	private bool m_forceScrolling;
	private float m_forceScrollingTarget;
	private float m_forceScrollingVelocityMultiply;

	private bool m_isAnimation;
	private BlTableCell m_animationCell;
	#endregion

	#region Properties
	public List<BlTableCell> CellList
	{
		get { return m_cellList; }
	}

	public bool IsAnimation
	{
		get { return m_isAnimation; }
	}
	#endregion

	#region MonoBehaviour
	private void Start()
	{
		if (m_built == false)
		{
			Reload();
		}
	}

	// 다시 보일 때마다 줄 수와 내용을 사용자에게 다시 묻는다.
	private void OnEnable()
	{
		if (m_built)
		{
			Reload();
		}
	}

	private void OnDisable()
	{
		StopAnimation();
	}

	private void Update()
	{
		if (m_forceScrolling)
		{
			float target = Mathf.Clamp(m_forceScrollingTarget, 0f, MaxOffset());
			float remain = target - m_offset;

			if (Mathf.Abs(remain) <= 1f || m_forceScrollingVelocityMultiply <= 0f)
			{
				m_offset = target;
				m_forceScrolling = false;
			}
			else
			{
				m_offset += remain * Mathf.Clamp01(Time.deltaTime * FORCE_SCROLLING_SPEED * m_forceScrollingVelocityMultiply);
			}
			Refresh(false);
		}

		if (m_isAnimation && m_animation.UpdateAnimation())
		{
			StopAnimation();
		}
	}
	#endregion

	#region Functions
	/// <summary>
	/// 내용 레이어 맨 뒤(셀보다 먼저 그려지는 자리)에 배경을 붙인다. 위치는 내용의 맨 위 기준이며 같이 스크롤된다.
	/// </summary>
	public void AddBackground(RectTransform background, Vector2 position)
	{
		EnsureLayers();
		background.SetParent(m_contentLayer, false);
		background.localScale = Vector3.one;
		background.localPosition = position;
		background.SetAsFirstSibling();
	}

	public void AddCellRelativePositionInList(Vector2 position, int index)
	{
		m_cellPositionList[index] = position;
	}

	public void AddCellSizeInList(Vector2 size, int index)
	{
		m_cellSizeList[index] = size;
	}

	/// <summary>
	/// 사용자에게 PreUpdateCellList 를 알리고 줄 수를 다시 물은 뒤, 보이는 모든 셀의 내용을 다시 받는다.
	/// 줄이 늘었고 BlTableAnimation 이 있으면 0번 줄의 셀을 애니메이션으로 내려보낸다.
	/// </summary>
	public void UpdateCellList()
	{
		bool wasBuilt = m_built;
		int oldCount = m_cellCount;

		StopAnimation();
		Reload();

		if (wasBuilt && m_cellCount > oldCount && m_animation != null)
		{
			BlTableCell cell = FindCell(0);
			if (cell != null)
			{
				m_animationCell = cell;
				m_isAnimation = true;
				m_animation.StartAnimation(cell, CellLocalPosition(0));
			}
		}
	}

	// 그 줄이 마스크 맨 위에 오도록 바로 옮긴다. 아직 Start 전이면 (막 열린 레이어) 먼저 줄을 만든다.
	public void SetForceOffsetPosition(int cellIndex)
	{
		if (m_built)
		{
			Layout();
		}
		else
		{
			Reload();
		}
		int index = Mathf.Clamp(cellIndex, 0, System.Math.Max(0, m_rowPositionList.Count - 1));
		SetForceOffsetPosition(index < m_rowPositionList.Count ? m_rowPositionList[index] : Vector2.zero);
	}

	public void SetForceOffsetPosition(Vector2 offsetPosition)
	{
		m_forceScrolling = false;
		m_offset = offsetPosition.y;
		if (m_built)
		{
			Refresh(false);
		}
	}

	// 오프셋 distance 까지 매 프레임 남은 거리의 일부씩 움직인다. velocityMultiply 가 클수록 빠르고, 0 이하면 바로 옮긴다.
	public void SetForceScrolling(Vector2 distance, float velocityMultiply)
	{
		m_forceScrollingTarget = distance.y;
		m_forceScrollingVelocityMultiply = velocityMultiply;
		m_forceScrolling = true;
	}

	// 사용자의 드래그 스크롤을 허용할지 (튜토리얼이 끄고 켠다). 강제 스크롤(SetForce*)은 막지 않는다.
	public void SetScrollEnable(bool enable)
	{
		m_scrollEnable = enable;
	}

	// 사용자의 드래그: 내용이 손가락을 따라 움직인다 (위로 끌면 아래 줄이 보인다). 내용의 범위 안에서 멈추고,
	// 진행 중인 강제 스크롤은 멈춘다. 스크롤이 꺼져 있으면 무시한다.
	public void OnDrag(PointerEventData eventData)
	{
		if (m_scrollEnable == false)
		{
			return;
		}
		m_forceScrolling = false;
		m_offset += eventData.delta.y / m_contentLayer.lossyScale.y;
		Refresh(false);
	}

	public void SaveTableAllInfo(BlMemoryStream memoryStream)
	{
		memoryStream.Write((double)(m_forceScrolling ? m_forceScrollingTarget : m_offset));
	}

	public void LoadTableAllInfo(BlMemoryStream memoryStream)
	{
		SetForceOffsetPosition(new Vector2(0f, (float)memoryStream.ReadDouble()));
	}
	#endregion

	#region Table
	// PreUpdateCellList 를 알리고 줄 수를 다시 물은 뒤, 보이는 모든 셀의 내용을 다시 받는다.
	private void Reload()
	{
		if (m_user == null)
		{
			m_user = GetComponentInParent<BlITableUser>();
			m_animation = GetComponentInParent<BlTableAnimation>();
		}
		m_built = true;

		m_user.PreUpdateCellList();
		m_cellCount = System.Math.Max(0, m_user.NumberOfCellDataInTable(this));
		Refresh(true);
	}

	private void Refresh(bool reloadData)
	{
		EnsureLayers();

		Vector2 maskSize = m_user.MaskLayerSize(this);
		m_maskLayer.localPosition = m_user.MaskLayerPosition(this);
		m_maskLayer.sizeDelta = maskSize;

		List<int> filledIndexList = null;

		// 줄 크기를 하나도 모르면 0번 줄 내용을 먼저 받아 크기를 잰다.
		if (m_cellCount > 0 && m_cellSizeList.ContainsKey(0) == false && m_hasDefaultCellSize == false)
		{
			BlTableCell probe = FindCell(0) ?? TakeCell(0);
			FillCell(probe, 0);
			filledIndexList = new List<int>();
			filledIndexList.Add(0);
		}

		Layout();
		m_offset = Mathf.Clamp(m_offset, 0f, MaxOffset());

		m_contentLayer.sizeDelta = new Vector2(maskSize.x, m_contentHeight);
		m_contentLayer.localPosition = new Vector3(0f, maskSize.y * 0.5f + m_offset, 0f);

		// 보이는 줄
		m_visibleIndexList.Clear();
		float top = m_offset;
		float bottom = m_offset + maskSize.y;
		for (int i = 0; i < m_cellCount; ++i)
		{
			float rowTop = m_rowPositionList[i].y;
			if (rowTop < bottom && rowTop + m_rowSizeList[i].y > top)
			{
				m_visibleIndexList.Add(i);
			}
		}

		// 벗어난 셀은 쉰다
		for (int i = m_cellList.Count - 1; i >= 0; --i)
		{
			BlTableCell cell = m_cellList[i];
			if (m_visibleIndexList.Contains(cell.Index) == false)
			{
				if (cell == m_animationCell)
				{
					StopAnimation();
				}
				m_cellList.RemoveAt(i);
				cell.RectTransform.gameObject.SetActive(false);
				m_freeCellList.Add(cell);
			}
		}

		// 보이는 줄에 셀을 채운다
		for (int n = 0; n < m_visibleIndexList.Count; ++n)
		{
			int index = m_visibleIndexList[n];
			BlTableCell cell = FindCell(index);

			if (cell == null)
			{
				cell = TakeCell(index);
				FillCell(cell, index);
			}
			else if (reloadData && (filledIndexList == null || filledIndexList.Contains(index) == false))
			{
				FillCell(cell, index);
			}
			PlaceCell(cell);
		}

		m_cellList.Sort((a, b) => a.Index.CompareTo(b.Index));
	}

	// 줄마다의 위치(내용 맨 위 기준)와 크기, 내용 전체 높이
	private void Layout()
	{
		m_rowPositionList.Clear();
		m_rowSizeList.Clear();

		float y = 0f;
		for (int i = 0; i < m_cellCount; ++i)
		{
			Vector2 position;
			if (m_cellPositionList.TryGetValue(i, out position) == false)
			{
				position = new Vector2(0f, y);
			}
			Vector2 size = CellSize(i);

			m_rowPositionList.Add(position);
			m_rowSizeList.Add(size);
			y = position.y + size.y;
		}
		m_contentHeight = y;
	}

	private Vector2 CellSize(int index)
	{
		Vector2 size;
		if (m_cellSizeList.TryGetValue(index, out size) || m_measuredCellSizeList.TryGetValue(index, out size))
		{
			return size;
		}
		return m_hasDefaultCellSize ? m_defaultCellSize : Vector2.zero;
	}

	private float MaxOffset()
	{
		if (m_user == null)
		{
			return 0f;
		}
		return System.Math.Max(0f, m_contentHeight - m_user.MaskLayerSize(this).y);
	}

	private BlTableCell FindCell(int index)
	{
		for (int i = 0; i < m_cellList.Count; ++i)
		{
			if (m_cellList[i].Index == index)
			{
				return m_cellList[i];
			}
		}
		return null;
	}

	// 쉬는 셀 중 같은 줄을 보여 주던 셀, 없으면 아무 셀, 그것도 없으면 새 셀
	private BlTableCell TakeCell(int index)
	{
		BlTableCell cell = null;

		for (int i = 0; i < m_freeCellList.Count && cell == null; ++i)
		{
			if (m_freeCellList[i].Index == index)
			{
				cell = m_freeCellList[i];
			}
		}
		if (cell == null && m_freeCellList.Count > 0)
		{
			cell = m_freeCellList[m_freeCellList.Count - 1];
		}

		if (cell != null)
		{
			m_freeCellList.Remove(cell);
			cell.RectTransform.gameObject.SetActive(true);
		}
		else
		{
			GameObject cellObject = new GameObject("BlTableCell", typeof(RectTransform));
			RectTransform cellTransform = cellObject.GetComponent<RectTransform>();
			cellTransform.SetParent(m_contentLayer, false);
			cell = new BlTableCell(cellTransform);
		}

		m_cellList.Add(cell);
		return cell;
	}

	private void FillCell(BlTableCell cell, int index)
	{
		RectTransform dataTransform = m_user.CellDataAtIndex(this, cell, index);

		cell.DataTransform = dataTransform;
		cell.Index = index;

		if (dataTransform != null)
		{
			dataTransform.SetParent(cell.RectTransform, false);
			dataTransform.localPosition = Vector3.zero;

			Vector2 size = dataTransform.sizeDelta + m_user.DistanceOfBetweenCell();
			m_measuredCellSizeList[index] = size;
			if (m_hasDefaultCellSize == false)
			{
				m_defaultCellSize = size;
				m_hasDefaultCellSize = true;
			}
		}
	}

	private void PlaceCell(BlTableCell cell)
	{
		Vector2 distance = m_user.DistanceOfBetweenCell();
		cell.RectTransform.sizeDelta = m_rowSizeList[cell.Index] - distance;

		Vector2 position = CellLocalPosition(cell.Index);
		if (m_isAnimation && cell == m_animationCell)
		{
			m_animation.EndPosition = position;
		}
		else
		{
			cell.RectTransform.localPosition = position;
		}
	}

	// 셀 중심의 내용 레이어 안 위치 (내용 레이어의 원점은 맨 위)
	private Vector2 CellLocalPosition(int index)
	{
		float height = m_rowSizeList[index].y - m_user.DistanceOfBetweenCell().y;
		return new Vector2(m_rowPositionList[index].x, -(m_rowPositionList[index].y + height * 0.5f));
	}

	private void StopAnimation()
	{
		if (m_isAnimation)
		{
			m_isAnimation = false;
			m_animationCell = null;
			m_animation.EndAnimation();
		}
	}

	private void EnsureLayers()
	{
		if (m_maskLayer != null)
		{
			return;
		}

		// 마스크의 이미지가 보이는 영역 전체에서 드래그를 받는다 (줄 사이의 빈 곳에서도).
		m_maskLayer = new GameObject("MaskLayer", typeof(RectTransform), typeof(Image), typeof(Mask)).GetComponent<RectTransform>();
		m_maskLayer.SetParent(transform, false);

		m_contentLayer = new GameObject("ContentLayer", typeof(RectTransform)).GetComponent<RectTransform>();
		m_contentLayer.SetParent(m_maskLayer, false);
		m_contentLayer.pivot = new Vector2(0.5f, 1f);
	}
	#endregion
}
