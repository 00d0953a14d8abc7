using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// Answers the asset bundle for a bundle name (the first folder of an asset path, lowercased) and the name
    /// of an asset inside a bundle.
    /// </summary>
    public class AssetBundleManager
    {
        private static AssetBundleManager mInstance = null;

        public static AssetBundleManager Instance
        {
            get
            {
                if (mInstance == null)
                    mInstance = new AssetBundleManager();
                return mInstance;
            }
        }

        /// <summary>
        /// This build ships no asset bundles (BlAssetBundleDataLoader answers null as well), so there is never a
        /// bundle: PrefabLoader then loads from Resources and PrefabLoaderAsyncManager skips the node.
        /// </summary>
        public AssetBundle GetAssetBundle(string bundleName)
        {
            return null;
        }

        /// <summary>
        /// The asset's path when the bundle holds it, otherwise null (logged when logIfMissing).
        /// </summary>
        public static string GetPathFromAssetBundle(AssetBundle assetBundle, string assetPath, bool logIfMissing)
        {
            if (assetBundle != null && assetBundle.LoadAsset(assetPath) != null)
                return assetPath;

            if (logIfMissing)
                Debug.LogWarningFormat("[AssetBundleManager] {0} not found in bundle", assetPath);
            return null;
        }
    }
}
