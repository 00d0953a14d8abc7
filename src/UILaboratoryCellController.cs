/*
 * Forwards the periodic UpdateInfo to each inspector-assigned laboratory cell, skipping the index
 * equal to GNBDataTableLab.Type.Count.
 */
using UnityEngine;

public class UILaboratoryCellController : MonoBehaviour
{
    public UILaboratoryCell[] m_cellList;

    public void UpdateInfo()
    {
        for(int i = 0; i < m_cellList.Length; ++i)
        {
            if (i == (int)GNBDataTableLab.Type.Count)
                continue;

            m_cellList[i].UpdateInfo();
        }
    }
}
