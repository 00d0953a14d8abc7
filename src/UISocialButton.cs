/*
 * Social button with a gift-count badge and a pulsing glow. Start calls UpdateButtonState. A
 * non-zero count shows it on the badge and turns glow mode on, while zero hides the badge and
 * makes the glow fully transparent. While glow mode is on, Update drives the glow alpha through a
 * repeating pulse. Otherwise Update keeps the timer at zero.
 */
using UnityEngine;
using UnityEngine.UI;


public class UISocialButton : MonoBehaviour
{
    [SerializeField]
    private Image m_glowEffectImage = null;

    public UIImageText m_giftCountImage;

    private float m_animationLatency = 1.5f;
    private float m_animationTimer = 0;

    bool bGetGiftMode = false;



    void Start()
    {
        UpdateButtonState();
    }

    void Update()
    {
        if (bGetGiftMode)
        {
            m_animationTimer += Time.deltaTime;

            // Alpha follows sin(pi * t) over each 1.5 s cycle. It is 0 at the start, 1 at 0.75 s
            // and back to 0 at 1.5 s, when the timer restarts.
            if (m_animationTimer < m_animationLatency)
            {
                float temp = m_animationTimer / m_animationLatency;

                Color color = m_glowEffectImage.color;
                color.a = Mathf.Sin(Mathf.PI * temp);
                m_glowEffectImage.color = color;
            }
            else
            {
                m_animationTimer = 0;
            }
        }
        else
        {
            m_animationTimer = 0;
        }
    }

    public void OnButtonClicked()
    {
        if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc))
            return;
    }

    public void UpdateButtonState()
    {
        int getGiftCount = 0;
        
        if (getGiftCount == 0)
        {
            m_giftCountImage.gameObject.SetActive(false);
            bGetGiftMode = false;

            Color colorTemp = m_glowEffectImage.color;
            colorTemp.a = 0f;
            m_glowEffectImage.color = colorTemp;
        }
        else
        {
            m_giftCountImage.gameObject.SetActive(true);
            m_giftCountImage.UIText.text = getGiftCount.ToString();
            bGetGiftMode = true;
        }
    }
}
