using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 16_UI_Analytics 창의 기록 Cell. 제목, 항목 이름 열, 값 열을 자식이 채우고, Cell 높이는 제목 높이 + 줄 수만큼 늘어난다.
/// </summary>
public abstract class UIAnalyticsCell : UIScrollLayerCell
{
    private const FontSizeType ENTRY_FONT_SIZE = FontSizeType.Small_A;

    [SerializeField]
    private Text m_titleText = null;
    [SerializeField]
    private Text m_entryText = null;
    [SerializeField]
    private Text m_valueText = null;

    private StringBuilder m_strBuilder = new StringBuilder();

    #region 자식이 구현하는 abstract 함수
    protected abstract int EntryCount();
    protected abstract string CellTitleText();
    protected abstract void RefreshEntry(StringBuilder strBuilder);
    protected abstract void RefreshValue(StringBuilder strBuilder);
    #endregion

    public override void Refresh()
    {
        m_titleText.text = CellTitleText();

        m_strBuilder.Length = 0;
        RefreshEntry(m_strBuilder);
        LanguageFontSizeDataTable.SetFontSize(ENTRY_FONT_SIZE, m_strBuilder);
        m_entryText.text = m_strBuilder.ToString();

        m_strBuilder.Length = 0;
        RefreshValue(m_strBuilder);
        LanguageFontSizeDataTable.SetFontSize(ENTRY_FONT_SIZE, m_strBuilder);
        m_valueText.text = m_strBuilder.ToString();

        // 한 줄의 높이는 현재 언어의 글자 크기다. 항목 열과 값 열은 EntryCount 줄을 담고, Cell 은 그 아래까지 늘어난다.
        float lineHeight = BlSingleton<LanguageFontSizeDataTable>.Instance.GetFontSize(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.language, ENTRY_FONT_SIZE);
        float entryHeight = EntryCount() * lineHeight;
        m_entryText.rectTransform.sizeDelta = new Vector2(m_entryText.rectTransform.sizeDelta.x, entryHeight);
        m_valueText.rectTransform.sizeDelta = new Vector2(m_valueText.rectTransform.sizeDelta.x, entryHeight);

        RectTransform cellTransform = GetComponent<RectTransform>();
        cellTransform.sizeDelta = new Vector2(cellTransform.sizeDelta.x, m_titleText.rectTransform.sizeDelta.y + entryHeight);
    }
}
