/*
 * Holds the auto-tap cheat panel's two Text labels and its state fields: a flag starting false and
 * a per-second count starting at 1. It also exposes button handlers for toggling and adjusting the
 * tap time.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class UICheatAutoTap : MonoBehaviour
{
    #region serializeField variable
    public Text autoTapText;
    public Text autoTapTimeText;
    #endregion

    #region normal variable
    /// <summary>
    /// These defaults give the panel's starting state of off, at one tap per second.
    /// </summary>
    private bool autoTapping = false;
    private int autoTapCountPerSecond = 1;
    #endregion

    #region MonoBehaviour function
    private void Start()
    {
    }
    #endregion

    #region button event handle
    public void OnSetAutoTap()
    {
    }

    public void OnAutoTapTimeUp()
    {
    }

    public void OnAutoTapTimeDown()
    {
    }
    #endregion
}
