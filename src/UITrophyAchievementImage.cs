/*
 * Shows a trophy's earned stars. Awake collects every Image on this object and its children, and
 * ActiveAchievement activates the first achieveLevel of them and hides the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITrophyAchievementImage : MonoBehaviour
{
    public Image[] m_stars = null;

    void Awake()
    {
        m_stars = GetComponentsInChildren<Image>();
    }

    public void ActiveAchievement(int achieveLevel)
    {
        for ( int i = 0; i < m_stars.Length; ++i)
        {
            if ( i < achieveLevel)
                m_stars[i].gameObject.SetActive(true);
            else
                m_stars[i].gameObject.SetActive(false);
        }
    }
}
