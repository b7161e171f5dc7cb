// The example host: plays Unity's part for the game. It registers the two scenes, starts with Loader,
// reads typed commands and prints the screen as a list of visible sprites.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Both scene builders are registered by name before Begin, which starts the one named Loader
	/// with the given screen size and paths.
	/// </summary>
	public static void Setup(int width, int height, string datapath, string savepath)
	{
		Host.Register("Loader", LoaderScene);
		Host.Register("Game", GameScene);
		Host.Begin("Loader", width, height, datapath, savepath);
	}

	static void LoaderScene()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("Loader").AddComponent<Loader>();
	}

	/// <summary>
	/// The game scene needs a camera and a GameController whose three material fields are set here;
	/// InstantiateBlast later reads the name of matParticles_Water.
	/// </summary>
	static void GameScene()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		GameController gc = new GameObject("GameController").AddComponent<GameController>();
		gc.matSprite = new Material("Sprite");
		gc.matPixelSnap = new Material("PixelSnap");
		gc.matParticles_Water = new Material("Particles_Water");
	}

	public static List<string> ScreenList()
	{
		List<string> lines = new List<string>();
		// Pixels per world unit for an orthographic camera, since the screen height spans twice
		// the orthographic size: 1024 px over size 512 gives 1.
		float ppu = Screen.height / (2f * Camera.main.orthographicSize);
		foreach (DKSprite s in UnityEngine.Object.FindObjectsOfType<DKSprite>())
		{
			// Disabled sprites and sprites with alpha 0 or below are left out of the listing.
			if (!s.IsVisible())
				continue;
			Vector3 p = Camera.main.WorldToScreenPoint(s.transform.position);
			Vector3 size = s.WorldSize() * ppu;
			// Each line gives the object name, the atlas entry, the screen-space centre and the
			// on-screen width and height, all rounded to whole pixels.
			lines.Add(string.Format("{0} {1} {2:0} {3:0} {4:0} {5:0}", s.name, s.m_Sprite, p.x, p.y, size.x, size.y));
		}
		return lines;
	}

	public static void Run(int frames)
	{
		// The loop stops early once the host reports quitting, so a quit during a long run ends it
		// at once.
		for (int k = 0; k < frames && !Host.Quitting; k++)
			Host.Frame();
	}

	public static void Drag(float x1, float y1, float x2, float y2)
	{
		// The button is held for eleven evenly spaced samples, k = 0 to 10, with one frame each,
		// then released for a final frame. A drag from (0,0) to (100,0) presses at x = 0, 10, ...,
		// 100, and a click is a drag of zero length.
		for (int k = 0; k <= 10; k++)
		{
			Host.Mouse(x1 + (x2 - x1) * k / 10f, y1 + (y2 - y1) * k / 10f, true);
			Run(1);
		}
		Host.Mouse(x2, y2, false);
		Run(1);
	}

	public static void Main(string[] args)
	{
		// Width and height come from the first two arguments only when both are given; otherwise
		// the size is 768x1024.
		int w = args.Length > 1 ? int.Parse(args[0]) : 768;
		int h = args.Length > 1 ? int.Parse(args[1]) : 1024;
		Setup(w, h, args.Length > 2 ? args[2] : ".", args.Length > 3 ? args[3] : "save");
		string line;
		while (!Host.Quitting && (line = Console.ReadLine()) != null)
		{
			string[] t = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			float[] n = new float[t.Length];
			// Every token after the command is parsed as an invariant-culture float into the same
			// index of n, so n[1] is the first argument and n[0] stays 0.
			for (int k = 1; k < t.Length; k++)
				n[k] = float.Parse(t[k], System.Globalization.CultureInfo.InvariantCulture);
			if (t.Length == 0)
				continue;
			switch (t[0])
			{
			case "run":
				// Fractional counts are truncated, so "run 2.7" runs 2 frames.
				Run((int)n[1]);
				break;
			case "click":
				Drag(n[1], n[2], n[1], n[2]);
				break;
			case "drag":
				Drag(n[1], n[2], n[3], n[4]);
				break;
			case "print":
				foreach (string s in ScreenList())
					Console.WriteLine(s);
				// A marker line with the current screen size ends each listing.
				Console.WriteLine("-- " + Screen.width + "x" + Screen.height);
				break;
			case "focus":
				// Any nonzero value counts as on, both here and for fullscreen.
				Host.Focus(n[1] != 0);
				break;
			case "resize":
				Host.Resize((int)n[1], (int)n[2]);
				break;
			case "fullscreen":
				Screen.fullScreen = n[1] != 0;
				break;
			case "quit":
				Host.Quit();
				break;
			default:
				Console.WriteLine("commands: run N, click X Y, drag X1 Y1 X2 Y2, print, focus 0|1, resize W H, fullscreen 0|1, quit");
				break;
			}
		}
	}
}
