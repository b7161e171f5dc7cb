using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	static bool OnScreen(string sprite)
	{
		return Program.ScreenList().Exists(delegate(string s) { return s.Split(' ')[1] == sprite; });
	}

	[Fact]
	public void SplashThenLoadingThenMainMenu()
	{
		string data = Game.NewSaveDir();
		Directory.CreateDirectory(data + "/Branding");
		File.WriteAllBytes(data + "/Branding/Splash0.jpg", new byte[] { 1, 2, 3 });
		GameController.Instance = null;
		Program.Setup(768, 1024, data, Game.NewSaveDir());
		Game.RunUntil(delegate { return Game.State() == "GS_SPLASH SS_MENU_MAIN 2"; });
		Program.Drag(10, 10, 10, 10);
		Game.RunUntil(delegate { return OnScreen("BG/Loading"); });
		Game.RunUntil(delegate { return Game.State() == "GS_MENU SS_MENU_MAIN 2"; });
		Assert.True(OnScreen("bg/MMBG") && OnScreen("PopUpBtnPlay") && OnScreen("MMBtnSettings"));
	}

	static void Fit(int w, int h, int neww, int newh, int hilomult)
	{
		GameController.Instance = null;
		Program.Setup(w, h, Game.NewSaveDir(), Game.NewSaveDir());
		Game.RunUntil(delegate { return GameController.Instance != null && (bool)Game.Get("gameup"); });
		Assert.Equal(neww + "x" + newh + " " + hilomult, Screen.width + "x" + Screen.height + " " + Game.Get("HILOMULT"));
	}

	[Fact]
	public void WindowIsFittedAtStartAndOnChanges()
	{
		Fit(400, 300, 480, 640, 1);
		Fit(800, 1200, 900, 1200, 1);
		Fit(1600, 1000, 1333, 1000, 1);
		Fit(1000, 1300, 1000, 1300, 2);
		Fit(768, 1024, 768, 1024, 1);
		Host.Resize(500, 600);
		Program.Run(2);
		Assert.Equal("480x640", Screen.width + "x" + Screen.height);
		Screen.fullScreen = true;
		Program.Run(2);
		Assert.True(Screen.fullScreen);
		Screen.fullScreen = false;
		Program.Run(2);
		Assert.Equal("607x810 False", Screen.width + "x" + Screen.height + " " + Screen.fullScreen);
	}
}
