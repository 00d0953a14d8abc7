/*
 * Gets the Android activity Unity runs in from the static currentActivity field of the UnityPlayer
 * Java class. The first read fetches it and caches it; later reads return the cached object.
 */
using UnityEngine;

public class BlAndroidPlugin {
    static private AndroidJavaObject _currentActivity = null;
    static public AndroidJavaObject currentActivity {

        get {
            if (_currentActivity == null) {
                InitCurrentActivity ();
            }
            return _currentActivity;
        }
    }

    static private void InitCurrentActivity() {
        AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        _currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
    }
}
