/*
 * A checkbox button whose switch state doubles as a disabled flag: ChangeSwitchSprite stores the
 * state in IsDisable and shows the on sprite for true and the off sprite for false.
 */
using UnityEngine;

public class GNBDisableButton : UICheckBoxButton
{
    private bool m_disable = true;

    public bool IsDisable
    {
        get
        {
            return m_disable;
        }
    }

    public override void ChangeSwitchSprite( bool bSwitched )
    {
        if( m_image == null )
        {
            m_image = GetComponent<UnityEngine.UI.Image>();
        }

        m_disable = bSwitched;

        if( bSwitched == true )
        {
            m_image.sprite = m_SwitchOn;
        }
        else
        {
            m_image.sprite = m_SwitchOff;
        }
    }
}
