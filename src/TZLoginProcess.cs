/*
 * On Awake, initialises the attribution and ad SDKs with configured identifiers and preloads an
 * ad. Also offers a reset that wipes local save and statistics data and restarts from the splash
 * scene.
 */
using UnityEngine;
using System.Collections;
using Together;

public class TZLoginProcess : MonoBehaviour
{
	public UILayerButton guestLoginButton;
	public UILayerButton clearButton;
	bool isDone = true;

	void Awake()
	{
		AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID("YOUR_APP_ID");
		AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
		TGSDK.Initialize("YOUR_TGSDK_APP_ID");
		TGSDK.PreloadAd();
	}

	public IEnumerator LoginProcess()
	{
		yield return null;
	}

	public void OnRefuseButtonDown()
	{
		isDone = true;
	}

	public void OnClearAccount()
	{
		// 각 매니저 인스턴스 삭제하고 씬 다시 로드한다.
		BlSingleton<TutorialManager>.Instance.Reset();
		BlSingleton<GameSaveDataManager>.Instance.FileRemove();
		BlSingleton<GameSaveDataManager>.Instance.FileBackUpRemove();
		// Files are removed while the instances still exist, and each instance is disabled only
		// afterwards; reloading the splash scene then starts from empty data.
		BlSingleton<GameSaveDataManager>.DisableInstance();

		BlSingleton<StatisticsDataManager>.Instance.FileRemove();
		BlSingleton<StatisticsDataManager>.Instance.FileBackUpRemove();
		BlSingleton<StatisticsDataManager>.DisableInstance();

		UnityEngine.SceneManagement.SceneManager.LoadScene("SplashScene");
	}
}
