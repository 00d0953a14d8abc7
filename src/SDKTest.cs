/*
 * Shows a TGSDK ad and restores game state when it ends. GoShowAD pauses all sound and registers
 * the close and reward callbacks. AdClose resumes sound and forces portrait orientation, and
 * AdRewardSuccess moves the player state from 0 to 1 before doing the same cleanup.
 */
using UnityEngine;
using Together;
using System;

public class SDKTest : MonoBehaviour {

	public void AdClose(String msg)
	{
		BlSoundManager.Instance.UnPauseAll();
		Screen.orientation = ScreenOrientation.Portrait;
	}
	
	public void AdRewardSuccess(String msg)
	{
		if (BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.playerState == 0)
		{
			BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetPlayerState(1);
		}
		AdClose(String.Empty);
	}
	
	public void GoShowAD()
	{
		// Returns before pausing sound when no ad is ready, so the game is never left muted
		// without a close callback to resume it.
		if(!TGSDK.CouldShowAd("TGSDK_SCENE_ID_PLACEHOLDER"))
		{
			Debug.Log("[TGSDK] Ad not ready");
			return;
		}
		string url = TGSDK.GetCPImagePath("TGSDK_SCENE_ID_PLACEHOLDER");
		if (url != null)
		{
			TGSDK.ShowCPView("TGSDK_SCENE_ID_PLACEHOLDER");
			TGSDK.ReportCPClose("TGSDK_SCENE_ID_PLACEHOLDER");
		}
		
		BlSoundManager.Instance.PauseAll();
		TGSDK.AdCloseCallback = AdClose;
		TGSDK.AdRewardSuccessCallback = AdRewardSuccess;
		TGSDK.ShowAd("TGSDK_SCENE_ID_PLACEHOLDER");
	}
}
