/*
 * Trophy layer that hosts the trophy table and a crystal counter. OnAwake finds the table and the
 * dynamic currency controller, which trophy rows use for reward animations. It also writes the
 * counter and explanation texts and registers a callback that hides the layer when its close
 * animation ends. The counter refreshes once per second from the saved crystal total. The table's
 * info is saved to and restored from the level memory stream.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITrophyLayer : UILayer
{
    public Text m_gemsText;
    public Text m_explainText;
    BlTable m_table;

    UIDynamicCurrencyController m_dynamicCurrencyCotroller;
    public UIDynamicCurrencyController DynamicCurrencyController { get { return m_dynamicCurrencyCotroller; } }

    private float m_updateLatency = 1f;
    /// <summary>
    /// Starts equal to the latency, so the first OnUpdate refreshes the counter at once.
    /// </summary>
    private float m_updateTime = 1f;


    public override UILayerController.GNBLayer GNBType()
    {
        return UILayerController.GNBLayer.Trophy;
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
        memoryStream.SeekToBegin();
        // Reads table info from the stream start, where OnLevelExit writes it.
        m_table.LoadTableAllInfo(memoryStream);
    }

    public override void OnLevelExit(BlMemoryStream memoryStream)
    {
        memoryStream.SeekToBegin();
        m_table.SaveTableAllInfo(memoryStream);
    }


    protected override void OnAwake()
    {
        m_table = GetComponentInChildren<BlTable>();
        m_dynamicCurrencyCotroller = GetComponent<UIDynamicCurrencyController>();
        RefreshCurrency();
        m_explainText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("trp002"));
        m_callBack += TrophyCallBack;
    }

    protected override void OnUpdate()
    {
        m_updateTime += Time.deltaTime;
        if (m_updateTime >= m_updateLatency)
        {
            RefreshCurrency();
            // Subtracting instead of zeroing keeps a steady one-second rhythm.
            m_updateTime -= m_updateLatency;
        }
    }

    public void RefreshCurrency()
    {
        if (m_gemsText != null)
        {
            m_gemsText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get().ToString());
        }
    }

    protected override void Disable()
    {
        // Resetting to the latency makes the counter refresh on the first update after the layer
        // returns.
        m_updateTime = m_updateLatency;
    }

    protected void TrophyCallBack(UILayer layer, EventLayer eventLayer)
    {
        switch (eventLayer)
        {
            case EventLayer.Closed:
                m_rectTransform.gameObject.SetActive(false);
                break;
        }
    }
}
