/*
 * Stores a player's first name, picture and scores keyed by integer.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerData
{
	public string FirstName;
	public Texture2D Picture;
	public Dictionary<int, int> Score;
	public PlayerData(string fname)
	{
		FirstName = fname;
		Score = new Dictionary<int, int>();
	}
	/// <summary>
	/// Returns a new texture holding Picture's pixels; Picture must be set and readable.
	/// </summary>
	public Texture2D GetPictureCopy()
	{
		Color[] cols = Picture.GetPixels();
		Texture2D newtex = new Texture2D(Picture.width, Picture.height);
		newtex.SetPixels(cols);
		newtex.Apply();
		return newtex;
	}
}
