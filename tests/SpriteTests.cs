using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SpriteTests
{
	[Fact]
	public void FadeMoveListAndBreathingRunOverTime()
	{
		GameController gc = Game.StartToMenu(Game.NewSaveDir());
		DKSprite s = SM.CreateSpriteFromAtlas("MMBtnSettings", gc.alMM, null);
		s.Fade(0f, 1f, 0.5f, ENUM.SAEB.SAEB_STOP);
		Program.Run(15);
		Assert.True(s.m_Fading && s.m_Alpha > 0.4f && s.m_Alpha < 0.6f);
		Program.Run(16);
		Assert.True(!s.m_Fading && s.m_Alpha == 1f);
		List<DKSprite.MSWP> steps = new List<DKSprite.MSWP>();
		steps.Add(new DKSprite.MSWP(new Vector3(0, 60), 0.5f));
		steps.Add(new DKSprite.MSWP(new Vector3(30, 60), 0.5f));
		s.MoveListSet(steps);
		s.MoveListExecute();
		Program.Run(45);
		Assert.True(s.m_Moving);
		Assert.Equal(new Vector3(15, 60), s.transform.localPosition);
		Program.Run(16);
		Assert.True(!s.m_Moving && s.transform.localPosition == new Vector3(30, 60));
		gc.Breathe(s);
		Program.Run(36);
		Assert.Equal(gc.SCALEONE, s.m_Scale);
		Program.Run(36);
		Assert.True(s.m_Scaling && s.m_Scale == gc.BREATHINGSMALLSCALE);
		Assert.Contains("NoSuchSprite", Assert.ThrowsAny<System.Exception>(delegate { s.SetSprite("NoSuchSprite"); }).Message);
	}

	[Fact]
	public void HitTestTakesScalesAndEnabled()
	{
		GameController gc = Game.StartToMenu(Game.NewSaveDir());
		GameObject parent = new GameObject("scaled");
		parent.transform.localScale = new Vector3(2f, 2f, 1f);
		DKSprite s = SM.CreateSpriteFromAtlas("MMBtnSettings", gc.alMM, parent.transform, 1, 10f, 0f);
		s.SetMasterScale(new Vector3(0.5f, 1f, 1f));
		gc.mposw = new Vector3(20f + 47f, 95f);
		Assert.True(gc.MPointerInSprite(s));
		gc.mposw = new Vector3(20f + 49f, 0f);
		Assert.False(gc.MPointerInSprite(s));
		gc.mposw = new Vector3(20f, 97f);
		Assert.False(gc.MPointerInSprite(s));
		gc.mposw = new Vector3(20f, 0f);
		s.Disable();
		Assert.False(gc.MPointerInSprite(s));
	}
}
