/*
 * Keeps one Tenjin component per key in a static dictionary, creating it on first request on a
 * hidden GameObject that survives scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Tenjin
{
	public delegate void DeferredDeeplinkDelegate(Dictionary<string, string> deferredLinkData);

	private static Dictionary<string, BaseTenjin> _instances = new Dictionary<string, BaseTenjin>();

	public static BaseTenjin getInstance(string apiKey)
	{
		if (!_instances.ContainsKey(apiKey))
		{
			_instances.Add(apiKey, createTenjin(apiKey));
		}

		return _instances[apiKey];
	}

	public static BaseTenjin getInstance(string apiKey, string sharedSecret)
	{
		// The cache key joins both values with a dot, so apiKey "a" with sharedSecret "b" is
		// stored under "a.b", apart from the single-key entry for "a".
		string key = apiKey + "." + sharedSecret;

		if (!_instances.ContainsKey(key))
		{
			_instances.Add(key, createTenjin(apiKey, sharedSecret));
		}

		return _instances[key];
	}

	private static BaseTenjin createTenjin(string apiKey, string sharedSecret = null)
	{
		GameObject container = new GameObject("Tenjin");
		container.hideFlags = HideFlags.HideAndDontSave;
		GameObject.DontDestroyOnLoad(container);

		var tenjin = container.AddComponent<AndroidTenjin>();

		if (sharedSecret != null)
		{
			tenjin.Init(apiKey, sharedSecret);
		}
		else
		{
			tenjin.Init(apiKey);
		}

		return tenjin;
	}
}
