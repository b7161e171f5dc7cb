/*
 * Holds a group of sprites so that one call destroys all their game objects, or reports whether
 * any of them is still fading.
 */
using UnityEngine;
using System.Collections.Generic;

public class DKAlbum
{
	public int m_Priority;
	public List<DKSprite> m_Sprites = new List<DKSprite>();

	public void Clear()
	{
		foreach (DKSprite s in m_Sprites)
		{
			Object.Destroy(s.gameObject);
		}
		m_Sprites.Clear();
	}

	public bool HasFadingSprites()
	{
		foreach (DKSprite s in m_Sprites)
		{
			if (s.m_Fading)
			{
				return true;
			}
		}
		return false;
	}
}
