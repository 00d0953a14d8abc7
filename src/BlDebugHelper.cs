/*
 * Logs format with value put into its {0} placeholder.
 */
using UnityEngine;

public class BlDebugHelper {
    public static void Log(string format, string value) {
        Debug.Log(string.Format(format, value));
    }
}
