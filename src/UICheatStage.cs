/*
 * Chooses a tier step in tens, from 10 to 300. It then moves the saved stage forward by that many
 * tiers at wave 10 in the normal boss state and asks the scene to prepare the next wave.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICheatStage : MonoBehaviour
{
    #region serializeField
    public Text stageText;
    #endregion
    #region normal variable
    private int stage = 10;
    #endregion

    #region button event handle
    public void OnIncreaseTier()
    {
        stage += 10;
        // The step runs 10, 20, … up to 300, and the press after 300 wraps back to 10.
        if (stage > 300)
            stage = 10;
        stageText.text = stage.ToString();
    }

    public void OnMoveTier()
    {
        // The step is added to the current tier, so this is a relative jump: from tier 50 with a
        // step of 20 it lands on 70.
        BlSingleton<GameSaveDataManager>.Instance.stage.currentTier += stage;
        BlSingleton<GameSaveDataManager>.Instance.stage.currentWave = 10;
        BlSingleton<GameSaveDataManager>.Instance.stage.bossState = GameSaveDataStage.BossState.Normal;
        // PrepareNextWave runs only after the tier, wave and boss state are written, so it sees
        // the new values.
        TZSceneHelper.Scene().PrepareNextWave(true);
    }
    #endregion

}
