/*
 * Runs the timed garden mini-game, where the player digs, breaks ice and plants flowers from the
 * flowerbox stock to copy a plan. InitGarden builds the grid, the plan thumbnail, the tool bar and
 * any ice or clouds, then sets the garden state. FrameMove_Garden then steps each frame through a
 * 3-2-1 countdown and timed play, where clicks reach GardenClick and GardenUseTool and GardenDone
 * is checked. A message phase ends the round and frees everything, returning to the map or, after
 * the last garden, to the completion screen. Progress is saved only on success.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameController : MonoBehaviour
{
	#region Garden
	/// <summary>
	/// GARDENTIMEBARX is the time bar's left edge relative to the upper panel.
	/// </summary>
	float GARDENTIMEBARX = -340f, GARDENMSGTIME = 1.5f, GARDENCLOUDBLOWDUR = 0.5f;
	Vector3 GARDENTOOLNUMPOS = new Vector3(24f, -28f);
	/// <summary>
	/// gardentool is 0 for the shovel, 1 for the ice pick, and 2 upward for flower kind gardentool
	/// - 2.
	/// </summary>
	int gardentool, gardencount;
	DKSprite dspGardenIfaceUp, dspGardenIfaceDown, dspGardenTimeBar, dspGameCompleted;
	DKNumber nGardenCount;
	DKNumber[] nGardenTools = new DKNumber[REGULARFLOWERS];
	List<GardenCloud> GardenClouds = new List<GardenCloud>();

	void InitGarden()
	{
		Garden g = Gardens[curgarden];
		Transform tb = AnchorBoard.transform;
		dspGardenIfaceUp = SM.CreateSpriteFromAtlas("GardenIfaceUp", alInterface, AnchorCenterScaled.transform);
		dspGardenIfaceDown = SM.CreateSpriteFromAtlas("GardenIfaceDown", alInterface, AnchorCenterScaled.transform);
		// Both panels move 180 px at 1200 px/s, so each slide takes 0.15 s.
		float dur = (GARDENIFACEUPPOSHIGH - GARDENIFACEUPPOSLOW).magnitude / GARDENTOOLSSPEED;
		dspGardenIfaceUp.Move(GARDENIFACEUPPOSHIGH, GARDENIFACEUPPOSLOW, dur, ENUM.SAEB.SAEB_STOP);
		dspGardenIfaceDown.Move(GARDENIFACEDOWNPOSLOW, GARDENIFACEDOWNPOSHIGH, dur, ENUM.SAEB.SAEB_STOP);
		dspGardenTimeBar = SM.CreateSpriteFromAtlas("GardenTimeBar", alInterface, dspGardenIfaceUp.transform);
		GardenTimeBar(1f);
		for (int i = 0; i < GARDENHF; i++)
			for (int j = 0; j < GARDENWF; j++)
			{
				Vector3 p = GardenBoardCor2FldPos(i, j);
				GardenFields[i, j] = 0;
				GardenFlowers[i, j] = -1;
				// On icy gardens every cell that must be dug starts frozen.
				GardenIce[i, j] = g.icy ? g.ReqFld[i, j] : 0;
				dspGardenFields[i, j] = SM.CreateSpriteFromAtlas("GardenGrass", alGarden, tb, 1, p.x, p.y);
				if (GardenIce[i, j] > 0)
					dspGardenIce[i, j] = SM.CreateSpriteFromAtlas("GardenIce", alGardenIce, tb, 1, p.x, p.y);
				// Each cloud covers a 2x2 block ending at an odd row and column, so the cloud at
				// (1,1) covers rows and columns 0 to 1, matching the check in GardenUseTool.
				if (g.cloudy && i % 2 == 1 && j % 2 == 1)
				{
					DKSprite c = SM.CreateSpriteFromAtlas("GardenCloud", alGardenClouds, tb);
					GardenClouds.Add(c.gameObject.AddComponent<GardenCloud>());
					GardenClouds[GardenClouds.Count - 1].Init(i, j, c);
				}
				// Plan cells are children of the upper panel, so its resting position is
				// subtracted; they step 24 px right and down.
				p = GARDENPLANPOS - GARDENIFACEUPPOSLOW + new Vector3(j * GARDENPLANADVX, -i * GARDENPLANADVY);
				// Each plan cell shows the required flower, otherwise dug ground if digging is
				// required, otherwise grass.
				dspGardenPlan[i, j] = SM.CreateSpriteFromAtlas(g.ReqFlw[i, j] >= 0 ? "Flower0" + g.ReqFlw[i, j] : g.ReqFld[i, j] > 0 ? "GardenDug" : "GardenGrass", alInterface, dspGardenIfaceUp.transform, 1, p.x, p.y);
				dspGardenPlan[i, j].SetMasterScale(SCALEONE * (GARDENPLANADVX / GARDENFIELDW));
			}
		for (int k = 0; k < GARDENNUMTOOLS; k++)
		{
			// Tools sit in a row 80 px apart, placed relative to the lower panel's resting
			// position.
			Vector3 p = GARDENTOOLSPOS - GARDENIFACEDOWNPOSHIGH + new Vector3(k * GARDENTOOLSDIST, 0f);
			dspGardenTools[k] = SM.CreateSpriteFromAtlas(k == 0 ? "GardenShovel" : k == 1 ? "GardenIcePick" : "Flower0" + (k - 2), alInterface, dspGardenIfaceDown.transform, 1, p.x, p.y);
			// Only flower tools get a stock counter, indexed by flower kind k - 2.
			if (k > 1)
				nGardenTools[k - 2] = new DKNumber(GameFont2, alInterface, dspGardenTools[k].transform, GARDENTOOLNUMPOS * HILOMULT, flowerbox[k - 2]);
		}
		GardenSelectTool(0);
		gs = GS.GS_GARDEN;
		ss = SS.SS_GARDEN_PREPARE;
		phase = 0;
	}

	void FreeGarden()
	{
		alGarden.Clear();
		alGardenIce.Clear();
		alGardenClouds.Clear();
		alInterface.Clear();
		GardenClouds.Clear();
	}

	void GardenTimeBar(float f)
	{
		dspGardenTimeBar.SetScale(new Vector3(f, 1f, 1f));
		// Scaling alone would shrink the bar about its centre, so the centre moves by half the
		// scaled width to keep the left end fixed; f = 0.5 gives x = -340 + 400 * 0.5 / 2 = -240.
		dspGardenTimeBar.SetPosVec(new Vector3(GARDENTIMEBARX * HILOMULT + GARDENTIMEBARW * f / 2, 0f));
	}

	void GardenSelectTool(int t)
	{
		gardentool = t;
		for (int k = 0; k < GARDENNUMTOOLS; k++)
			dspGardenTools[k].SetScale(k == t ? BTNJUMP1STSCALE : SCALEONE);
	}

	void GardenClick()
	{
		// Clicks are checked against tools first, then clouds, then fields, and the first hit ends
		// handling.
		for (int k = 0; k < GARDENNUMTOOLS; k++)
			if (MPointerInSprite(dspGardenTools[k]))
			{
				sfx.Play(0, false, sfxvol);
				GardenSelectTool(k);
				return;
			}
		foreach (GardenCloud c in GardenClouds)
			if (MPointerInSprite(c.m_sprite))
			{
				// A clicked cloud blows off one screen width and leaves the list so it stops
				// blocking cells; the return right after Remove keeps the foreach from continuing
				// over the changed list.
				c.m_sprite.Move(c.m_pos, c.m_pos + new Vector3(SCRW, 0f), GARDENCLOUDBLOWDUR, ENUM.SAEB.SAEB_STOP);
				c.m_phase = 0;
				GardenClouds.Remove(c);
				return;
			}
		for (int i = 0; i < GARDENHF; i++)
			for (int j = 0; j < GARDENWF; j++)
				if (MPointerInSprite(dspGardenFields[i, j]))
				{
					GardenUseTool(i, j);
					return;
				}
	}

	void GardenUseTool(int i, int j)
	{
		int f = gardentool - 2;
		// Cells under any remaining cloud ignore every tool.
		foreach (GardenCloud c in GardenClouds)
			if (i >= c.m_i - 1 && i <= c.m_i && j >= c.m_j - 1 && j <= c.m_j)
				return;
		// On an iced cell only the ice pick acts, and it only removes the ice.
		if (GardenIce[i, j] > 0)
		{
			if (gardentool == 1)
			{
				GardenIce[i, j] = 0;
				SM.DestroySprite(dspGardenIce[i, j]);
			}
		}
		else if (gardentool == 0 && GardenFlowers[i, j] >= 0)
		{
			GardenFlowers[i, j] = -1;
			SM.DestroySprite(dspGardenFlowers[i, j]);
		}
		else if (gardentool == 0)
		{
			GardenFields[i, j] = 1;
			dspGardenFields[i, j].SetSprite("GardenDug");
		}
		else if (f >= 0 && GardenFields[i, j] > 0 && GardenFlowers[i, j] < 0 && flowerbox[f] > 0)
		{
			GardenFlowers[i, j] = f;
			nGardenTools[f].SetValue(--flowerbox[f]);
			Vector3 p = GardenBoardCor2FldPos(i, j);
			dspGardenFlowers[i, j] = SM.CreateSpriteFromAtlas("Flower0" + f, alGardenIce, AnchorBoard.transform, 1, p.x, p.y);
		}
	}

	bool GardenDone()
	{
		Garden g = Gardens[curgarden];
		for (int i = 0; i < GARDENHF; i++)
			for (int j = 0; j < GARDENWF; j++)
				if (GardenFields[i, j] != g.ReqFld[i, j] || GardenFlowers[i, j] != g.ReqFlw[i, j])
					return false;
		return true;
	}

	void FrameMove_Garden()
	{
		if (ss == SS.SS_GARDEN_PREPARE)
		{
			// The countdown waits for the upper panel to finish sliding in.
			if (phase == 0 && !dspGardenIfaceUp.m_Moving)
			{
				gardencount = 3;
				nGardenCount = new DKNumber(GameFont1, alInterface, AnchorCenterScaled.transform, GARDENCOUNTDOWNPOS, gardencount);
				gptimer = 1f;
				phase++;
			}
			else if (phase == 1 && (gptimer -= dt) <= 0)
			{
				gptimer = 1f;
				// Shows 3, 2 and 1 one second apart; when the count reaches 0 the number is
				// removed and the round timer starts.
				if (--gardencount > 0)
					nGardenCount.SetValue(gardencount);
				else
				{
					nGardenCount.Free();
					gptimer = GARDENTIME;
					ss = SS.SS_GARDEN_NORMAL;
					phase = 0;
				}
			}
		}
		else if (ss == SS.SS_GARDEN_NORMAL)
		{
			gptimer -= dt;
			// The fraction is clamped at 0, so a frame that overshoots the time leaves the bar at
			// zero width.
			GardenTimeBar(Mathf.Max(gptimer, 0f) / GARDENTIME);
			if (lmbpressed)
				GardenClick();
			// Completion is checked before time-out, so finishing on the last frame still wins.
			if (GardenDone())
			{
				// gardensdone keeps the highest garden finished.
				gardensdone = Mathf.Max(gardensdone, curgarden);
				SaveGame();
				MsgShow("MsgGardenDone");
				ss = SS.SS_GARDEN_COMPLETED;
			}
			else if (gptimer <= 0)
			{
				MsgShow("MsgTimeUp");
				ss = SS.SS_GARDEN_TIMEUP;
			}
		}
		else if (phase == 0 && !dspMsg.m_Moving)
		{
			gptimer = GARDENMSGTIME;
			phase++;
		}
		else if (phase == 1 && (gptimer -= dt) <= 0)
		{
			MsgHide();
			phase++;
		}
		else if (phase == 2 && !dspMsg.m_Moving)
		{
			SM.DestroySprite(dspMsg);
			FreeGarden();
			// Only completing the last garden leads to the completion screen; a time-up there
			// returns to the map.
			if (ss == SS.SS_GARDEN_COMPLETED && curgarden == NUMSTAGES)
				InitGameCompleted();
			else
			{
				InitMap();
				AdjustMapPosToLevel(nextlevel);
			}
		}
	}

	void InitGameCompleted()
	{
		dspGameCompleted = SM.CreateSprite("bg/GameCompleted", alBG, null, 1024, 1024);
		dspGameCompleted.SetMasterScale(SCALEONE * HILOMULT);
		dspGameCompleted.Fade(0f, 1f, THEFADEDUR, ENUM.SAEB.SAEB_STOP);
		gs = GS.GS_GAMECOMPLETED;
		phase = 0;
	}

	void FrameMove_GameCompleted()
	{
		// Clicks are ignored until the fade-in has finished.
		if (lmbpressed && !dspGameCompleted.m_Fading)
		{
			sfx.Play(0, false, sfxvol);
			SM.DestroySprite(dspGameCompleted);
			InitMainMenu();
		}
	}
	#endregion
}
