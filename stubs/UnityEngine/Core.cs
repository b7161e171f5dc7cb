// Stand-in for Unity's UnityEngine (core).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
public class Object
{
	internal bool dead;
	public virtual string name { get; set; }
	public static void Destroy(Object o)
	{
		if (o)
			Host.kill.Add(o);
	}
	public static T[] FindObjectsOfType<T>() where T : Object
	{
		return Host.live.OfType<T>().ToArray();
	}
	public static implicit operator bool(Object o)
	{
		return (object)o != null && !o.dead;
	}
	public static bool operator ==(Object a, Object b)
	{
		return ReferenceEquals(a, b) || !a && !b;
	}
	public static bool operator !=(Object a, Object b)
	{
		return !(a == b);
	}
	internal virtual void Kill()
	{
		dead = true;
	}
}
public class Component : Object
{
	internal GameObject go;
	public GameObject gameObject { get { return go; } }
	public Transform transform { get { return go.transform; } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public override string name { get { return go.name; } set { go.name = value; } }
	public T GetComponent<T>() where T : Component
	{
		return go.GetComponent<T>();
	}
	internal override void Kill()
	{
		Host.Call(this, "OnDestroy");
		base.Kill();
	}
}
public class Transform : Component
{
	/// <summary>
	/// Assigning parent here leaves localPosition unchanged, so the object moves with its new
	/// parent. Unity's parent setter instead keeps the world position and recomputes localPosition.
	/// </summary>
	public Transform parent;
	public Vector3 localPosition, localScale = Vector3.one;
	public Vector3 lossyScale { get { return parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale; } }
	public Vector3 position
	{
		// World position here uses only the parent's position and scale, without the parent
		// rotation that Unity also applies.
		get { return parent ? parent.position + Vector3.Scale(parent.lossyScale, localPosition) : localPosition; }
		set
		{
			Vector3 s = parent ? parent.lossyScale : Vector3.one;
			Vector3 d = parent ? value - parent.position : value;
			localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
		}
	}
}
public class GameObject : Object
{
	public readonly Transform transform;
	public GameObject(string n = "New Game Object")
	{
		name = n; transform = AddComponent<Transform>();
	}
	public T AddComponent<T>() where T : Component, new()
	{
		T c = new T { go = this };
		Host.live.Add(c);
		Host.Call(c, "Awake");
		return c;
	}
	public T GetComponent<T>() where T : Component
	{
		return Host.live.Find(c => c.go == this && c is T) as T;
	}
	public static GameObject Find(string n)
	{
		return Host.live.Select(c => c.go).FirstOrDefault(g => g.name == n);
	}
	internal override void Kill()
	{
		if (!this)
			return;
		foreach (Transform t in FindObjectsOfType<Transform>())
			if (t.parent == transform)
				t.go.Kill();
		foreach (Component c in Host.live.FindAll(c => c.go == this))
			c.Kill();
		base.Kill();
	}
}
public class MonoBehaviour : Component
{
	public bool enabled = true;
	internal bool started;
	internal List<IEnumerator> co = new List<IEnumerator>(), nu = new List<IEnumerator>();
	public void StartCoroutine(IEnumerator e)
	{
		if (e != null && e.MoveNext())
			nu.Add(e);
	}
}
public static class Host
{
	internal static List<Component> live = new List<Component>();
	internal static List<Object> kill = new List<Object>();
	internal static string level;
	static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	static Dictionary<string, MethodInfo> found = new Dictionary<string, MethodInfo>();
	public static bool Quitting;
	public static void Register(string scene, Action build)
	{
		scenes[scene] = build;
	}
	public static void Begin(string scene, int w, int h, string data, string pdata)
	{
		live.Clear(); kill.Clear();
		Mouse(0f, 0f, false);
		Quitting = Input.down = Input.up = false;
		Time.timeScale = 1f; Random.seed = 1;
		Screen.Set(w, h, false);
		Application.dataPath = data;
		Application.persistentDataPath = pdata;
		Load(scene);
	}
	public static void Frame()
	{
		foreach (MonoBehaviour b in All)
			if (!b.started)
			{
				b.started = true;
				b.StartCoroutine(Call(b, "Start") as IEnumerator);
			}
		Each("Update");
		foreach (MonoBehaviour b in All)
		{
			b.co.RemoveAll(e => !e.MoveNext());
			b.co.AddRange(b.nu);
			b.nu.Clear();
		}
		Each("LateUpdate");
		for (; kill.Count > 0; kill.RemoveAt(0))
			kill[0].Kill();
		if (level != null)
			Load(level);
		live.RemoveAll(c => c.dead);
		if (Screen.pw > 0)
			Screen.Set(Screen.pw, Screen.ph, Screen.pf);
		Input.down = Input.up = false;
	}
	public static void Mouse(float x, float y, bool d)
	{
		Input.mousePosition = new Vector3(x, y);
		Input.down |= d && !Input.held;
		Input.up |= !d && Input.held;
		Input.held = d;
	}
	public static void Focus(bool f)
	{
		Each("OnApplicationFocus", f);
	}
	public static void Resize(int w, int h)
	{
		Screen.Set(w, h, Screen.full);
	}
	public static void Quit()
	{
		Each("OnApplicationQuit");
		Quitting = true;
	}
	static void Load(string s)
	{
		level = null;
		foreach (Component c in live.ToArray())
			c.go.Kill();
		scenes[s]();
	}
	static MonoBehaviour[] All { get { return Object.FindObjectsOfType<MonoBehaviour>(); } }
	static void Each(string n, params object[] a)
	{
		foreach (MonoBehaviour b in All)
			if (b.started && b.enabled)
				Call(b, n, a);
	}
	internal static object Call(Object o, string n, params object[] a)
	{
		string k = o.GetType() + n;
		MethodInfo m;
		if (!found.TryGetValue(k, out m))
			found[k] = m = o.GetType().GetMethod(n, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		return m == null || !o ? null : m.Invoke(o, a);
	}
}
}
