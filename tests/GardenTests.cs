using System.Collections.Generic;
using Xunit;

public class GardenTests
{
	static void StartGarden(int g, int[] box)
	{
		Game.StartToMenu(Game.NewSaveDir());
		Game.Call("FreeMainMenu");
		Game.Set("flowerbox", box);
		Game.Set("curgarden", g);
		Game.Call("InitGarden");
		Game.RunUntil(delegate { return Game.State() == "GS_GARDEN SS_GARDEN_NORMAL 0"; });
	}

	static void Use(int tool, int i, int j)
	{
		Game.Click(((DKSprite[])Game.Get("dspGardenTools"))[tool]);
		Game.Click(((DKSprite[,])Game.Get("dspGardenFields"))[i, j]);
	}

	static int At(string name, int i, int j)
	{
		return ((int[,])Game.Get(name))[i, j];
	}

	static bool Shown(string sprite)
	{
		return Program.ScreenList().Exists(delegate (string l) { return l.Contains(" " + sprite + " "); });
	}

	[Fact]
	public void CloudyGardenCompletesToMap()
	{
		StartGarden(1, new int[] { 4, 4, 0, 0, 0, 0, 0 });
		foreach (GardenCloud c in ((List<GardenCloud>)Game.Get("GardenClouds")).ToArray())
			Game.Click(c.m_sprite);
		Garden g = ((Garden[])Game.Get("Gardens"))[1];
		for (int i = 0; i < 6; i++)
			for (int j = 0; j < 6; j++)
			{
				if (g.ReqFld[i, j] > 0)
					Use(0, i, j);
				if (g.ReqFlw[i, j] >= 0)
					Use(g.ReqFlw[i, j] + 2, i, j);
			}
		Assert.StartsWith("GS_GARDEN SS_GARDEN_COMPLETED", Game.State());
		Game.RunUntil(delegate { return Game.State().StartsWith("GS_MAP"); });
		Game.Set("gardensdone", 0);
		Game.Call("LoadGame");
		Assert.Equal(1, Game.Get("gardensdone"));
	}

	[Fact]
	public void TimeUpReturnsToMap()
	{
		StartGarden(1, new int[7]);
		Program.Run(60);
		Assert.True(((DKSprite)Game.Get("dspGardenTimeBar")).m_Scale.x < 0.99f);
		Game.Set("gptimer", 0.1f);
		Game.RunUntil(delegate { return Shown("MsgTimeUp"); });
		Game.RunUntil(delegate { return Game.State().StartsWith("GS_MAP"); });
		Assert.Equal(0, Game.Get("gardensdone"));
	}

	[Fact]
	public void ToolRules()
	{
		StartGarden(2, new int[] { 0, 0, 1, 0, 0, 0, 0 });
		Use(0, 1, 1);
		Assert.Equal(0, At("GardenFields", 1, 1));
		Use(1, 1, 1);
		Assert.Equal(0, At("GardenIce", 1, 1));
		Use(4, 1, 1);
		Assert.Equal(-1, At("GardenFlowers", 1, 1));
		Use(0, 1, 1);
		Assert.Equal(1, At("GardenFields", 1, 1));
		Use(2, 1, 1);
		Assert.Equal(-1, At("GardenFlowers", 1, 1));
		Assert.True(Shown("GameFont2_1"));
		Use(4, 1, 1);
		Assert.Equal(2, At("GardenFlowers", 1, 1));
		Assert.False(Shown("GameFont2_1"));
		Use(0, 1, 1);
		Assert.Equal(-1, At("GardenFlowers", 1, 1));
		Assert.Equal(0, ((int[])Game.Get("flowerbox"))[2]);

		StartGarden(1, new int[7]);
		Use(0, 1, 1);
		Assert.Equal(0, At("GardenFields", 1, 1));
		GardenCloud c = ((List<GardenCloud>)Game.Get("GardenClouds"))[0];
		Game.Click(c.m_sprite);
		Use(0, 1, 1);
		Assert.Equal(1, At("GardenFields", 1, 1));
		Game.RunUntil(delegate { return c.m_phase == 1; });
	}

	[Fact]
	public void CompletionCheckAndGameCompleted()
	{
		StartGarden(2, new int[] { 0, 0, 1, 0, 0, 0, 0 });
		Garden g = ((Garden[])Game.Get("Gardens"))[2];
		int[,] fl = (int[,])Game.Get("GardenFields"), fw = (int[,])Game.Get("GardenFlowers");
		for (int i = 0; i < 6; i++)
			for (int j = 0; j < 6; j++)
			{
				fl[i, j] = g.ReqFld[i, j];
				fw[i, j] = g.ReqFlw[i, j];
			}
		fw[1, 1] = 3;
		fl[2, 2] = 0;
		((int[,])Game.Get("GardenIce"))[1, 1] = 0;
		Use(0, 1, 1);
		Use(4, 1, 1);
		Use(1, 2, 2);
		Assert.Equal("GS_GARDEN SS_GARDEN_NORMAL 0", Game.State());
		Use(0, 2, 2);
		Game.RunUntil(delegate { return Game.State().StartsWith("GS_GAMECOMPLETED"); });
		Program.Run(60);
		Program.Drag(384, 512, 384, 512);
		Game.RunUntil(delegate { return Game.State().StartsWith("GS_MENU"); });
	}
}
