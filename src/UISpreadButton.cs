/*
 * Shows a group of extra buttons when the target is held longer than requirePressButtonTime or
 * tapped twice within two seconds, and hides them once activeTimeOfButton passes without the open
 * timer being reset. Pointer events set the press state and tap count, and Update turns a long
 * hold into an open and counts the open time. OpenButtons and CloseButtons toggle the group
 * through m_bOpened, so each transition happens once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UISpreadButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public float requirePressButtonTime = 1;
    public float activeTimeOfButton = 5.0f;

    // Current Button
    public Button m_targetButton;

    public GameObject[] m_spreadButtons;
    public UnityEvent m_updateCallback;

    /// <summary>
    /// Guards OpenButtons and CloseButtons; OnEnable hides the group only while this is true.
    /// </summary>
    private bool m_bOpened = false;
    private bool m_pressed = false;
    private float m_openedTime = 0.0f;
    private int m_pressButtonCount;
    /// <summary>
    /// Time.time of the first tap in the current two-second tap window.
    /// </summary>
    private float m_timeTermOfUpgradeButton;
    private float m_pressTimeOfUpgradeButton;

    public bool isOpenByPressButton = false;

    void Awake() {
    }

    void OnEnable() {
        CloseButtons();
    }

    void Update() {
        if (m_pressed) {
            m_pressTimeOfUpgradeButton += Time.deltaTime;
            
            // OpenButtons restarts the open timer on every frame of the hold, so the group stays
            // open for as long as it is held.
            if (m_pressTimeOfUpgradeButton > requirePressButtonTime) {
                isOpenByPressButton = true;
                OpenButtons();
            }
        }

        if (m_bOpened) {
            m_openedTime += Time.deltaTime;
            if (m_openedTime > activeTimeOfButton)
                CloseButtons();
        }
    }

    public void OnCloseButton() {
        CloseButtons();
    }

    public void OnUpdateOpenedTime() {
        m_openedTime = 0.0f;
    }

    public void InitPressButtonCount() {
        m_pressButtonCount = 0;
    }

    #region EventSystems methods
    /// <summary>
    /// A non-interactable target ignores down, and its up only ends a held press, so a press that
    /// began while disabled is never counted.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        if (m_targetButton != null && m_targetButton.interactable == false) {
            return;
        }

        isOpenByPressButton = false;
        m_pressed = true;
        m_pressTimeOfUpgradeButton = 0.0f;
    }

    public void OnPointerUp(PointerEventData eventData) {
        if (m_targetButton != null && m_targetButton.interactable == false) {
            m_pressed = false;
            return;
        }

        m_pressTimeOfUpgradeButton = 0.0f;

        // Example: taps released at 10.0 s and 11.2 s. The first starts a window at 10.0 with
        // count 1. The second comes 1.2 s later, raises the count to 2 and opens the group. Later
        // taps do not move the window start.
        if (Time.time - m_timeTermOfUpgradeButton > 2.0f) {
            m_timeTermOfUpgradeButton = Time.time;
            m_pressButtonCount = 1;
        } else {
            m_pressButtonCount++;
            if (m_pressButtonCount >= 2) {
                OpenButtons();
            }
        }
        
        m_pressed = false;
    }
    #endregion

    void OpenButtons() {
        m_openedTime = 0.0f;

        if (m_bOpened)
            return;

        m_bOpened = true;
        for (int i = 0; i < m_spreadButtons.Length; i++)
            m_spreadButtons[i].gameObject.SetActive(true);

        if (m_updateCallback != null)
            m_updateCallback.Invoke();
    }

    void CloseButtons() {
        if (m_bOpened == false)
            return;

        m_bOpened = false;
        for (int i = 0; i < m_spreadButtons.Length; i++)
            m_spreadButtons[i].gameObject.SetActive(false);
    }
}
