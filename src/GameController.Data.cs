/*
 * Saves player progress as XML and reads the text resources that define parameters, levels,
 * gardens and map positions. Each resource is split into tokens per line, with comment lines
 * starting with # dropped. LoadGameParams must run first, because LoadLevels and LoadGardens size
 * their arrays from NUMLEVELS and NUMSTAGES, and LoadMapCoords then writes into both arrays. Grid
 * coordinates for the board and the garden are also converted here into local positions centred on
 * their anchors.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

public partial class GameController : MonoBehaviour
{
	#region Save Data
	/// <summary>
	/// Public fields and an implicit parameterless constructor let XmlSerializer write each field
	/// as an element.
	/// </summary>
	public class SaveData
	{
		public bool musicon, sfxon;
		public int nextlevel, gardensdone;
		public int[] levelstars, levelscores, flowerbox;
	}

	internal void SaveGame()
	{
		SaveData sd = new SaveData();
		sd.musicon = musicon; sd.sfxon = sfxon;
		sd.nextlevel = nextlevel; sd.gardensdone = gardensdone;
		sd.levelstars = levelstars; sd.levelscores = levelscores; sd.flowerbox = flowerbox;
		// FileMode.Create replaces any existing save file.
		using (FileStream fs = new FileStream(fileManager.savepath, FileMode.Create))
			new XmlSerializer(typeof(SaveData)).Serialize(fs, sd);
	}

	internal void LoadGame()
	{
		// With no save yet, only these defaults are set, and the progress arrays keep their
		// current contents.
		if (!File.Exists(fileManager.savepath))
		{
			musicon = sfxon = true;
			nextlevel = 1;
			gardensdone = 0;
			return;
		}
		SaveData sd;
		using (FileStream fs = new FileStream(fileManager.savepath, FileMode.Open))
			sd = (SaveData)new XmlSerializer(typeof(SaveData)).Deserialize(fs);
		musicon = sd.musicon; sfxon = sd.sfxon;
		nextlevel = sd.nextlevel; gardensdone = sd.gardensdone;
		// Copying the shorter length lets saves with more or fewer entries still load; extra
		// entries are ignored.
		System.Array.Copy(sd.levelstars, levelstars, Mathf.Min(sd.levelstars.Length, levelstars.Length));
		System.Array.Copy(sd.levelscores, levelscores, Mathf.Min(sd.levelscores.Length, levelscores.Length));
		// Both the saved flowerbox and the array need at least REGULARFLOWERS entries.
		System.Array.Copy(sd.flowerbox, flowerbox, REGULARFLOWERS);
	}
	#endregion

	#region Resource Files
	private List<string[]> ReadResLines(string name)
	{
		List<string[]> lines = new List<string[]>();
		foreach (string line in Resources.Load<TextAsset>(name).text.Split('\n'))
		{
			// Tabs and carriage returns also split tokens, so Windows line ends leave no stray
			// characters.
			string[] t = line.Split(new char[] { ' ', '\t', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (t.Length > 0 && !t[0].StartsWith("#"))
				lines.Add(t);
		}
		return lines;
	}

	internal void LoadGameParams()
	{
		foreach (string[] t in ReadResLines("GameParams"))
		{
			if (t[0] == "NUMLEVELS")
				NUMLEVELS = int.Parse(t[1]);
			else if (t[0] == "NUMSTAGES")
				NUMSTAGES = int.Parse(t[1]);
		}
	}

	internal void LoadLevels()
	{
		Levels = new Level[NUMLEVELS + 1];
		// Each "level" line starts a new Level at the next index from 1, and the following lines
		// fill it; row counts layout rows since that header.
		int n = 0, row = 0;
		foreach (string[] t in ReadResLines("Levels"))
		{
			// lv is read before the switch, so on a "level" line it still refers to the previous
			// level and goes unused.
			Level lv = Levels[n];
			switch (t[0])
			{
			case "level":
				Levels[++n] = new Level();
				row = 0;
				break;
			case "moves":
				lv.Moves = int.Parse(t[1]);
				break;
			case "stars":
				for (int k = 0; k < 3; k++)
					lv.StarScore[k] = int.Parse(t[k + 1]);
				break;
			case "flowers":
				for (int k = 1; k < t.Length; k++)
					lv.IncludeFlowers[int.Parse(t[k])] = true;
				break;
			case "require":
				lv.GoalRequireResource[int.Parse(t[1])] = int.Parse(t[2]);
				break;
			case "jelly":
				lv.GoalClearJelly = true;
				break;
			case "bugs":
				lv.GoalRemoveBugs = true;
				break;
			default:
				// Any other line is a board row. "." means no cell; otherwise j marks jelly, b
				// plus a digit gives bug lives, and a leading digit fixes the flower, so "3jb2" is
				// flower 3 with jelly and a two-life bug.
				for (int j = 0; j < t.Length; j++)
				{
					if (t[j] == ".")
						continue;
					Field f = new Field(row, j);
					string s = t[j];
					f.Jelly = s.Contains("j");
					int b = s.IndexOf('b');
					if (b >= 0)
						f.Bug = s[b + 1] - '0';
					if (char.IsDigit(s[0]))
						f.Flower = s[0] - '0';
					lv.Fields.Add(f);
				}
				row++;
				break;
			}
		}
	}

	internal void LoadGardens()
	{
		Gardens = new Garden[NUMSTAGES + 1];
		int n = 0, row = 0;
		foreach (string[] t in ReadResLines("Gardens"))
		{
			if (t[0] == "garden")
			{
				Gardens[++n] = new Garden();
				// Flags come from words after "garden" on the header; index 0 is "garden" itself,
				// hence the test for greater than 0.
				Gardens[n].icy = System.Array.IndexOf(t, "icy") > 0;
				Gardens[n].cloudy = System.Array.IndexOf(t, "cloudy") > 0;
				row = 0;
				continue;
			}
			for (int j = 0; j < t.Length; j++)
			{
				// Every cell other than "." must be dug, and a leading digit also requires that
				// flower there.
				Gardens[n].ReqFld[row, j] = t[j] == "." ? 0 : 1;
				if (char.IsDigit(t[j][0]))
					Gardens[n].ReqFlw[row, j] = t[j][0] - '0';
			}
			row++;
		}
	}

	internal void LoadMapCoords()
	{
		foreach (string[] t in ReadResLines("MapCoords"))
		{
			int n = int.Parse(t[1]);
			float x = float.Parse(t[2], System.Globalization.CultureInfo.InvariantCulture);
			float y = float.Parse(t[3], System.Globalization.CultureInfo.InvariantCulture);
			// Rows tagged "L" set level map positions, and any other tag sets garden positions.
			if (t[0] == "L")
			{
				Levels[n].MapX = x; Levels[n].MapY = y;
			}
			else
			{
				Gardens[n].MapX = x; Gardens[n].MapY = y;
			}
		}
	}
	#endregion

	#region Board Positions
	public Vector3 BoardCor2FlwPos(int i, int j)
	{
		// Centres the grid on the anchor with row 0 at the top: on the 9x9 board with 80 px
		// fields, cell (0,0) sits at (-320, 320) and (4,4) at the origin.
		return new Vector3((j - (BOARDWF - 1) / 2f) * FIELDW, ((BOARDHF - 1) / 2f - i) * FIELDH);
	}

	public Vector3 GardenBoardCor2FldPos(int i, int j)
	{
		return new Vector3((j - (GARDENWF - 1) / 2f) * GARDENFIELDW, ((GARDENHF - 1) / 2f - i) * GARDENFIELDH);
	}

	public void InstantiateBlast(Material mat, Vector3 pos, bool autodestroy)
	{
		GameObject go = new GameObject("Blast " + mat.name);
		go.AddComponent<ParticlesBlast>();
		go.transform.position = pos;
		// Destroy with no delay removes the blast object at the end of the current frame.
		if (autodestroy)
			Destroy(go);
	}
	#endregion
}
