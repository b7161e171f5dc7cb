using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static DKSprite Sp(string name)
	{
		return (DKSprite)Game.Get(name);
	}

	static void ClickBtn(string name)
	{
		Game.Click(((DKGameButton)Game.Get(name)).m_BG);
	}

	static void OpenSettings()
	{
		Game.Click(Sp("dspMMBtnSettings"));
		Game.RunUntil(delegate { return Game.State() == "GS_MENU SS_MENU_MAIN 4"; });
	}

	static AudioSource Music()
	{
		return GameObject.Find("snd/m00").GetComponent<AudioSource>();
	}

	static bool MusicPaused()
	{
		return (bool)typeof(AudioSource).GetField("paused", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Music());
	}

	[Fact]
	public void PlayGoesToMap()
	{
		Game.StartToMenu(Game.NewSaveDir());
		ClickBtn("dgbMMBtnPlay");
		Assert.StartsWith("GS_MAP", Game.State());
	}

	[Fact]
	public void SettingsSlidesInAndCloses()
	{
		Game.StartToMenu(Game.NewSaveDir());
		OpenSettings();
		Assert.Equal(Vector3.zero, Sp("dspPopUpBG").transform.localPosition);
		Game.Click(Sp("dspPopUpBtnClose"));
		Program.Run(60);
		Assert.Equal(Game.Get("POPUPPOSBELOW"), Sp("dspPopUpBG").transform.localPosition);
		Assert.Equal("GS_MENU SS_MENU_MAIN 2", Game.State());
		Assert.Equal(1f, Sp("dspMMBtnSettings").m_Alpha);
	}

	[Fact]
	public void TogglesSavedAndLoaded()
	{
		string dir = Game.NewSaveDir();
		Game.StartToMenu(dir);
		OpenSettings();
		Game.Click(Sp("dspPopUpBtnMusic"));
		Game.Click(Sp("dspPopUpBtnSound"));
		Game.StartToMenu(dir);
		Assert.False((bool)Game.Get("musicon"));
		Assert.False((bool)Game.Get("sfxon"));
		Assert.Equal(0f, Music().volume);
		Assert.True(Sp("dspPopUpMusicOff").m_Enabled && Sp("dspPopUpSoundOff").m_Enabled);
		OpenSettings();
		Game.Click(Sp("dspPopUpBtnMusic"));
		Game.StartToMenu(dir);
		Assert.True((bool)Game.Get("musicon"));
		Assert.False(Sp("dspPopUpMusicOff").m_Enabled);
	}

	[Fact]
	public void HowToPlayTurnsPagesAndReturnsToMenu()
	{
		Game.StartToMenu(Game.NewSaveDir());
		OpenSettings();
		ClickBtn("dgbPopUpBtnHTP");
		Game.RunUntil(delegate { return Game.State() == "GS_PLAYING SS_HTPPOPUP 0"; });
		Game.Click(Sp("dspHTPBtnPrev"));
		Assert.Equal(0, Game.Get("htpcurpage"));
		for (int k = 0; k < 3; k++)
			Game.Click(Sp("dspHTPBtnNext"));
		Assert.Equal("HTPPage2", Sp("dspHTPPage").m_Sprite);
		Game.Click(Sp("dspHTPBtnPrev"));
		Assert.Equal(1, Game.Get("htpcurpage"));
		Game.Click(Sp("dspPopUpBtnClose"));
		Game.RunUntil(delegate { return Game.State() == "GS_MENU SS_MENU_MAIN 2"; });
		OpenSettings();
	}

	[Fact]
	public void ExitEndsProgram()
	{
		Game.StartToMenu(Game.NewSaveDir());
		OpenSettings();
		ClickBtn("dgbPopUpBtnExitGame");
		Assert.True(Host.Quitting);
	}

	[Fact]
	public void FocusLossPausesAndRegainResumes()
	{
		Game.StartToMenu(Game.NewSaveDir());
		Host.Focus(false);
		Program.Run(60);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(MusicPaused());
		Host.Focus(true);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(MusicPaused());
	}

	[Fact]
	public void MenuMusicFadesInAndLoops()
	{
		Game.StartToMenu(Game.NewSaveDir());
		Assert.InRange(Music().volume, 0.01f, 0.6f);
		Program.Run(600);
		Assert.Equal(0.7f, Music().volume);
		Assert.True(Music().isPlaying);
	}
}
