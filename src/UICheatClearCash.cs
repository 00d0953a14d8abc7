/*
 * Clears Unity's asset cache and deletes every PlayerPrefs key.
 */
using UnityEngine;

public class UICheatClearCash : MonoBehaviour
{
    public void OnClearCach()
    {
        Caching.CleanCache();
        PlayerPrefs.DeleteAll();
    }
}
