using UnityEngine;
using Xunit;

public class MapTests
{
	static float MapY()
	{
		return ((GameObject)Game.Get("AnchorMap")).transform.localPosition.y;
	}

	static DKSprite[] ToMap(int next)
	{
		Game.StartToMenu(Game.NewSaveDir());
		Game.Set("nextlevel", next);
		Game.Click(((DKGameButton)Game.Get("dgbMMBtnPlay")).m_BG);
		Assert.Equal("GS_MAP SS_MAP_NORMAL 0", Game.State());
		return (DKSprite[])Game.Get("dspMapLevels");
	}

	static void PopUpButton(string ss, DKSprite b)
	{
		Assert.Equal("GS_MAP " + ss + " 0", Game.State());
		Game.RunUntil(delegate { return (int)Game.Get("phase") == 1; });
		Game.Click(b);
	}

	[Fact]
	public void PlayOpensMap()
	{
		DKSprite[] lv = ToMap(2);
		Assert.Equal(8, Program.ScreenList().FindAll(delegate(string l) { return l.Contains("map/MapBG"); }).Count);
		Assert.Equal("MapLevel MapLevel MapLevelLocked", lv[1].m_Sprite + " " + lv[2].m_Sprite + " " + lv[3].m_Sprite);
		Assert.Equal("MapGardenLocked", ((DKSprite[])Game.Get("dspMapGardens"))[1].m_Sprite);
		Assert.Equal(0f, MapY());
	}

	[Fact]
	public void DragScrollsAndSpringsBack()
	{
		ToMap(1);
		Program.Drag(384, 200, 384, 700);
		Assert.InRange(MapY(), 1f, 100f);
		Program.Run(60);
		Assert.Equal(0f, MapY());
		Program.Drag(384, 700, 384, 200);
		Assert.Equal(-500f, MapY());
	}

	[Fact]
	public void LevelPopUp()
	{
		DKSprite[] lv = ToMap(1);
		Game.Click(lv[2]);
		Assert.Equal("GS_MAP SS_MAP_NORMAL 0", Game.State());
		Game.Click(lv[1]);
		PopUpButton("SS_PLAYING_PRELEVELPOPUP", (DKSprite)Game.Get("dspPopUpBtnClose"));
		Game.RunUntil(delegate { return Game.State() == "GS_MAP SS_MAP_NORMAL 0"; });
		Game.Click(lv[1]);
		PopUpButton("SS_PLAYING_PRELEVELPOPUP", ((DKGameButton)Game.Get("dgbMapBtnPlay")).m_BG);
		Game.RunUntil(delegate { return ((DKAlbum)Game.Get("alMap")).m_Sprites.Count == 0; });
		Assert.Equal(1, Game.Get("curlevel"));
	}

	[Fact]
	public void GardenPopUp()
	{
		ToMap(3);
		Game.Click(((DKSprite[])Game.Get("dspMapGardens"))[1]);
		PopUpButton("SS_PLAYING_PREGARDENPOPUP", ((DKGameButton)Game.Get("dgbMapBtnPlay")).m_BG);
		Game.RunUntil(delegate { return ((DKAlbum)Game.Get("alMap")).m_Sprites.Count == 0; });
		Assert.Equal(1, Game.Get("curgarden"));
	}

	[Fact]
	public void OpeningRules()
	{
		Game.StartToMenu(Game.NewSaveDir());
		Game.Set("nextlevel", 3);
		Assert.Equal("True False True False", Game.Call("LevelOpen", 2) + " " + Game.Call("LevelOpen", 3) + " " + Game.Call("GardenOpen", 1) + " " + Game.Call("GardenOpen", 2));
		Game.Set("gardensdone", 1);
		Assert.Equal(true, Game.Call("LevelOpen", 3));
		Game.Set("nextlevel", 5);
		Assert.Equal(true, Game.Call("GardenOpen", 2));
	}

	[Fact]
	public void AdjustLimits()
	{
		Game.StartToMenu(Game.NewSaveDir());
		Game.Call("AdjustMapPosToLevel", 4);
		Assert.Equal(-1000f, MapY());
		Game.Call("AdjustMapPosToLevel", 1);
		Assert.Equal(Game.Get("MapMaxY"), MapY());
		((Level[])Game.Get("Levels"))[4].MapY = 9000;
		Game.Call("AdjustMapPosToLevel", 5);
		Assert.Equal(Game.Get("MapMinY"), MapY());
	}
}
