/*
 * Mine factory screen layer. It shows gold as a fill bar and a percent of the mine's maximum, the
 * time left until the mine is full, and the enzyme amount. These texts refresh on Awake, on each
 * enable and every five seconds from OnUpdate. Its callback marks UIMineFactoryManager open before
 * the layer opens and closed before it closes, and it hides the rect transform once closing ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMineFactoryLayer : UILayer
{
    UIMineGoldCell m_mineCell;
    public Text m_enzymeText;
    public Text m_goldText;
    public Text m_timeText;

    public Image m_slider;
    
    /// <summary>
    /// Starts at 1 against a latency of 5, so the first timed refresh comes after about four
    /// seconds of updates; Awake and OnEnable already refresh immediately.
    /// </summary>
    private float m_updateTimer = 1f;
    /// <summary>
    /// Disable copies this into m_updateTimer, so the first update after reopening refreshes at
    /// once.
    /// </summary>
    private float m_updateLatency = 5f;

    public override UILayerController.GNBLayer GNBType()
    {
        return UILayerController.GNBLayer.MineFactory;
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
        // The gold cell is found among the children rather than assigned in the inspector.
        m_mineCell = GetComponentInChildren<UIMineGoldCell>();
        m_callBack += MineFactoryCallBack;

        RefreshCurrency();
    }

    protected override void OnUpdate()
    {
        m_updateTimer += Time.deltaTime;
        if (m_updateTimer >= m_updateLatency)
        {
            RefreshCurrency();
            // Keeps the remainder so refreshes stay on a five-second rhythm regardless of frame
            // length.
            m_updateTimer -= m_updateLatency;
        }
    }

    public void OnEnable()
    {
        RefreshCurrency();
    }

    public void RefreshCurrency()
    {
        RefreshCurrentGoldText(false);
        RefreshCurrentEnzymeText(false);
    }

    protected override void Disable()
    {
        m_updateTimer = m_updateLatency;
    }

    public void RefreshCurrentGoldText(bool bAnimation)
    {        
        // Without a slider, the percent and time texts are not updated either.
        if(m_slider != null)
        {            
            // Bar width runs from 20 when empty to 280 when full: a fraction of 0.5 gives 20 + 260
            // × 0.5 = 150.
            int maxWidth = 280;
            int minWidth = 20;
            int wideWidth = maxWidth - minWidth;

            // t is gold divided by the mine's maximum gold, the fill fraction used for the bar,
            // the percent and the full check.
            float t = (float)(BlSingleton<GameSaveDataManager>.Instance.resource.gold / VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.maxGoldNum);
            m_slider.rectTransform.sizeDelta = new Vector2(minWidth + (wideWidth * t), 39.0f);

            // Shown as a percent rounded to two decimals; t of 0.5 gives "50 %".
            m_goldText.text = string.Format("{0} %", System.Math.Round((double)(t * 100f), 2));


            double remainGold = VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.maxGoldNum - (double)BlSingleton<GameSaveDataManager>.Instance.resource.gold;

            // Remaining gold divided by the per-second rate gives the seconds until full. For
            // example, 7,384 seconds gives hour 2 and minutes 3, shown as 02H:03M; leftover
            // seconds are dropped.
            double remainSecond = remainGold / VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.generateTotalGoldPerSecond;
            int hour = (int)remainSecond / 3600;
            int minutes = ((int)remainSecond % 3600) / 60;

            // A fraction at or above 0.9999 counts as full, so float rounding near the maximum
            // still shows the full message.
            if (t >= 0.9999f)
            {
                m_timeText.text = BlSingleton<StringDataTable>.Instance.Get("goldMineFull");
            }
            else
            {
                m_timeText.text = string.Format("{0}: {1}H:{2}M", BlSingleton<StringDataTable>.Instance.Get("fullFillTime"), hour.ToString("00"), minutes.ToString("00"));
            }
        }
    }

    public void RefreshCurrentEnzymeText(bool bAnimation)
    {
        if(m_enzymeText != null)
        {            
            // The enzyme amount goes through CurrencyToString and the mid-size font setting.
            m_enzymeText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, CurrencyToString((double)BlSingleton<GameSaveDataManager>.Instance.resource.enzyme));
        }
    }

    protected void MineFactoryCallBack(UILayer layer, EventLayer eventLayer)
    {
        switch (eventLayer)
        {
            // The open flag is set before the opening animation, and it is cleared before closing
            // starts.
            case EventLayer.WillBeOpen:
                {
                    BlSingleton<UIMineFactoryManager>.Instance.IsLayerOpened = true;
                    
                    break;
                }
            case EventLayer.WillBeClose:
                {
                    BlSingleton<UIMineFactoryManager>.Instance.IsLayerOpened = false;
                    break;
                }
            case EventLayer.Closed:
                {                    
                    m_rectTransform.gameObject.SetActive(false);
                    
                }
                break;
        }
    }
}
