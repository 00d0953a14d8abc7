/*
 * Adds a third label, taken from child Text components, to a two-text button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITripleTextButton : UIDoubleTextButton
{
    protected Text m_thirdText;

    protected override void OnAwake()
    {
        // Needs at least three Text components.
        Text[] texts = GetComponentsInChildren<Text>();

        m_secondText = texts[1];
        m_thirdText = texts[2];
    }

    public string ThirdText
    {
		set { m_thirdText.text = value; }
    }
}
