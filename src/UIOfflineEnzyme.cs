/*
 * A reward tile for offline enzyme and gold. OfflineController sets Enzyme and Gold, Update pulses
 * a glow, and a click opens the reward popup and removes the tile.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOfflineEnzyme : MonoBehaviour
{
    RectTransform m_rectTransform;

    private double m_enzyme;
    public double Enzyme{
        get{ return m_enzyme; }
        set{ m_enzyme = value; }
    }

    private double m_gold;
    public double Gold{
        get{ return m_gold; }
        set{ m_gold = value; }
    }

    void Awake()
    {
        BlSingleton<InfoSideController>.Instance.Add(gameObject);
        // The glow is the second Image found in hierarchy order among this object and its
        // children.
        m_glowEffectImage = GetComponentsInChildren<Image>()[1];
        m_rectTransform = GetComponent<RectTransform>();
    }

    #region AnimationEvent
    float m_animationTimer = 0; // 애니메이션 타이머
    Image m_glowEffectImage; // 글로우 이펙트 이미지
    float m_animationLatency = 2; // 애니메이션 주기

    int m_maxGenerateEnzymeCount = 10; // 에너지의 최대 생성 갯수

    void Update()
    {
        // Fade InOut
        
            m_animationTimer += BlMonoBehaviourObjectManager.deltaTime;
            if (m_animationTimer < m_animationLatency)
            {
                float t = m_animationTimer / m_animationLatency;
                Color color = m_glowEffectImage.color;
                // Alpha follows sin(π·t) over a 2-second cycle: 0 at the start, 1 at one second,
                // back to 0 at two seconds, and then the timer resets.
                color.a = Mathf.Sin(Mathf.PI * t);
                m_glowEffectImage.color = color;
            }
            else
            {
                m_animationTimer = 0;
            }
       
    }
    #endregion

    #region Clickevent
    /// <summary>
    /// The popup receives the stored amounts before RemoveUIOfflineEnzyme clears the pending
    /// minutes.
    /// </summary>
    public void GetEnzymeClick()
    {
        UIPopupManager.CreateOfflineReward(m_enzyme, m_gold);
        BlSingleton<OfflineController>.Instance.RemoveUIOfflineEnzyme();
    }
    #endregion
}
