/*
 * Pairs a patch number with its changed asset bundle names; setters are private, but the list
 * itself stays mutable.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatchTableDataTableRecord
{
    public PatchTableDataTableRecord(int assetBundleVersion, List<string> changedBundles)
    {
        this.PatchNumber = assetBundleVersion;
        this.ChangedAssetBundles = changedBundles;
    }

    public int PatchNumber { get; private set; }
    public List<string> ChangedAssetBundles { get; private set; }

    public void Log()
    {
    }
}
