using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class UICheatDataReset : MonoBehaviour
{
    /// <summary>
    /// When true, the cloud user ID survives the reset and a sync is flagged.
    /// </summary>
    private bool refreshFirstSaveTime = false;
    [SerializeField]
    private Text refreshOnOffText;

    private void Awake()
    {
        // Shows the initial flag state (False) on the label.
        refreshOnOffText.text = refreshFirstSaveTime.ToString();
    }

    public void OnRefreshSaveTime()
    {
        refreshFirstSaveTime = !refreshFirstSaveTime;
        refreshOnOffText.text = refreshFirstSaveTime.ToString();
    }

    /// <summary>
    /// Wipes the save and statistics, rebuilds the data managers, saves the fresh files, then
    /// reloads from SceneAwaken.
    /// </summary>
    public void OnDataReset()
    {
        // GNB updates are stopped before the data underneath is wiped.
        if (BlSingleton<UILayerController>.Instance.GNBController != null)
            BlSingleton<UILayerController>.Instance.GNBController.EnableGNBUpdate = false;

        //해당 데이터는 AWAKEN 씬에서 파일에서 로딩이 다시 되므로 미리 데이터 값을 리소스에 보관하고 다시 파일매니저에서 데이터를 읽어 설정해야한다.
        BlSingleton<TutorialManager>.Instance.Reset();

        BlSoundManager sm = BlSoundManager.Instance;
        sm.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav");

        //오프라인 효율 UI를 강제로 지워야함(하고 있었을 경우 null일것이다,,,그럼 지울 필요도 없다.)
        BlSingleton<OfflineController>.Instance.RemoveUIOfflineEnzyme();

        // The cloud user ID must be read before FileInitialize clears the save.
        string userID = string.Empty;
        if( refreshFirstSaveTime )
        {
            // Reset은 갖고있어야함.
            userID = BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID;
        }

        // Resets the save data. The free-ticket call and the statistics reset follow it, so they
        // work on fresh data.
        BlSingleton<GameSaveDataManager>.Instance.FileInitialize();
        // 리셋으로 더 이상 튜토리얼을 진행할 수 없으므로 Reset이 되었을 시 튜토리얼용 프리티켓을 지급하지 않는다.
        BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.GetFirstFreeTicketGift();
        BlSingleton<StatisticsDataManager>.Instance.FileInitialize();

        // Reloads the GNB data and the mine factory from the freshly initialised save.
        BlSingleton<GNBDataManager>.Instance.ReLoadAllData();
        BlSingleton<UIMineFactoryManager>.Instance.Initialize();

        // Restores the kept cloud user ID after the reload and marks the data for synchronisation.
        if ( refreshFirstSaveTime )
        {
            BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID = userID;
            BlSingleton<GameSaveDataManager>.Instance.systemInfo.bSynchronizeData = true;
        }

        // Both files are written before the scene load, so SceneAwaken reads the reset data.
        BlSingleton<GameSaveDataManager>.Instance.FileSave();
        BlSingleton<StatisticsDataManager>.Instance.FileSave();

        TZSceneHelper.Scene().ReleaseMemoryForSceneReLoad();
        BlSingleton<UINotificationManager>.Instance.ResetAllObject();
        SceneManager.LoadScene("SceneAwaken");
    }
}
