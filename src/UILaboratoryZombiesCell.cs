/*
 * Laboratory cell for zombie research. Unlike the other cells, its values come with an exponent
 * and are formatted through ExpMarkDataTable.ValueToStringWithExponent instead of by two-decimal
 * truncation.
 */
using UnityEngine;
using System;

using CodeStage.AntiCheat.ObscuredTypes;

public class UILaboratoryZombiesCell : UILaboratoryCell
{
    protected override GNBDataTableLab.Type LaboratoryType()
    {
        return GNBDataTableLab.Type.ZombieResearch;
    }

    protected override string LabCellName()
    {
        return "lab002";
    }

    protected override string AbilityValue()
    {
        m_strBuilder.Length = 0;
        double value = 0;
        int exponent = 0;
        // At level 0 both value and exponent stay 0, so the current bonus is formatted from zero.
        if (m_level > 0)
        {
            value = BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].data.value;
            exponent = BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].data.valueExponent;            
        }

        m_strBuilder.AppendFormat("Lv. <color=#15D0FFff>{0:0}</color>\n", m_level);
        // The formatted value, with its exponent mark, is wrapped in a "+…%" colour tag and
        // inserted into the "lab009" string.
        m_strBuilder.AppendFormat(
            BlSingleton<StringDataTable>.Instance.Get("lab009"),
            string.Format("<color=#ffA000>+{0}%</color>", BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(value, exponent))
        );
        m_strBuilder.AppendLine();

        // Below max level, the next data row's value and exponent give the preview line.
        if (!BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].IsMaxLevel(m_level))
        {
            value = BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].nextData.value;
            exponent = BlSingleton<GNBDataManager>.Instance.labData[(int)LaboratoryType()].nextData.valueExponent;
            m_strBuilder.AppendFormat("{0} <color=#C6F50Dff>{1}%</color>", BlSingleton<StringDataTable>.Instance.Get("lab014"), BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(value, exponent));
        }

        return m_strBuilder.ToString();
    }
}
