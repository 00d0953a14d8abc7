/*
 * Resolves which patch version each asset bundle should be fetched at, and loads CSV text assets
 * from a downloaded bundle, falling back to a local resource. A persistent single instance holds a
 * map from bundle name to patch number, which MakeIndividualAssetBundleVersions fills from the
 * patch table. Until that map is built, version lookups return -1. The last version that loaded
 * successfully is kept in PlayerPrefs, so it can be retried when a newer download fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class AssetBundleHelper : MonoBehaviour
{
	private Dictionary<string, int> assetBundleVersionDic = new Dictionary<string, int>();
	private static AssetBundleHelper instance;
	public static AssetBundleHelper Instance
	{
		get
		{
			// Creates a host GameObject on first access; its Awake registers the new component as
			// the instance.
			if (!instance)
			{
				instance = new GameObject("AssetBundleHelper").AddComponent(typeof(AssetBundleHelper)) as AssetBundleHelper;
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this);
		}
		else if (this != instance)
		{
			Destroy(gameObject);
		}
	}

	public void MakeIndividualAssetBundleVersions(List<PatchTableDataTableRecord> recordList)
	{
		// Sorting ascending and then looping backwards visits the newest patches first, so a
		// bundle listed in patches 3 and 5 is recorded with 5. The caller's list is reordered in
		// place.
		recordList.Sort((PatchTableDataTableRecord record1, PatchTableDataTableRecord record2) =>
		{
			return record1.PatchNumber.CompareTo(record2.PatchNumber);
		});//ensure recent patches

		List<string> madeList = new List<string>();

		for (int i = recordList.Count - 1; i >= 0; --i)
		{
			List<string> assetBundles = recordList[i].ChangedAssetBundles;
			for (int j = 0; j < assetBundles.Count; ++j)
			{
				if (!madeList.Contains(assetBundles[j]))
				{
					string key = MKUtils.AdjustPatchString(assetBundles[j]);

					// An existing key is never overwritten, so values stored by an earlier call
					// win over later ones.
					if (!assetBundleVersionDic.ContainsKey(key))
					{
						assetBundleVersionDic.Add(key, recordList[i].PatchNumber);
					}
					madeList.Add(assetBundles[j]);
				}
			}
		}
	}

	public int GetAssetBundleVersionFromPatchTable(string assetBundleName)
	{
		string key = Path.GetFileNameWithoutExtension(assetBundleName).ToLower();

		if (assetBundleVersionDic.ContainsKey(key))
		{
			return assetBundleVersionDic[key];
		}
		else
		{
			return -1;
		}
	}

	public IEnumerator LoadCSV(string assetBundleName, int version, System.Action<TextAsset> callback)
	{
		if (string.IsNullOrEmpty(assetBundleName))
		{
			yield break;
		}

		TextAsset csvTextAsset = null;

		// A negative version asks for the patch-table lookup.
		if (version < 0)
		{
			version = GetAssetBundleVersionFromPatchTable(assetBundleName);
		}
		if (version > PatchInfo.EmbededPatchNumber)
		{
			yield return StartCoroutine(LoadAssetFromAssetBundle(assetBundleName, version, true, (loadedObject) =>
			{
				csvTextAsset = loadedObject as TextAsset;
			}));

			if (csvTextAsset != null)
			{
				PlayerPrefs.SetInt(assetBundleName, version);
			}
			else
			{
				// If the download fails, retry with the last version that loaded, stored under the
				// bundle name.
				if (PlayerPrefs.HasKey(assetBundleName))
				{
					yield return StartCoroutine(LoadAssetFromAssetBundle(assetBundleName, PlayerPrefs.GetInt(assetBundleName), true, (loadedObject) =>
					{
						csvTextAsset = loadedObject as TextAsset;
					}));
				}
			}
		}

		if (csvTextAsset == null)
		{
			csvTextAsset = Load<TextAsset>(assetBundleName);
		}

		// The callback may receive null when every source fails. An empty name ends the routine
		// without calling it at all.
		callback(csvTextAsset);
	}

	private IEnumerator LoadAssetFromAssetBundle(string assetBundleName, int version, bool useCache, System.Action<Object> callback)
	{
		string targetUrl = new System.Text.StringBuilder(PatchInfo.PatchServerURL).Append("/").Append(PatchInfo.EmbededPatchFolderNumber).Append("/")
			.Append(GetPlatformName()).Append("/").Append(assetBundleName).Append(".assetbundle")
			.ToString().ToLower();

		WWW www;
		if (useCache)
		{
			www = WWW.LoadFromCacheOrDownload(targetUrl, version);
		}
		else
		{
			www = new WWW(targetUrl);
		}

		yield return www;

		if (www.error != null || www.assetBundle == null)
		{
			callback(null);
			yield break;
		}

		AssetBundle loadedAssetBundle = www.assetBundle;
		Object loadedAsset = loadedAssetBundle.LoadAsset(Path.GetFileNameWithoutExtension(assetBundleName));
		loadedAssetBundle.Unload(false);
		callback(loadedAsset);
	}

	T Load<T>(string assetBundleName) where T : UnityEngine.Object
	{
		// Strips everything from the first dot, so "Dir/Foo.csv" becomes "Dir/Foo". The name must
		// contain a dot.
		return Resources.Load(assetBundleName.Substring(0, assetBundleName.IndexOf(".")), typeof(T)) as T;
	}

	string GetPlatformName()
	{
		return "android";
	}
}
