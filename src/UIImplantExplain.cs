/*
 * Shows the implant tutorial explanation panel: on Awake it hides itself once any implant has been
 * opened, and on Start it fills four texts with localized strings sized by font type.
 * CheckImplantExplain is public, so the hide check can be run again whenever it is called.
 */
using UnityEngine;
using UnityEngine.UI;
/**
 * @brief 노드 튜토리얼 설명
 */
public class UIImplantExplain : MonoBehaviour
{	
	[SerializeField] private Text m_explainText;
    [SerializeField] private Text m_effect1Text;
    [SerializeField] private Text m_effect2Text;
    [SerializeField] private Text m_effect3Text;

    private void Awake()
    {
        // 임플란트에 대한 설명 저장 데이터
        CheckImplantExplain();
    }

    private void Start()
    { InitializeText(); }

    public void CheckImplantExplain()
    {
        // Any opened implant hides the panel; with a count of zero the active state is left as it
        // is, so this check only ever hides.
        if (BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count > 0)
        { this.gameObject.SetActive(false); }
    }

    private void InitializeText()
    {
        m_explainText.text  = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A,  BlSingleton<StringDataTable>.Instance.Get("imp065"));
        // Each step text is a Small_A "StepN" heading line followed by a Small_B body string.
        m_effect1Text.text  = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A,  "Step1\n") + LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_B, BlSingleton<StringDataTable>.Instance.Get("imp061"));
        m_effect2Text.text  = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A,  "Step2\n") + LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_B, BlSingleton<StringDataTable>.Instance.Get("imp062"));
        m_effect3Text.text  = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A,  "Step3\n") + LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_B, BlSingleton<StringDataTable>.Instance.Get("imp063"));
    }
}
