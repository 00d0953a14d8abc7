// Stand-in for the AppsFlyer SDK (attribution): every call only logs.
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { Log("setAppsFlyerKey " + key); }
    public static void setAppID(string appId) { Log("setAppID " + appId); }
    public static void init(string devKey, string callbackObject) { Log("init " + devKey + " " + callbackObject); }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Log("trackRichEvent " + eventName + " {" + (eventValues == null ? "" : string.Join(", ", eventValues.Select(kv => kv.Key + "=" + kv.Value))) + "}");
    }

    private static void Log(string message) { UnityEngine.Debug.Log("[AppsFlyer stand-in] " + message); }
}
