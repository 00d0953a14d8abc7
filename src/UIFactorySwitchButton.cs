/*
 * Check-box button that sets its image to the on sprite when switched and to the off sprite
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFactorySwitchButton : UICheckBoxButton
{
    public override void ChangeSwitchSprite(bool bSwitched)
    {
        if (bSwitched == true)
        {
            m_image.sprite = m_SwitchOn;
        }
        else
        {
            m_image.sprite = m_SwitchOff;
        }
    }
}
