/*
 * Laboratory cell for enzyme research. It shows the level and the current bonus percent inserted
 * into the "lab012" string, then the next level's percent after "lab014" while the lab is below
 * max level.
 */
using UnityEngine;
using System;

using CodeStage.AntiCheat.ObscuredTypes;

public class UILaboratoryEnzymesCell : UILaboratoryCell
{
    protected override GNBDataTableLab.Type LaboratoryType()
    {
        return GNBDataTableLab.Type.EnzymeResearch;
    }

    protected override string LabCellName()
    {
        return "lab005";
    }

    protected override string AbilityValue()
    {
        m_strBuilder.Length = 0;
        double value = 0;
        // At level 0 the current bonus stays 0 instead of being read from the data row.
        if (m_level > 0)
            value = BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].data.value;

        m_strBuilder.AppendFormat("Lv. <color=#15D0FFff>{0:0}</color>\n", m_level);

       
        // After truncation to two decimals, a whole value such as 5 prints "+5%", while 5.25
        // prints "+5.25%".
        if (IsContainPointValue(ref value) == false)
        {
            m_strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("lab012"), string.Format("<color=#ffA000>+{0:0}%</color>", value));
        }
        else
        {
            m_strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("lab012"), string.Format("<color=#ffA000>+{0:0.00}%</color>", value));
        }
        
        m_strBuilder.AppendLine();

        // At max level the next-level line is left out, leaving only the trailing line break.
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
