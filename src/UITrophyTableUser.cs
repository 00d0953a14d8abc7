/*
 * Supplies the trophy table's fixed layout (mask position and size, cell spacing, 15 rows) and
 * fills cells with trophy rows.
 */
using UnityEngine;

public class UITrophyTableUser : MonoBehaviour, BlITableUser
{
    public GameObject m_cellTrophyDataPrefab;
    
    void Awake()
    {

    }


	public Vector3 MaskLayerPosition(BlTable table)
    {
        return new Vector3(0f, -15f, 0f);
    }

    public Vector2 MaskLayerSize(BlTable table)
    {
        return new Vector2(588f, 680f);
    }

    public Vector2 DistanceOfBetweenCell()
    {
        return new Vector2(0f, 20f);
    }

    public int NumberOfCellDataInTable(BlTable table)
    {
        return 15;
    }

    public void PreUpdateCellList()
    {
    }

    public RectTransform CellDataAtIndex(BlTable table, BlTableCell cell, int index)
    {
        // A cell already showing this index is returned unchanged. Otherwise, the cell's row
        // object is reused, or the prefab is instantiated if the cell has none, and the row is
        // rebound to the trophy with this index.
        if (cell.Index == index)
        {
            return cell.DataTransform;
        }

        RectTransform rectTransform = null;

        if (cell.DataTransform == null)
        {
            rectTransform = Object.Instantiate<GameObject>(m_cellTrophyDataPrefab).GetComponent<RectTransform>();
            rectTransform.localScale = Vector3.one;
        }
        else
        {
            rectTransform = cell.DataTransform;
        }

        UITrophyCellData cellData = rectTransform.GetComponent<UITrophyCellData>();
        cellData.SetItemType(index);


        return rectTransform;
    }
}
