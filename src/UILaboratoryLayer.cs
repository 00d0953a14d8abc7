/*
 * Laboratory screen layer that scales in on opening and out on closing. It shows the gold total
 * and an explanation string, and once per second it refreshes the gold text and has the cell
 * controller update button states. When the close finishes, it hides its rect transform through
 * the layer callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILaboratoryLayer : UILayer
{
    public UILaboratoryCellController m_cellController;
    public Text m_goldText;
    public Text m_explainText;

    /// <summary>
    /// The timer starts equal to the latency, so the first OnUpdate refreshes at once; Disable
    /// resets it to that value for the next opening.
    /// </summary>
    private float m_updateLatency = 1f;
    private float m_updateTime = 1f;

    public override UILayerController.GNBLayer GNBType()
    {
        return UILayerController.GNBLayer.Laboratory;
    }

    protected override SceneAnimation OpenAnimation()
    {
        return SceneAnimation.ScaleUp;
    }

    protected override SceneAnimation CloseAnimation()
    {
        return SceneAnimation.ScaleDown;
    }

    public override void OnLevelEnter(BlMemoryStream memoryStream)
    {

    }

    public override void OnLevelExit(BlMemoryStream memoryStream)
    {

    }

    protected override void OnAwake()
    {
        // The controller is taken from this GameObject, replacing any inspector reference.
        m_cellController = GetComponent<UILaboratoryCellController>();
        m_callBack += LaboratoryCallBack;
    }

    protected override void OnStart()
    {
        m_explainText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("lab015"));
    }

    protected override void OnUpdate()
    {       
        m_updateTime += Time.deltaTime;
        if (m_updateTime >= m_updateLatency)
        {
            RefreshCurrency();
            m_cellController.UpdateInfo();
            // Subtracting the latency instead of zeroing keeps the leftover time, so the
            // one-second rhythm does not drift with frame length.
            m_updateTime -= m_updateLatency;
        }            
    }

    public void RefreshCurrency()
    {
        // Skipped when no gold text is assigned.
        if(m_goldText != null)
            m_goldText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, CurrencyToString((double)BlSingleton<GameSaveDataManager>.Instance.resource.gold));
    }

    protected override void Disable()
    {
        m_updateTime = m_updateLatency;
    }

    protected void LaboratoryCallBack(UILayer layer, EventLayer eventLayer)
    {
        switch (eventLayer)
        {
            case EventLayer.Closed:
                {     
                    m_rectTransform.gameObject.SetActive(false);
                }
                break;
        }
    }
}
