/*
 * Connects to Tenjin on start, then fetches an instance again and reconnects each time the app
 * resumes from pause.
 */
using UnityEngine;

public class TenjinManager : MonoBehaviour {

	// Use this for initialization
	BaseTenjin instance;
	void Start () {
		instance = Tenjin.getInstance ("YOUR_TENJIN_API_KEY");
		instance.Connect();
    }

	void OnApplicationPause(bool pauseStatus) {

		if (pauseStatus) {
		} else {
			instance = Tenjin.getInstance ("YOUR_TENJIN_API_KEY");

			instance.Connect();
		}

	}
}
