using System.Collections.Generic;
using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// Loads assets from Resources by path. LoadFromCache keeps what it loaded (clips asked for again and
    /// again); LoadWithoutCache hands the asset on and keeps nothing.
    /// </summary>
    public class ResourceManager
    {
        private static ResourceManager mInstance = null;
        private Dictionary<string, Object> mCache = new Dictionary<string, Object>();

        public static ResourceManager Instance
        {
            get
            {
                if (mInstance == null)
                    mInstance = new ResourceManager();
                return mInstance;
            }
        }

        public T LoadFromCache<T>(string path) where T : Object
        {
            Object cached;
            if (mCache.TryGetValue(path, out cached) && cached != null)
                return cached as T;

            // A miss is not cached, so an asset added later is still found; the caller reports the miss.
            T asset = LoadWithoutCache<T>(path, false);
            if (asset != null)
                mCache[path] = asset;
            return asset;
        }

        public T LoadWithoutCache<T>(string path, bool logIfMissing) where T : Object
        {
            T asset = Resources.Load<T>(path);
            if (asset == null && logIfMissing)
                Debug.LogWarningFormat("[ResourceManager] {0} not found", path);
            return asset;
        }
    }
}
