using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public static string NewSaveDir()
	{
		return Path.Combine(Path.GetTempPath(), "gtest" + Path.GetRandomFileName());
	}

	public static GameController StartToMenu(string savedir)
	{
		GameController.Instance = null;
		Program.Setup(768, 1024, NewSaveDir(), savedir);
		RunUntil(delegate { return State() == "GS_MENU SS_MENU_MAIN 2"; });
		return GameController.Instance;
	}

	public static object Get(string name)
	{
		return typeof(GameController).GetField(name, ALL).GetValue(GameController.Instance);
	}

	public static void Set(string name, object value)
	{
		FieldInfo f = typeof(GameController).GetField(name, ALL);
		f.SetValue(GameController.Instance, value is string && f.FieldType.IsEnum ? Enum.Parse(f.FieldType, (string)value) : value);
	}

	public static object Call(string name, params object[] args)
	{
		return typeof(GameController).GetMethod(name, ALL).Invoke(GameController.Instance, args);
	}

	public static string State()
	{
		if (GameController.Instance == null)
			return "";
		return Get("gs") + " " + Get("ss") + " " + Get("phase");
	}

	public static void RunUntil(Func<bool> done)
	{
		for (int k = 0; k < 3000 && !done(); k++)
			Program.Run(1);
		Assert.True(done(), "stuck at " + State());
	}

	public static void Click(DKSprite s)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(s.transform.position);
		Program.Drag(p.x, p.y, p.x, p.y);
	}
}
