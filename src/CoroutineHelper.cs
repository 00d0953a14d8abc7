/*
 * Lets code that is not a MonoBehaviour start and stop coroutines by forwarding every call to a
 * hidden runner component.
 */
using UnityEngine;
using System.Collections;

public class CoroutineHelper
{
	protected static CoroutineHelper instance = null;
	// singleton
	public static CoroutineHelper Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new CoroutineHelper();
			}
			return instance;
		}
	}

	private class CoroutineRunner : MonoBehaviour
	{
	}

	/// <summary>
	/// Created when the lazy singleton is first constructed, so the first Instance access adds a
	/// GameObject named CoroutineManager to the scene.
	/// </summary>
	private MonoBehaviour monobehavior = new GameObject("CoroutineManager").AddComponent<CoroutineRunner>();

	public Coroutine StartCoroutine(string methodName)
	{
		return monobehavior.StartCoroutine(methodName);
	}

	public Coroutine StartCoroutine(string methodName, object value)
	{
		return monobehavior.StartCoroutine(methodName, value);
	}

	public Coroutine StartCoroutine(IEnumerator routine)
	{
		return monobehavior.StartCoroutine(routine);
	}

	/// <summary>
	/// Same as the IEnumerator overload.
	/// </summary>
	public Coroutine StartCoroutine_Auto(IEnumerator routine)
	{
		return monobehavior.StartCoroutine(routine);
	}

	public void StopAllCoroutines()
	{
		monobehavior.StopAllCoroutines();
	}

	/// <summary>
	/// Stop calls affect only coroutines that were started through this runner.
	/// </summary>
	public void StopCoroutine(Coroutine routine)
	{
		monobehavior.StopCoroutine(routine);
	}

	public void StopCoroutine(IEnumerator routine)
	{
		monobehavior.StopCoroutine(routine);
	}

	public void StopCoroutine(string methodName)
	{
		monobehavior.StopCoroutine(methodName);
	}
}
