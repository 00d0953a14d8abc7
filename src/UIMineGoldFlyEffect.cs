using UnityEngine;

/// <summary>
/// One currency icon flying (in local coordinates) from a start point to the currency bar; it hides
/// itself on arrival. The owner destroys it.
/// </summary>
public class UIMineGoldFlyEffect : MonoBehaviour
{
    #region Members
    private const float FlyTime = 0.8f;

    private Vector3 m_startPosition;
    private Vector3 m_targetPosition;
    private float m_timer;
    private bool m_bFlying = false;
    private bool m_bPlaySound;
    #endregion

    #region Public Interface
    public void SetDynamicCurrency(Vector3 targetPosition, Vector3 startPosition)
    {
        SetDynamicCurrency(targetPosition, startPosition, true);
    }

    public void SetDynamicCurrency(Vector3 targetPosition, Vector3 startPosition, bool bPlaySound)
    {
        m_targetPosition = targetPosition;
        m_startPosition = startPosition;
        m_bPlaySound = bPlaySound;
        m_timer = 0f;
        m_bFlying = true;
        transform.localPosition = startPosition;
    }
    #endregion

    #region Unity Functions
    void Update()
    {
        if (!m_bFlying)
            return;

        m_timer += Time.deltaTime;
        float rate = Mathf.Clamp01(m_timer / FlyTime);
        // Slow start, fast arrival.
        transform.localPosition = m_startPosition + (m_targetPosition - m_startPosition) * (rate * rate);
        if (rate >= 1f)
        {
            m_bFlying = false;
            if (m_bPlaySound)
                BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_get_jewel(-6d).wav");
            gameObject.SetActive(false);
        }
    }
    #endregion
}
