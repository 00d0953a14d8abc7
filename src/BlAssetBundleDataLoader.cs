/*
 * Asset-bundle slot in the loader chain, reached through a shared singleton. It loads nothing,
 * gives no path and reports every file as absent.
 */
using UnityEngine;

public class BlAssetBundleDataLoader : BlDataLoader {
    static public BlAssetBundleDataLoader Instance { get { return VelmeTo.BlSingletonNoneObject<BlAssetBundleDataLoader>.Instance ; } }

    public override Object Load (string fileName) {
        return null;
    }

    public override string AbsolutePath (string fileName) {
        return null;
    }

    public override bool IsExist(string resourceFileName) {
        return false;
    }
}
