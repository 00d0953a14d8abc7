/*
 * Replaces a placeholder object with an instance of a prefab named after it, then destroys the
 * placeholder. The prefab path is prefabPath joined with the object's name. LoadPrefab loads it
 * synchronously through ResourceManager. LoadPrefabABAsync starts an asset-bundle request, and
 * whoever awaits it passes the asset to InstanceAndReplace.
 */
using UnityEngine;

namespace RENNOTIA
{
	[DisallowMultipleComponent]
	[AddComponentMenu("RENNOTIA/Prefab Loader")]
	public class PrefabLoader : MonoBehaviour
	{
        public string prefabPath = null;

		/// <summary>
		/// Set by LoadPrefabABAsync; while it is non-null, LoadPrefab skips its own load and
		/// returns null.
		/// </summary>
		AssetBundleRequest asyncABReq = null;

        public bool editorOnly;
		public bool autoLoad;

		void Start() 
		{
			if (autoLoad)
				LoadPrefab();
		}

        public GameObject InstanceAndReplace(GameObject go)
        {
            if (go == null)
            {
                Debug.LogErrorFormat("[PrefabLoader] {0} not found", gameObject.name);
                return null;
            }

			GameObject newObject = null;
            newObject = GameObject.Instantiate(go);
            if (newObject == null)
            {
                Debug.LogErrorFormat("[PrefabLoader] {0} cannot be instantiated", go.name);
                return null;
            }
            // Instantiate appends "(Clone)", so the prefab's own name is restored.
            newObject.name = go.name;

			// Parenting with worldPositionStays false keeps the prefab's own local transform
			// values under the placeholder's parent, and copying the sibling index puts the
			// instance in the placeholder's slot; with no parent it stays at the scene root.
			if (transform.parent != null)
                newObject.transform.SetParent(transform.parent, false);
            newObject.transform.SetSiblingIndex(transform.GetSiblingIndex());

            var setting = newObject.GetComponentsInChildren<RENNOTIA.Lightmap.MeshLightmapSetting>(true);
            for (int i = setting.Length - 1; i >= 0; i--)
                setting[i].ApplySettings(Application.isPlaying);

            // Destroys the placeholder and this component at once, so a Unity null check on this
            // loader reads true afterwards.
            DestroyImmediate(gameObject);
            return newObject;
        }

		public AssetBundleRequest LoadPrefabABAsync()
		{
            string prefabFullPath = gameObject.name;
            if (prefabPath != null && prefabPath.Length > 0)
            {
                prefabFullPath = prefabPath + "/" + prefabFullPath;
            }

            // The first path segment, lowercased, names the bundle: prefabPath "UI/Shop" and name
            // "Panel" give "UI/Shop/Panel" and bundle "ui". With no prefabPath and no slash in the
            // name, null is returned.
            int indexOfFirstSlash = prefabFullPath.IndexOf('/');
            if (indexOfFirstSlash < 0)
                return null;
            string assetFirstPath = prefabFullPath.Substring(0, indexOfFirstSlash).ToLower();

            AssetBundle assetBundle = AssetBundleManager.Instance.GetAssetBundle(assetFirstPath);
            if (assetBundle == null)
                return null;

            prefabFullPath = AssetBundleManager.GetPathFromAssetBundle(assetBundle, prefabFullPath, true);
            if (prefabFullPath == null)
                return null;

            asyncABReq = assetBundle.LoadAssetAsync(prefabFullPath);

            return asyncABReq;
		}

        public GameObject LoadPrefab()
        {
            string prefabFullPath = gameObject.name;
            if (prefabPath != null && prefabPath.Length > 0)
            {
                prefabFullPath = prefabPath + "/" + prefabFullPath;
            }

            GameObject prefab = null;

            if (asyncABReq != null)
            {
                Debug.LogWarningFormat("[PrefabLoader] skipping async assetbundle load {0}", this.name);
            }
            else
            {
                prefab = ResourceManager.Instance.LoadWithoutCache<GameObject>(prefabFullPath, true);
            }

            if (prefab == null)
                return null;

            return InstanceAndReplace(prefab);
        }

	}
}
