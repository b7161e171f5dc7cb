/*
 * Draws an integer's decimal digits as a row of sprites centred on a point. DKFont reads each
 * digit's pixel width from the atlas definitions named by the font name plus "_0" to "_9".
 * DKNumber uses those widths to lay the digits side by side and rebuilds every digit sprite
 * whenever the value changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DKFont
{
	public string m_Name;
	public int[] m_Widths = new int[10];

	public void Init(string name)
	{
		m_Name = name;
		for (int i = 0; i < 10; i++)
		{
			m_Widths[i] = SM.GetDef(name + "_" + i)[0];
		}
	}
}

public class DKNumber
{
	DKFont m_Font;
	DKAlbum m_Album;
	Transform m_Parent;
	Vector3 m_Pos;
	bool m_Enabled = true;
	List<DKSprite> m_Digits = new List<DKSprite>();

	public DKNumber(DKFont font, DKAlbum al, Transform parent, Vector3 pos, int value)
	{
		m_Font = font;
		m_Album = al;
		m_Parent = parent;
		m_Pos = pos;
		SetValue(value);
	}

	public void SetValue(int value)
	{
		// Old digits are destroyed first, so repeated SetValue calls leave no stale sprites
		// behind.
		Free();
		string s = value.ToString();
		// x starts at the centre minus half the total width. With widths 20 and 30 at centre 100,
		// x starts at 75 and the digits sit at 85 and 110.
		float x = m_Pos.x;
		foreach (char c in s)
		{
			x -= m_Font.m_Widths[c - '0'] / 2f;
		}
		foreach (char c in s)
		{
			float w = m_Font.m_Widths[c - '0'];
			DKSprite d = SM.CreateSpriteFromAtlas(m_Font.m_Name + "_" + c, m_Album, m_Parent, 1, x + w / 2f, m_Pos.y);
			// New digits take the remembered enabled state, so a disabled number stays hidden
			// after its value changes.
			d.m_Enabled = m_Enabled;
			m_Digits.Add(d);
			x += w;
		}
	}

	public void Enable()
	{
		m_Enabled = true;
		foreach (DKSprite d in m_Digits)
		{
			d.Enable();
		}
	}

	public void Disable()
	{
		m_Enabled = false;
		foreach (DKSprite d in m_Digits)
		{
			d.Disable();
		}
	}

	public void Free()
	{
		foreach (DKSprite d in m_Digits)
		{
			SM.DestroySprite(d);
		}
		m_Digits.Clear();
	}
}
