/*
 * Front door for asset lookups over the asset-bundle, Resources and streaming-assets loaders, each
 * reached as a shared singleton. The overloads without a location try the loaders one after
 * another and stop at the first hit. The overloads taking BlAssetsLocation ask a single loader.
 * Each operation uses its own lookup order, so one name can be answered by different loaders for
 * Load and for AbsolutePath.
 */
using UnityEngine;

public class BlAssetsLoader {
    static public BlAssetsLoader Instance { get { return VelmeTo.BlSingletonNoneObject<BlAssetsLoader>.Instance ; } }

    /// <summary>
    /// Tries the asset bundle, then Resources, then streaming assets, and a null result means all
    /// three missed. Given how these loaders are written, only the Resources loader can return an
    /// asset.
    /// </summary>
    public Object Load(string fileName) {
        Object asset = null;
        if (asset == null) {
            asset = BlAssetBundleDataLoader.Instance.Load (fileName);
        }
        if (asset == null) {
            asset = BlResourcesLoader.Instance.Load (fileName);
        }
        if (asset == null) {
            asset = BlStreamingAssetsLoader.Instance.Load (fileName);
        }

        return asset;
    }

    /// <summary>
    /// Only the loader for the given location is asked. A value outside the three cases falls to
    /// default and returns null without calling any loader.
    /// </summary>
    public Object Load(string fileName, BlAssetsLocation location) {
        Object asset = null;
        switch (location) {
        case BlAssetsLocation.ResourcesFolder : asset = BlResourcesLoader.Instance.Load (fileName);              break;
        case BlAssetsLocation.StreamingFolder : asset = BlStreamingAssetsLoader.Instance.Load (fileName);  break;
        case BlAssetsLocation.AssetsBundle : asset = BlAssetBundleDataLoader.Instance.Load (fileName);      break;
        default:                                                                                           break;
        }

        return asset;
    }

    /// <summary>
    /// Streaming assets are tried first, so a name listed in both tables gets the full
    /// streaming-assets path, not the Resources-relative one.
    /// </summary>
    public string AbsolutePath(string fileName) {
        string fullPath = null;
        if (fullPath == null) {
            fullPath = BlStreamingAssetsLoader.Instance.AbsolutePath (fileName);
        }
        if (fullPath == null) {
            fullPath = BlResourcesLoader.Instance.AbsolutePath (fileName);
        }
        if (fullPath == null) {
            fullPath = BlAssetBundleDataLoader.Instance.AbsolutePath (fileName);
        }

        return fullPath;
    }

    public string AbsolutePath(string fileName, BlAssetsLocation location) {
        string fullPath = null;
        switch (location) {
        case BlAssetsLocation.ResourcesFolder : fullPath = BlResourcesLoader.Instance.AbsolutePath (fileName);          break;
        case BlAssetsLocation.StreamingFolder : fullPath = BlStreamingAssetsLoader.Instance.AbsolutePath (fileName);    break;
        case BlAssetsLocation.AssetsBundle : fullPath = BlAssetBundleDataLoader.Instance.AbsolutePath (fileName);       break;
        default:                                                                                                       break;
        }

        return fullPath;
    }

    /// <summary>
    /// True as soon as the Resources, asset-bundle or streaming-assets loader lists the name,
    /// checked in that order.
    /// </summary>
    public bool IsExist(string fileName) {
        bool retVal = false;
        if (retVal == false) {
            retVal = BlResourcesLoader.Instance.IsExist (fileName);
        }
        if (retVal == false) {
            retVal = BlAssetBundleDataLoader.Instance.IsExist (fileName);
        }
        if (retVal == false) {
            retVal = BlStreamingAssetsLoader.Instance.IsExist (fileName);
        }

        return retVal;
    }

    public bool IsExist(string fileName, BlAssetsLocation location) {
        bool retVal = false;
        switch (location) {
        case BlAssetsLocation.ResourcesFolder : retVal = BlResourcesLoader.Instance.IsExist (fileName);              break;
        case BlAssetsLocation.StreamingFolder : retVal = BlStreamingAssetsLoader.Instance.IsExist (fileName);  break;
        case BlAssetsLocation.AssetsBundle : retVal = BlAssetBundleDataLoader.Instance.IsExist (fileName);      break;
        default:                                                                                              break;
        }

        return retVal;
    }
}
