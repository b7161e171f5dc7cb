/*
 * A static sprite factory. LoadSpriteDefs reads the SpriteDefs text resource into a
 * width-and-height table keyed by atlas name, and each atlas sprite takes its size from that table
 * through GetDef. Sprites are new GameObjects registered in an album, which DestroySprite and
 * Clear work through. Texture-path sprites also load their texture into TexturesContainer, so
 * Purge can unload it. LoadSpriteDefs replaces the album list, so it must run before CreateAlbum.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SM
{
	public static GameController GC;
	static Dictionary<string, int[]> defs = new Dictionary<string, int[]>();
	static List<DKAlbum> albums = new List<DKAlbum>();

	public static void LoadSpriteDefs()
	{
		defs = new Dictionary<string, int[]>();
		albums = new List<DKAlbum>();
		foreach (string line in Resources.Load<TextAsset>("SpriteDefs").text.Split('\n'))
		{
			// Splits on any whitespace, including a trailing carriage return. Only lines with
			// exactly three tokens are used, a repeated name keeps its last values, and a
			// non-integer size makes int.Parse throw.
			string[] p = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 3)
			{
				defs[p[0]] = new int[] { int.Parse(p[1]), int.Parse(p[2]) };
			}
		}
	}

	internal static int[] GetDef(string name)
	{
		int[] d;
		if (!defs.TryGetValue(name, out d))
		{
			throw new KeyNotFoundException("Unknown sprite: " + name);
		}
		return d;
	}

	public static DKAlbum CreateAlbum(int priority)
	{
		DKAlbum al = new DKAlbum();
		al.m_Priority = priority;
		albums.Add(al);
		return al;
	}

	static DKSprite Make(string name, DKAlbum al, Transform parent, int w, int h, Vector3 pos)
	{
		GameObject go = new GameObject("sp" + name);
		go.transform.parent = parent;
		DKSprite s = go.AddComponent<DKSprite>();
		s.m_Sprite = name;
		s.m_Width = w;
		s.m_Height = h;
		s.SetScale(s.m_Scale);
		s.SetPosVec(pos);
		s.m_Album = al;
		al.m_Sprites.Add(s);
		return s;
	}

	public static DKSprite CreateSprite(string texturePath, DKAlbum al, Transform parent, int w, int h)
	{
		TexturesContainer.Get(texturePath);
		return Make(texturePath, al, parent, w, h, Vector3.zero);
	}

	public static DKSprite CreateSprite(Texture2D tex, DKAlbum al, Transform parent, int w, int h)
	{
		return Make(tex.name, al, parent, w, h, Vector3.zero);
	}

	public static DKSprite CreateSpriteFromAtlas(string name, DKAlbum al, Transform parent)
	{
		return CreateSpriteFromAtlas(name, al, parent, 1, 0f, 0f);
	}

	public static DKSprite CreateSpriteFromAtlas(string name, DKAlbum al, Transform parent, int frames, float x, float y)
	{
		int[] d = GetDef(name);
		return Make(name, al, parent, d[0], d[1], new Vector3(x, y));
	}

	public static void DestroySprite(DKSprite s)
	{
		// Removal happens only while the sprite is still in its album, so a second call on the
		// same sprite does nothing.
		if (s != null && s.m_Album.m_Sprites.Remove(s))
		{
			Object.Destroy(s.gameObject);
		}
	}

	public static void Clear()
	{
		foreach (DKAlbum al in albums)
		{
			al.Clear();
		}
	}

	public static void Purge()
	{
		TexturesContainer.Purge();
	}
}
