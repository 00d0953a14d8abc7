/*
 * Collects every UIEffectAnimation under this object and hides them in Awake. StartAnimation shows
 * each one and plays it for the given time; laboratory cells call it with one second after each
 * purchase.
 */
using UnityEngine;

public class UILaboratoryLevelUpEffect : MonoBehaviour
{
    private UIEffectAnimation[] m_effects;

    void Awake()
    {
        m_effects = GetComponentsInChildren<UIEffectAnimation>();
        for(int i = 0; i < m_effects.Length; ++i)
        {
            m_effects[i].gameObject.SetActive(false);
        }
    }

    public void StartAnimation(float animationTime)
    {
        for (int i = 0; i < m_effects.Length; ++i)
        {
            m_effects[i].gameObject.SetActive(true);
            m_effects[i].StartAnimation(animationTime);
        }
    }
}
