/*
 * On Android only, fetches the current Unity activity and passes it to an InitASSdk call on a
 * newly created Java library object; other platforms do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class NativSDK : MonoBehaviour
{
    public Text text;
    void Start()
    {
        if (Application.platform ==  RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject script = new AndroidJavaObject("com.aishan.tangz.aishanlibrary.MainActivity");
            script.Call<string>("InitASSdk",activity);
        }
    }
}
