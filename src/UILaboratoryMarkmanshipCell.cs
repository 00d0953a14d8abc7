/*
 * Laboratory cell for marksmanship research. It shows the level and the current bonus percent
 * inserted into the "lab010" string, then the next level's percent after "lab014" until max level.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using CodeStage.AntiCheat.ObscuredTypes;

public class UILaboratoryMarkmanshipCell : UILaboratoryCell
{
    protected override GNBDataTableLab.Type LaboratoryType()
    {
        return GNBDataTableLab.Type.MarksmanshipResearch;
    }

    protected override string LabCellName()
    {
        return "lab003";
    }

    protected override string AbilityValue()
    {
        m_strBuilder.Length = 0;
        double value = 0;

        // A level of 0 shows a 0 bonus without reading the data row.
        if (m_level > 0)
        {
            value = BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].data.value;
        }

        m_strBuilder.AppendFormat("Lv. <color=#15D0FFff>{0:0}</color>\n", m_level);

        // Truncated to two decimals: 8 prints "+8%", while 8.5 prints "+8.50%" because the
        // fractional format always shows two places.
        if(IsContainPointValue(ref value) == false)
        {
            m_strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("lab010"), string.Format("<color=#ffA000>+{0:0}%</color>", value));
        }
        else
        {
            m_strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("lab010"), string.Format("<color=#ffA000>+{0:0.00}%</color>", value));
        }
       
        
        m_strBuilder.AppendLine();

        // The next-level line appears only below max level and uses the next data row's value.
        if (!BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].IsMaxLevel(m_level))
        {
            value = BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].nextData.value;
            if (IsContainPointValue(ref value) == false)
            {
                m_strBuilder.AppendFormat("{0} <color=#C6F50Dff>{1:0}%</color>", BlSingleton<StringDataTable>.Instance.Get("lab014"), value);
            }
            else
            {
                m_strBuilder.AppendFormat("{0} <color=#C6F50Dff>{1:0.00}%</color>", BlSingleton<StringDataTable>.Instance.Get("lab014"), value);
            }
        }

        return m_strBuilder.ToString();
    }
}
