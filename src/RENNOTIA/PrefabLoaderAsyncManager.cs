/*
 * Walks transform hierarchies one node per short wait, swapping each PrefabLoader it meets for its
 * asset-bundle prefab and then continuing into the new object's children, so nested placeholders
 * load in turn. Nodes from the nodes array seed one queue at Start; PutIntoQueue adds nodes to a
 * second queue that is checked first on every step and can attach a callback receiving the node's
 * final transform. A coroutine does the work after startupDelay, and PutIntoQueue starts it again
 * when running is false.
 */
using UnityEngine;
using System;
using System.Collections;

using System.Collections.Generic;

namespace RENNOTIA
{
	[DisallowMultipleComponent]
	[AddComponentMenu("RENNOTIA/Prefab Loader Async Manager")]
	public class PrefabLoaderAsyncManager : MonoBehaviour
	{
		public Transform[] nodes;

		bool running = false;

		[Range(1f, 10f)]
		public float startupDelay = 3f;

		[Range(0.001f, 0.5f)]
		public float intervalDelay = 0.1f; // 微延遲，避免遊戲短暫卡頓

		/// <summary>
		/// Despite its name this is FIFO, so the walk is breadth-first: each node's children go
		/// behind everything already queued.
		/// </summary>
		Queue<Transform> stack = new Queue<Transform>();
		Queue<Transform> priorityList = new Queue<Transform>();
		Dictionary<Transform, Action<Transform>> callbacks = 
			new Dictionary<Transform, Action<Transform>>();

		void Start() 
		{
			for (int i = 0; i < nodes.Length; i++) 
			{
				if (nodes[i] == null)
					continue;

				stack.Enqueue(nodes[i]);
			}

			StartCoroutine(iterator());
		}

		public void PutIntoQueue(Transform t, Action<Transform> callback = null)
		{
			priorityList.Enqueue(t);
			if (callback != null)
				callbacks[t] = callback;

			if (!running)
			{
				// A restart skips the startup wait, and the value stays 0 for later restarts.
				startupDelay = 0f;
				StartCoroutine(iterator());
			}
		}

		private IEnumerator iterator() 
		{
			// delay for waiting the First Image Displayed
			yield return new WaitForSeconds(startupDelay);

			WaitForSeconds w = new WaitForSeconds(intervalDelay);
            WaitForSeconds w2 = new WaitForSeconds(1f);

            running = true;

            while (stack.Count > 0 || priorityList.Count > 0)
            {
                Transform t = null;

                if (priorityList.Count > 0)
                {
                    t = priorityList.Dequeue();
                }
                else
                {
                    t = stack.Dequeue();
                }

                // Null entries, including destroyed transforms, are skipped without waiting.
                if (t == null)
                    continue;

                Action<Transform> callback = null;
                // Removed up front so a callback fires at most once; on the paths that continue
                // below it is dropped uncalled.
                if (callbacks.TryGetValue(t, out callback))
                {
                    callbacks.Remove(t);
                }

                PrefabLoader l = t.GetComponent<PrefabLoader>();
                // Nodes without a loader, or with editorOnly set, are not replaced but still get
                // their callback and have their children queued.
                if (l != null && !l.editorOnly)
                {
                    GameObject go0 = null;

                    // A null request or a non-GameObject asset leaves go0 null, and the node is
                    // dropped along with its children and callback.
                    AssetBundleRequest req1 = l.LoadPrefabABAsync();
                    if (req1 != null)
                    {
                        yield return req1;

                        go0 = req1.asset as GameObject;
                        if (go0 == null)
                            Debug.LogWarningFormat("[PrefabLoaderAsyncManager] AB Async load fail {0}", l.name);
                    }

                    if (go0 == null)
                        continue;

                    // check parent had destoryed or not
                    if (l == null)
                    {
                        // The loader was destroyed while the request was pending, so there is
                        // nothing to replace and its subtree is not walked.
                        Debug.LogWarning("[PrefabLoaderAsyncManager] load async but instanced already, cannot continue iterator childs");
                        yield return w2;
                        continue;
                    }

                    // find callback again
                    if (callback == null && callbacks.TryGetValue(t, out callback))
                    {
                        // PutIntoQueue may have registered a callback while the load was pending.
                        callbacks.Remove(t);
                    }

                    float time = Time.realtimeSinceStartup;

                    GameObject go2 = l.InstanceAndReplace(go0);

                    time = Time.realtimeSinceStartup - time;
                    if (time > 0.1f)
                    {
                        Debug.LogWarningFormat("[PrefabLoaderAsyncManager] {0} takes {1}", go2.name, time);
                    }

                    if (go2 == null)
                        continue;

                    t = go2.transform;
                }

                if (callback != null)
                {
                    callback(t);
                }

                // Children are queued last to first: with children C0, C1, C2 the queue gets C2,
                // C1, C0.
                for (int i = t.childCount - 1; i >= 0; i--)
                {
                    stack.Enqueue(t.GetChild(i));
                }

                yield return w;
            }

            callbacks.Clear();

            running = false;
        }
    }

}
