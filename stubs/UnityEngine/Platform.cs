// Stand-in for Unity's UnityEngine (platform).
using System.IO;

namespace UnityEngine
{
public static class Time
{
	public static float timeScale = 1f;
	/// <summary>
	/// Always 1/60 second times timeScale, unlike Unity's measured frame time.
	/// </summary>
	public static float deltaTime { get { return (1f / 60f) * timeScale; } }
}
public static class Screen
{
	internal static int ww, wh, pw, ph;
	internal static bool full, pf;
	public static int width { get; private set; }
	public static int height { get; private set; }
	public static bool fullScreen
	{
		get { return full; }
		set { SetResolution(value ? 1920 : ww, value ? 1080 : wh, value); }
	}
	public static readonly Resolution currentResolution = new Resolution(1920, 1080);
	public static Resolution[] resolutions { get { return new Resolution[] { new Resolution(800, 600), new Resolution(1024, 768), currentResolution }; } }
	public static void SetResolution(int w, int h, bool f, int rate = 60)
	{
		pw = w; ph = h; pf = f;
	}
	internal static void Set(int w, int h, bool f)
	{
		width = w; height = h; full = f; pw = 0;
		ww = f ? ww : w; wh = f ? wh : h;
	}
}
public static class Input
{
	internal static bool held, down, up;
	public static Vector3 mousePosition;
	public static bool GetMouseButtonDown(int b)
	{
		return b == 0 && down;
	}
	public static bool GetMouseButton(int b)
	{
		return b == 0 && held;
	}
	public static bool GetMouseButtonUp(int b)
	{
		return b == 0 && up;
	}
}
public class Camera : MonoBehaviour
{
	public float orthographicSize = 5f;
	float unit { get { return 2f * orthographicSize / Screen.height; } }
	Vector3 half { get { return new Vector3(Screen.width, Screen.height) / 2f; } }
	public static Camera main { get { return Host.live.Find(c => c is Camera) as Camera; } }
	public Vector3 ScreenToWorldPoint(Vector3 p)
	{
		return transform.position + (p - half) * unit;
	}
	public Vector3 WorldToScreenPoint(Vector3 p)
	{
		return (p - transform.position) / unit + half;
	}
}
public static class Application
{
	public static string dataPath, persistentDataPath;
	public static void Quit()
	{
		Host.Quitting = true;
	}
	public static void LoadLevel(string n)
	{
		Host.level = n;
	}
	public static AsyncOperation LoadLevelAsync(string n)
	{
		return new AsyncOperation { level = n };
	}
}
public class AsyncOperation
{
	internal string level;
	bool allow;
	public float progress = 0.9f;
	public bool allowSceneActivation
	{
		get { return allow; }
		set
		{
			if (value)
				Application.LoadLevel(level);
			allow = value;
		}
	}
}
public static class Resources
{
	public static T Load<T>(string p) where T : Object
	{
		string f = System.AppContext.BaseDirectory + "Resources/" + p + ".txt";
		// AudioClip and Texture2D requests always return a new object whatever the path, whereas
		// Unity returns null for a missing asset.
		Object o = typeof(T) == typeof(AudioClip) ? new AudioClip() : typeof(T) == typeof(Texture2D) ? new Texture2D(4, 4) : File.Exists(f) ? new TextAsset { text = File.ReadAllText(f) } : (Object)null;
		if (o)
			o.name = p;
		return o as T;
	}
	/// <summary>
	/// Does nothing in this stub; Unity unloads the asset.
	/// </summary>
	public static void UnloadAsset(Object o)
	{
	}
}
public class TextAsset : Object
{
	public string text;
}
public class Texture : Object
{
	public int width, height;
}
public class Texture2D : Texture
{
	Color[] pixels;
	byte[] data;
	public Texture2D(int w, int h)
	{
		width = w; height = h; pixels = new Color[w * h];
	}
	public Color[] GetPixels()
	{
		return (Color[])pixels.Clone();
	}
	public void SetPixels(Color[] c)
	{
		pixels = c;
	}
	public void Apply()
	{
	}
	public bool LoadImage(byte[] d)
	{
		data = d;
		return true;
	}
}
public class Material : Object
{
	public int renderQueue;
	public Material(string n)
	{
		name = n;
	}
	public Material(Material source)
	{
		name = source.name;
		renderQueue = source.renderQueue;
	}
}
public class AudioClip : Object
{
	public float length = 0.5f;
}
public class AudioSource : MonoBehaviour
{
	public AudioClip clip;
	public float volume = 1f;
	public bool loop, isPlaying;
	bool paused;
	float t;
	public void Play()
	{
		isPlaying = true; t = 0f;
	}
	public void Stop()
	{
		isPlaying = false;
	}
	public void Pause()
	{
		// isPlaying stays true while paused in this stub; in Unity it reads false during a pause.
		paused = true;
	}
	public void UnPause()
	{
		paused = false;
	}
	void Update()
	{
		if (isPlaying && !paused && (t += Time.deltaTime) >= clip.length)
		{
			isPlaying = loop; t = 0f;
		}
	}
}
}
