/*
 * Supplies fixed patch settings and the applied patch number, which is read from PlayerPrefs under
 * the patch table's asset bundle name.
 */
using UnityEngine;

public class PatchInfo
{
    // Embeded Patches
    public static int EmbededPatchFolderNumber
    {
        get { return 1; }
    }

    public static int EmbededPatchTableNumber
    {
        get { return 0; }
    }

    public static int EmbededPatchNumber
    {
        get { return 18; }
    }

    // Patch Server
    public static string PatchServerURL{ get {return "http://patchserver.example/zapzombies_patch";}}

    // Store Name (Google, iOS)
    public static string StoreName { get { return "Google"; } }

    // Serial number
    public static string EmbededPatchID
    {
        get { return GameConstants.EmbededPatchID; }
    }
    public static string EmbededPatchVersion
    {
        get { return GameConstants.EmbededPatchVersion; }
    }
    public static int PatchNumber
    {
        get {
            // With no saved value the number defaults to 18, the same figure EmbededPatchNumber
            // returns.
            if (PlayerPrefs.HasKey(BlSingleton<PatchTableDataTable>.Instance.AssetBundleName)) {
                return PlayerPrefs.GetInt(BlSingleton<PatchTableDataTable>.Instance.AssetBundleName);
            }
            return 18;
        }
    }

    public static string AppliedPatchVersion
    {
        get
        {
            // String concatenation, not addition: an ID of "p" with patch number 20 yields "p20".
            return GameConstants.EmbededPatchID + PatchNumber;
        }
    }

}
