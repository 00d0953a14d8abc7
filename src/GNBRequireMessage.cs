/*
 * Base for the requirement messages: OnAwake caches the first child Text, and Start writes the
 * subclass's RequireLevel string into it, passed through the Mid_B font size setting.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class GNBRequireMessage : UIInfoMessage
{
    private Text m_text;

    protected abstract string RequireLevel();

    protected override void OnAwake()
    {
        m_text = GetComponentInChildren<Text>();
    }

    void Start()
    {
        m_text.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, RequireLevel());
    }
}
