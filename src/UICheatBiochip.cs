/*
 * Picks a biochip amount by powers of ten and adds it to the saved implant bioChip total when the
 * grant button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class UICheatBiochip : MonoBehaviour
{
    #region serializedfield variable
    public Text biochipText;
    #endregion

    #region normal variabke
    private int biochip = 1;
    #endregion
    #region button event handle
    public void OnIncreaseBiochip()
    {
        // Steps 1, 10, … up to 100000000. The next press gives 1000000000, which exceeds the limit
        // and wraps back to 1.
        biochip *= 10;
        if (biochip > 100000000)
            biochip = 1;
        biochipText.text = biochip.ToString();
    }

    public void OnGetBiochip()
    {
        BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip += biochip;
    }
    #endregion
}
