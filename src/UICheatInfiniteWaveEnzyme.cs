/*
 * Works out ten times the enzyme reward for the saved tier and wave. It shows that amount in
 * exponent form and adds it to the enzyme resource on request. The amount is computed in OnEnable,
 * stored in a field, and granted by the button handler.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class UICheatInfiniteWaveEnzyme : MonoBehaviour
{
    #region serialized variable
    public Text tenTimesClearWaveText;
    #endregion

    #region normal variable
    private double tenTimesClearWaveEnzyme = 0;
    #endregion

    #region MonoBehaviour function
    private void OnEnable()
    {
        // The amount is computed only when the panel is enabled. If the tier or wave changes while
        // it stays open, the grant still uses the stored value.
        tenTimesClearWaveEnzyme = ZombieWaveManagerController.TotalRewardEnzyme((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier, (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave) * 10;
        double displayEnzyme = 0;
        int addExp = 0;
        // The value is split into a display mantissa and an extra exponent for the label only. The
        // grant below adds the full unsplit value.
        CurrencyHelper.GetTotalCurrencyToExponential(tenTimesClearWaveEnzyme, out displayEnzyme, out addExp);
        tenTimesClearWaveText.text = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(displayEnzyme, addExp);
    }
    #endregion

    #region button event handle
    public void OnGetTenTimesClearEnzyme()
    {
        BlSingleton<GameSaveDataManager>.Instance.resource.enzyme += tenTimesClearWaveEnzyme;
    }
    #endregion
}
