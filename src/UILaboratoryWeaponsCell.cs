/*
 * Laboratory cell for gun research. It shows the level and the current bonus inserted into the
 * "lab011" string, then the next level's percent after "lab014" until max level.
 */
using UnityEngine;
using System;

using CodeStage.AntiCheat.ObscuredTypes;

public class UILaboratoryWeaponsCell : UILaboratoryCell
{
    protected override GNBDataTableLab.Type LaboratoryType()
    {
        return GNBDataTableLab.Type.GunResearch;
    }

    protected override string LabCellName()
    {
        return "lab004";
    }

    protected override string AbilityValue()
    {
        m_strBuilder.Length = 0;
        double value = 0;
        // Level 0 keeps a 0 bonus rather than reading the data row.
        if (m_level > 0)
            value = BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].data.value;

        m_strBuilder.AppendFormat("Lv. <color=#15D0FFff>{0:0}</color>\n", m_level);

        // IsContainPointValue truncates to two decimals first; 3.999 becomes 3.99 and prints with
        // two decimals, and 4 prints as "+4%".
        if (IsContainPointValue(ref value) == false)
        {
            m_strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("lab011"), string.Format("<color=#ffA000>+{0:0}%</color>", value));
        }
        else
        {
            m_strBuilder.AppendFormat(BlSingleton<StringDataTable>.Instance.Get("lab011"), string.Format("<color=#ffA000>+{0:0.00}%</color>", value));
        }
        m_strBuilder.AppendLine();

        // The next-level preview is skipped at max level.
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
