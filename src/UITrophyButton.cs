/*
 * Layer button exposing the first UIImageList on itself or its children as its label.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UITrophyButton : UILayerButton
{
    private UIImageList m_label;
    public UIImageList LabelImageList
    {
        get
        {
            return m_label;
        }
    }

    protected override void OnAwake()
    {
        m_label = GetComponentInChildren<UIImageList>();
    }
}
