/*
 * Editor settings asset holding the asset-bundle mode, preprocessing flags for textures and
 * models, a list of file extensions to ignore, and fixed project paths. ignoreThisFile tests a
 * path's extension against that list and optionally .meta, and PrefabInSGResources builds a prefab
 * asset path under SGResourcesPath.
 */
using System;
using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// Object to store various data for editor
    /// </summary>
    public class SGConfig : ScriptableObject
    {
        public enum AssetBundleInEditorStatus
        {
            Disable = 0,
            Enable = 1,
            LocalSimulation = 2,
        }

        public AssetBundleInEditorStatus AssetBundleInEditor;

        // preprocesss settings
        public bool texturePreProcess = true;
        public bool textureReadWrite = false;
        public bool textureMipmap = false;

        public bool modelPreProcess = true;
        public bool modelReadWrite = false;
        public bool modelTangentNone = true;
        public bool modelBlendShape = false;
        public bool modelRigNone = true;
        public bool modelOptimizeGameObject = true;
        public bool modelAnimationNone = true;
        public bool modelLightmapUV = false;
        public bool modelImportMaterial = false;

        /// <summary>
        /// Compared case-insensitively by ignoreThisFile, so ".DS_Store" matches "foo/.ds_store".
        /// </summary>
        public string[] extensionsToIgnore = new string[] { ".DS_Store", ".git", ".gitignore", ".tpsheet", ".xlsx" };

        public bool ignoreThisFile(string path, bool ignoreMeta = true)
        {
            bool result = false;
            path = path.ToLower();

            // The extension includes the dot. A path with none, such as "Assets/readme", is never
            // ignored, even with ignoreMeta set.
            string extension = System.IO.Path.GetExtension(path).ToLower();
            if (string.IsNullOrEmpty(extension))
                return false;

            foreach (string e in extensionsToIgnore)
            {
                if (extension.Equals(e.ToLower()))
                {
                    result = true;
                    break;
                }
            }

            // ".meta" is ignored only while ignoreMeta is true; with false it passes unless the
            // list names it.
            if (ignoreMeta && extension.Equals(".meta"))
            {
                result = true;
            }

            return result;
        }

        public const string SGResourcesPath = "Assets/SGResources";
        public const string AssetBundlePath = "AssetBundles";
        public const string SDKPath = "SDK";
        public const string PluginsPath = "Assets/Plugins";
        public const string SDKFilePath = PluginsPath + "/SDK.json";

        [SerializeField]
        private string SearchPath = SGResourcesPath;

        /// <summary>
        /// Get prefab full path in "SGResources"
        /// </summary>
        public static string PrefabInSGResources(string path)
        {
            // "UI/Panel" gives "Assets/SGResources/UI/Panel.prefab"; an argument that already ends
            // in ".prefab" gets the extension twice.
            return SGResourcesPath + "/" + path + ".prefab";

        }
		
		public static string GetVersion ()
		{
			return Application.version;
		}
	}
}
