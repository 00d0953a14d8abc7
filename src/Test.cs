using UnityEngine;

public class Test : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		// Clears the remove-ads purchase flag when this object starts.
		BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasPayForRemoveAd = false;
	}
}
