/*
 * Plays one level. InitLevel copies the level's fields, goals and moves into fresh board arrays
 * and builds the board and HUD sprites; FrameMove_Playing then drives each move through states
 * held in ss. A swap waits for its animation and is undone if it makes neither a water power-up
 * nor a line. Otherwise it costs a move and runs removal, feeding and a wait for animations,
 * repeating while FindLines still finds lines. SS_PLAYING_MOVEDONE then opens the end popup,
 * shuffles when no move is left, or returns to input. Busy gates every waiting step.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameController : MonoBehaviour
{
	internal const float SWAPDUR = 0.15f, MSGTIME = 1f, GOALADVX = 110f;
	internal sCoord sel, swa, swb;
	internal DKNumber nScore, nMoves;
	internal DKGameButton dgbPopUpBtnMap, dgbPopUpBtnRetry;

	#region Playing
	void InitLevel()
	{
		Level lv = Levels[curlevel];
		score = 0;
		movesleft = lv.Moves;
		sel = new sCoord(-1, -1);
		CollectedFlowers = new int[REGULARFLOWERS];
		// This is a copy, so changes to GoalRequiredResources do not reach the level data.
		GoalRequiredResources = new Dictionary<int, int>(lv.GoalRequireResource);
		// Goal order here (flower goals, then jelly, then bugs) sets the HUD layout below.
		Goals = new List<int>(GoalRequiredResources.Keys);
		if (lv.GoalClearJelly)
			Goals.Add(GOALJELLY);
		if (lv.GoalRemoveBugs)
			Goals.Add(GOALBUGS);
		BoardFields = new Field[BOARDHF, BOARDWF];
		BoardFieldExists = new bool[BOARDHF, BOARDWF];
		BoardPlusValues = new int[BOARDHF, BOARDWF];
		dspBugs = new DKSprite[BOARDHF, BOARDWF];
		foreach (Field lf in lv.Fields)
		{
			// Only listed fields are built; cells left null are holes in the board.
			Field f = BoardFields[lf.i, lf.j] = new Field(lf.i, lf.j);
			f.Flower = lf.Flower;
			f.Bug = lf.Bug;
			f.Jelly = lf.Jelly;
			BoardFieldExists[f.i, f.j] = true;
		}
		foreach (Field f in BoardFields)
		{
			if (f == null) continue;
			// Counts up from the field's starting SpawnerDist to the first existing row in column
			// j, then turns that row into a distance: if that row is 1 and f.i is 4, SpawnerDist
			// becomes 3.
			while (!BoardFieldExists[f.SpawnerDist, f.j])
				f.SpawnerDist++;
			f.SpawnerDist = f.i - f.SpawnerDist;
			// Unset flowers are drawn at random and redrawn while FindLines reports lines and
			// marks this field in matched. This way no ready line starts through the cell being
			// filled.
			if (f.Flower < 0)
				do
					f.Flower = RandomFlower();
				while (FindLines() > 0 && matched[f.i, f.j]);
			Vector3 p = BoardCor2FlwPos(f.i, f.j);
			// Board backgrounds are indexed one higher in each direction, matching the lookup in
			// FrameMove_PlayingNormal.
			dspBoardBG[f.i + 1, f.j + 1] = SM.CreateSpriteFromAtlas("BoardField", alBoard, AnchorBoard.transform, 1, p.x, p.y);
			if (f.Jelly)
				dspBoardFeature[f.i, f.j] = SM.CreateSpriteFromAtlas("Jelly", alBoard, AnchorBoard.transform, 1, p.x, p.y);
			// Created with a placeholder image; ShowField then sets the real flower and position.
			// Pluses and bugs are children of the flower sprite, so they travel with it.
			DKSprite s = dspFlowers[f.i, f.j] = SM.CreateSpriteFromAtlas("Flower00", alFlowers, AnchorBoard.transform);
			s.name = string.Format("spFlowers[{0},{1}]", f.i, f.j);
			dspPluses[f.i, f.j] = SM.CreateSpriteFromAtlas("Digit_Plus_1", alPluses, s.transform, 1, PLUSCOORDS.x, PLUSCOORDS.y);
			if (f.Bug > 0)
				dspBugs[f.i, f.j] = SM.CreateSpriteFromAtlas("Bug" + f.Bug, alBugs, s.transform);
			ShowField(f.i, f.j);
		}
		Transform tl = AnchorTL.transform;
		SM.CreateSpriteFromAtlas("LevelTopBar", alInterface, tl, 1, 384 * HILOMULT, -90 * HILOMULT);
		SM.CreateSpriteFromAtlas("LblScore", alInterface, tl, 1, 110 * HILOMULT, -50 * HILOMULT);
		SM.CreateSpriteFromAtlas("LblMoves", alInterface, tl, 1, 280 * HILOMULT, -50 * HILOMULT);
		nScore = new DKNumber(GameFont1, alInterface, tl, new Vector3(110, -110) * HILOMULT, 0);
		nMoves = new DKNumber(GameFont1, alInterface, tl, new Vector3(280, -110) * HILOMULT, 0);
		for (int k = 0; k < Goals.Count; k++)
		{
			int g = Goals[k];
			Vector3 p = new Vector3(440 + GOALADVX * k, -70) * HILOMULT;
			dspReqRes[g] = SM.CreateSpriteFromAtlas(g == GOALJELLY ? "GoalJelly" : g == GOALBUGS ? "Bug1" : "Flower0" + g, alInterface, tl, 1, p.x, p.y);
			nReqRes[g] = new DKNumber(GameFont2, alInterface, tl, p + new Vector3(0, -60) * HILOMULT, 0);
		}
		// Fills the numbers created at 0 above. Starting in SS_PLAYING_MOVEDONE makes the first
		// frame check goals and available moves before accepting input.
		UpdateIface();
		gs = GS.GS_PLAYING;
		ss = SS.SS_PLAYING_MOVEDONE;
		phase = 0;
	}

	void FreeLevel()
	{
		alBoard.Clear();
		alFlowers.Clear();
		alPluses.Clear();
		alBugs.Clear();
		alInterface.Clear();
		// These are keyed by goal, so they are emptied ready for the next level's goals.
		dspReqRes.Clear();
		nReqRes.Clear();
		SM.Purge();
	}

	void UpdateIface()
	{
		nScore.SetValue(score);
		nMoves.SetValue(movesleft);
		foreach (int g in Goals)
			nReqRes[g].SetValue(GoalLeft(g));
	}

	void ShowField(int i, int j)
	{
		int f = BoardFields[i, j].Flower, v = BoardPlusValues[i, j];
		DKSprite s = dspFlowers[i, j];
		// A negative flower hides the sprite. The plus badge shows only for values above 0, using
		// Digit_Plus_ followed by the value.
		s.m_Enabled = f >= 0;
		if (f >= 0)
			s.SetSprite("Flower0" + f);
		s.SetPosVec(BoardCor2FlwPos(i, j));
		dspPluses[i, j].m_Enabled = v > 0;
		if (v > 0)
			dspPluses[i, j].SetSprite("Digit_Plus_" + v);
	}

	void SwapAnim(sCoord a, sCoord b)
	{
		// The data is swapped first, so each sprite already shows its new flower and is animated
		// from the other cell into its own. Calling this again undoes the swap.
		SwapFields(a, b);
		ShowField(a.i, a.j);
		ShowField(b.i, b.j);
		dspFlowers[a.i, a.j].Move(BoardCor2FlwPos(b.i, b.j), BoardCor2FlwPos(a.i, a.j), SWAPDUR, ENUM.SAEB.SAEB_STOP);
		dspFlowers[b.i, b.j].Move(BoardCor2FlwPos(a.i, a.j), BoardCor2FlwPos(b.i, b.j), SWAPDUR, ENUM.SAEB.SAEB_STOP);
	}

	bool Busy()
	{
		foreach (DKSprite s in alFlowers.m_Sprites)
			if (s.m_Moving)
				return true;
		foreach (DKSprite s in BugsToRemove.Values)
			if (s.m_Fading)
				return true;
		return MovingWaters.Count > 0;
	}

	void FrameMove_Playing()
	{
		if (ss == SS.SS_HTPPOPUP)
		{
			FrameMove_HTPPopUp();
			return;
		}
		if (ss == SS.SS_PLAYING_NORMAL)
			FrameMove_PlayingNormal();
		else if (ss == SS.SS_PLAYING_SWAPPING)
		{
			if (Busy())
				return;
			// Phase 1 means the animation that just finished was the undo swap.
			if (phase == 1)
				ss = SS.SS_PLAYING_NORMAL;
			else if (Water(swa, swb) || FindLines() > 0)
			{
				movesleft--;
				// A move is spent only on a productive swap. When Water holds, the power-up path
				// is taken even if lines exist as well.
				ss = Water(swa, swb) ? SS.SS_PLAYING_POWERUP : SS.SS_PLAYING_MATCHING;
			}
			else
			{
				SwapAnim(swa, swb);
				phase = 1;
			}
		}
		else if (ss == SS.SS_PLAYING_MATCHING || ss == SS.SS_PLAYING_POWERUP)
		{
			if (ss == SS.SS_PLAYING_MATCHING)
				RemoveMatches();
			else
				RemovePowerUp();
			UpdateIface();
			ss = SS.SS_PLAYING_FEEDING;
		}
		else if (ss == SS.SS_PLAYING_FEEDING)
		{
			Feed();
			ss = SS.SS_PLAYING_WAITFORFLOWERSTOFLY;
		}
		else if (ss == SS.SS_PLAYING_WAITFORFLOWERSTOFLY)
		{
			if (Busy())
				return;
			foreach (DKSprite s in BugsToRemove.Values)
				SM.DestroySprite(s);
			BugsToRemove.Clear();
			// Bugs marked for removal are destroyed only after their fade ends. The completion
			// check then loops back to matching while cascades keep forming lines.
			ss = SS.SS_PLAYING_CHECKFORCOMPLETION;
		}
		else if (ss == SS.SS_PLAYING_CHECKFORCOMPLETION)
			ss = FindLines() > 0 ? SS.SS_PLAYING_MATCHING : SS.SS_PLAYING_MOVEDONE;
		else if (ss == SS.SS_PLAYING_MOVEDONE)
		{
			phase = 0;
			// Meeting the goals wins even on the last move. Otherwise, running out of moves fails
			// the level, and a board with no valid move goes to the shuffle sequence.
			if (GoalsMet() || movesleft <= 0)
				InitPopUpLevelEnd(GoalsMet());
			else
				ss = HasMoves() ? SS.SS_PLAYING_NORMAL : SS.SS_PLAYING_NOMOREMOVES;
		}
		else if (ss == SS.SS_PLAYING_NOMOREMOVES)
			FrameMove_NoMoreMoves();
		else
			FrameMove_LevelEnd();
	}

	void FrameMove_PlayingNormal()
	{
		sCoord c = new sCoord(-1, -1);
		// Hit-tests the background of every existing cell; the last hit in array order wins.
		foreach (Field f in BoardFields)
			if (f != null && MPointerInSprite(dspBoardBG[f.i + 1, f.j + 1]))
				c = new sCoord(f.i, f.j);
		// Input is read while the button is down, so dragging from a selected cell onto a
		// neighbour swaps just as two separate clicks do.
		if (c.i < 0 || !lmbisdown)
			return;
		// Only neighbours swap. With sel at (3,4), c at (3,5) gives 0+1 = 1 and swaps, while (4,5)
		// gives 2 and, on a fresh press, becomes the new selection.
		if (sel.i >= 0 && Mathf.Abs(c.i - sel.i) + Mathf.Abs(c.j - sel.j) == 1)
		{
			swa = sel;
			swb = c;
			sel = new sCoord(-1, -1);
			SwapAnim(swa, swb);
			ss = SS.SS_PLAYING_SWAPPING;
			phase = 0;
		}
		else if (lmbpressed)
			sel = c;
	}

	void FrameMove_NoMoreMoves()
	{
		// Phase 0 shows the message and starts a MSGTIME countdown. Phase 1 shuffles when the
		// countdown runs out. Phase 2 waits for the message to leave, then removes it.
		if (phase == 0)
		{
			MsgShow("MsgNoMoreMoves");
			gptimer = MSGTIME;
			phase++;
		}
		else if (phase == 1 && (gptimer -= dt) <= 0)
		{
			Shuffle();
			MsgHide();
			phase++;
		}
		else if (phase == 2 && !dspMsg.m_Moving)
		{
			SM.DestroySprite(dspMsg);
			ss = SS.SS_PLAYING_NORMAL;
		}
	}

	void InitPopUpLevelEnd(bool complete)
	{
		PopUpCreate();
		PopUpAdd(complete ? "TxtLevelComplete" : "TxtLevelFailed", 0, 330);
		dgbPopUpBtnMap = CreateGameButton("PopUpBtnMap", "ButtonGreen", alPopUp, dspPopUpBG.transform, new Vector3(complete ? 0 : -150, -300) * HILOMULT);
		// Failed is the default; it is replaced below for a completed level.
		ss = SS.SS_PLAYING_LEVELFAILED;
		if (!complete)
			dgbPopUpBtnRetry = CreateGameButton("PopUpBtnRetry", "ButtonGreen", alPopUp, dspPopUpBG.transform, new Vector3(150, -300) * HILOMULT);
		else
		{
			ss = SS.SS_PLAYING_LEVELCOMPLETE;
			int stars = Stars(), n = 0;
			for (int k = 0; k < stars; k++)
				PopUpAdd("Star", (k - 1) * 100, 220);
			new DKNumber(GameFont1, alPopUp, dspPopUpBG.transform, new Vector3(0, 120) * HILOMULT, score);
			for (int k = 0; k < REGULARFLOWERS; k++)
				if (Levels[curlevel].IncludeFlowers[k])
				{
					// Only flowers included in the level are listed, packed rightward from -250 in
					// steps of 100.
					dspPopUpCollected[k] = PopUpAdd("Flower0" + k, -250 + 100 * n++, 0);
					nPopUpCollected[k] = new DKNumber(GameFont2, alPopUp, dspPopUpCollected[k].transform, new Vector3(0, -60) * HILOMULT, CollectedFlowers[k]);
					// Collected flowers are added to the running flowerbox total. The best stars
					// and score are kept, nextlevel only ever advances, and then everything is
					// saved.
					flowerbox[k] += CollectedFlowers[k];
				}
			levelstars[curlevel] = Mathf.Max(levelstars[curlevel], stars);
			levelscores[curlevel] = Mathf.Max(levelscores[curlevel], score);
			nextlevel = Mathf.Max(nextlevel, curlevel + 1);
			SaveGame();
		}
		PopUpSlideIn(false);
	}

	void FrameMove_LevelEnd()
	{
		if (phase == 0 && !dspPopUpBG.m_Moving)
			phase++;
		else if (phase == 1 && lmbpressed)
		{
			// Retry exists only on the failed popup, hence the null check; it is tested before
			// Close and Map.
			if (dgbPopUpBtnRetry != null && MPointerInGameButton(dgbPopUpBtnRetry))
				phase = 3;
			else if (MPointerInSprite(dspPopUpBtnClose) || MPointerInGameButton(dgbPopUpBtnMap))
				phase = 2;
			if (phase > 1)
			{
				sfx.Play(0, false, sfxvol);
				PopUpSlideOut();
			}
		}
		else if (phase > 1 && !dspPopUpBG.m_Moving)
		{
			alPopUp.Clear();
			dspPopUpBG = dspPopUpBtnClose = null;
			dgbPopUpBtnMap = dgbPopUpBtnRetry = null;
			// Phase 3 restarts the same curlevel; phase 2 returns to the map scrolled to
			// nextlevel.
			FreeLevel();
			if (phase == 3)
				InitLevel();
			else
			{
				InitMap();
				AdjustMapPosToLevel(nextlevel);
			}
		}
	}
	#endregion
}
