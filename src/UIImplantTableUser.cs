using UnityEngine;

public class UIImplantTableUser : MonoBehaviour, BlITableUser
{
    [SerializeField]
    private BlTable m_table;
    public GameObject m_implantCellPrefab;

    /// <summary>
    /// 업데이트에서 사용하는 프로퍼티
    /// </summary>
    public UIImplantLayer Layer
    {
        get { return m_implantLayer; }
    }

    private UIImplantLayer m_implantLayer;
    private UIImageList    m_implantImageList;        

    private void Awake()
    {
        m_implantLayer = GetComponentInParent<UIImplantLayer>();
        m_implantImageList = GetComponent<UIImageList>();
        m_table = GetComponent<BlTable>();
    }

    /// <summary>
    /// 마스크 레이어 위치
    /// </summary>
    public Vector3 MaskLayerPosition(BlTable table)
    { return Vector3.zero; }

    /// <summary>
    /// 마스크 레이어 크기
    /// </summary>
    public Vector2 MaskLayerSize(BlTable table)
    { return new Vector2(604f, 455f); }

    /// <summary>
    /// 셀간의 거리
    /// </summary>
    public Vector2 DistanceOfBetweenCell()
    { return new Vector2 (0, 5); }

    /// <summary>
    /// 현재 임플란트 개수만큼의 셀 생성
    /// </summary>
    public int NumberOfCellDataInTable(BlTable table)
    { return BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count; }

    /// <summary>
    /// 테이블 셀 수의 변경
    /// </summary>
    public void UpdateTableList()
    { m_table.UpdateCellList (); }

    public void PreUpdateCellList()
    { /* do nothing */ }

    /// <summary>
    /// 테이블 셀이 생성됐을 때 셀과 데이터에 필요한 것 들을 대입해준다.
    /// </summary>
    public RectTransform CellDataAtIndex(BlTable table, BlTableCell cell, int index)
    {
        RectTransform resultRectTransform = null;
        if (cell.DataTransform == null)
        {
            resultRectTransform = Instantiate(m_implantCellPrefab).GetComponent<RectTransform>();
            resultRectTransform.localScale = Vector3.one;
        }
        else
        {
            resultRectTransform = cell.DataTransform;
        }

        // 정보 대입
        int index2 = BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openCount - index - 1;                // 갯수에 따라 마지막 개방된 것 부터 보여주도록
        int index3 = BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant[index2];                 // openImplant에는 CategoryType 순으로 들어감.

        UIImplantCellData implantCellData = resultRectTransform.GetComponent<UIImplantCellData>();
        implantCellData.TableUser = this;
        implantCellData.SetImpalntID((GNBDataTableImplant.Category)index3, index2, m_implantImageList.Images[index3], m_implantLayer.popupImplantInfo);

        return resultRectTransform;
    }
}
