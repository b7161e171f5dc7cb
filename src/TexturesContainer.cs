/*
 * Caches Resources textures by path until Purge unloads them all; a failed load is cached too.
 */
using UnityEngine;
using System.Collections.Generic;

public static class TexturesContainer
{
	static Dictionary<string, Texture2D> cache = new Dictionary<string, Texture2D>();

	public static Texture2D Get(string path)
	{
		Texture2D t;
		if (!cache.TryGetValue(path, out t))
		{
			t = Resources.Load<Texture2D>(path);
			cache[path] = t;
		}
		return t;
	}

	public static void Purge()
	{
		foreach (Texture2D t in cache.Values)
		{
			Resources.UnloadAsset(t);
		}
		cache.Clear();
	}
}
