/*
 * Chooses a crystal amount by powers of ten and adds it through the crystal resource, tagged with
 * the InPlay source.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICheatCrystal : MonoBehaviour
{
    #region serializedfield variable
    public Text crystalText;
    #endregion

    #region normal variabke
    private int crystal = 1;
    #endregion

    #region button event handle
    public void OnIncreaseCrystal()
    {
        // Cycles 1, 10, … up to 1000000. The next press would reach 10000000, which is over the
        // limit, so it resets to 1.
        crystal *= 10;
        if (crystal > 1000000)
            crystal = 1;
        crystalText.text = crystal.ToString();
    }

    public void OnGetCrystal()
    {
        BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, crystal);
    }
    #endregion
}
