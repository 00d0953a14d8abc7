/*
 * Keeps a pool of coin objects under the key "BattleDynamicEnzyme" in
 * BlGameObjectMemoryPoolManager. Initialize registers one prefab instance as the pooled original
 * and cycles minimumCloneTarget clones through the pool. Request tops the count up if needed and
 * hands out an activated object by key. Reset zeroes cloneCount and drops the original, so the
 * next Request rebuilds the original through AddClone.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// コインメモリープールマネージャー.
/// </summary>
public class DynamicCoinMemoryPoolManager : BlSingleton<DynamicCoinMemoryPoolManager>
{
	/// <summary>
	/// コインのプレファブ.
	/// </summary>
	public GameObject dynamicCoinPrefab;

	/// <summary>
	/// コインのスプライト群.
	/// </summary>
	public Sprite[] spriteArray;

	/// <summary>
	/// 酵素原本のスケール.
	/// </summary>
	/// <value>The coin original scale.</value>
	[System.NonSerialized]
	public Vector3 coinOriginalScale;

	/// <summary>
	/// 酵素原本のレイヤー名.
	/// </summary>
	/// <value>The name of the original layer.</value>
	[System.NonSerialized]
	public string originalLayerName;

	/// <summary>
	/// 酵素原本.
	/// </summary>
	GameObject originalObject;

	/// <summary>
	/// クローン数.
	/// </summary>
	[System.NonSerialized]
	public int cloneCount;

	/// <summary>
	/// クローン最小数.
	/// </summary>
	int minimumCloneTarget = 90;

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="dynamicCoinPrefab">Dynamic coin prefab.</param>
	/// <param name="spriteArray">Sprite array.</param>
	public void Initialize(GameObject dynamicCoinPrefab, Sprite[] spriteArray)
	{
		this.dynamicCoinPrefab = dynamicCoinPrefab;
		this.spriteArray = spriteArray;

		// When the key already exists, the pool is left as it is and only cloneCount is set below.
		if (BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists("BattleDynamicEnzyme") == false) {
			var gameobject = GameObject.Instantiate(this.dynamicCoinPrefab);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(gameobject, "BattleDynamicEnzyme", true);
			coinOriginalScale = gameobject.transform.localScale;
			originalLayerName = gameobject.GetComponentInChildren<SpriteRenderer>().sortingLayerName;
			originalObject = gameobject;
			List<GameObject> gameObjectList = new List<GameObject>();
			// All clones stay in the list until this loop ends, so none is handed back while the
			// 90 requests run.
			for (int i = minimumCloneTarget; i > 0; i--) {
				GameObject clone = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(gameobject);
				gameObjectList.Add(clone);
			}
			int listCount = gameObjectList.Count;
			for (int i = 0; i < listCount; i++) {
				BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(gameObjectList[i]);
			}
			// The registered original stays inactive; objects given out are activated in Request
			// instead.
			gameobject.SetActive(false);
		}

		cloneCount = minimumCloneTarget;
	}

	/// <summary>
	/// リクエスト.
	/// </summary>
	public GameObject Request()
	{
		// After Reset, cloneCount is 0, so each Request adds two clones. The first of these
		// rebuilds the original, and 45 requests bring the count back to 90.
		if (cloneCount < minimumCloneTarget) {
			AddClone();
			AddClone();
		}

		var dynamicCoinEnzyme = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request("BattleDynamicEnzyme");
		dynamicCoinEnzyme.SetActive(true);

		return dynamicCoinEnzyme;
	}

	/// <summary>
	/// クローンの追加.
	/// </summary>
	void AddClone()
	{
		// A zero count means Reset dropped the original, or Initialize never ran, so a fresh
		// instance is registered before cloning from it.
		if (cloneCount == 0) {
			var gameobject = GameObject.Instantiate(dynamicCoinPrefab);
			BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(gameobject, "BattleDynamicEnzyme", true);
			coinOriginalScale = gameobject.transform.localScale;
			originalLayerName = gameobject.GetComponentInChildren<SpriteRenderer>().sortingLayerName;
			originalObject = gameobject;
			originalObject.SetActive(false);
		}
		GameObject clone = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(originalObject);
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(clone);
		cloneCount++;
	}

	/// <summary>
	/// リセット.
	/// </summary>
	public void Reset()
	{
		originalObject = null;
		cloneCount = 0;
	}
}
