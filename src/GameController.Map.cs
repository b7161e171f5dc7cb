/*
 * Runs the level-select map: InitMap builds a tall scrolling backdrop with one button per level
 * and per garden, each drawn open or locked from nextlevel and gardensdone. FrameMove_Map either
 * drags the map or runs a small popup state machine. A click that did not become a drag opens a
 * level or garden popup through InitMapPopUp, which moves ss away from SS_MAP_NORMAL. Close
 * returns to the map, while Play frees the map and hands over to InitLevel or InitGarden,
 * depending on which popup state is set.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameController : MonoBehaviour
{
	#region Map
	/// <summary>
	/// MAPCLICKDIST is how far the pointer may travel in world units before a press counts as a
	/// drag. PREGOALADVX is the horizontal step between goal icons in the pre-level popup.
	/// </summary>
	internal float MAPCLICKDIST = 10f, PREGOALADVX = 120f;
	/// <summary>
	/// The pointer y and map y captured on the press; a drag offsets the map from mappressmap.
	/// </summary>
	internal float mappressy, mappressmap;
	internal bool mapheld, mapclick;
	internal DKGameButton dgbMapBtnPlay;

	/// <summary>
	/// A level is open once it has been reached and its stage is unlocked. With 15 levels per
	/// stage, level 16 has stage index (16-1)/15 = 1, so it also needs gardensdone of at least 1.
	/// </summary>
	internal bool LevelOpen(int k)
	{
		return k <= nextlevel && (k - 1) / (NUMLEVELS / NUMSTAGES) <= gardensdone;
	}

	/// <summary>
	/// With 15 levels per stage, garden 2 opens once nextlevel exceeds 30, that is, after level 30
	/// has been completed.
	/// </summary>
	internal bool GardenOpen(int s)
	{
		return nextlevel > s * (NUMLEVELS / NUMSTAGES);
	}

	DKSprite MapButton(string name, bool open, float x, float y, int num, DKNumber[] nums)
	{
		// Closed buttons use the atlas entry with a Locked suffix. The number sprite is parented
		// to the button and stored at nums[num].
		DKSprite s = SM.CreateSpriteFromAtlas(open ? name : name + "Locked", alMap, AnchorMap.transform, 1, x * HILOMULT, y * HILOMULT);
		nums[num] = new DKNumber(GameFont2, alMap, s.transform, Vector3.zero, num);
		return s;
	}

	void InitMap()
	{
		for (int k = 0; k < 8; k++)
		{
			// Eight background slices are stacked vertically, each one SCRH above the previous.
			dspMapBG[k] = SM.CreateSprite("map/MapBG" + k, alMap, AnchorMap.transform, 768, 1024);
			dspMapBG[k].SetMasterScale(SCALEONE * HILOMULT);
			dspMapBG[k].SetPosVec(new Vector3(0, k * SCRH));
		}
		for (int k = 1; k <= NUMLEVELS; k++)
		{
			// Levels and gardens are indexed from 1.
			dspMapLevels[k] = MapButton("MapLevel", LevelOpen(k), Levels[k].MapX, Levels[k].MapY, k, nMapLevels);
			dspMapStars[k] = SM.CreateSpriteFromAtlas("MapStars" + levelstars[k], alMap, dspMapLevels[k].transform, 1, 0, -56 * HILOMULT);
		}
		for (int s = 1; s <= NUMSTAGES; s++)
		{
			dspMapGardens[s] = MapButton("MapGarden", GardenOpen(s), Gardens[s].MapX, Gardens[s].MapY, s, nMapGardens);
		}
		gs = GS.GS_MAP;
		ss = SS.SS_MAP_NORMAL;
		phase = 0;
	}

	void FreeMap()
	{
		alMap.Clear();
		SM.Purge();
	}

	void AdjustMapPosToLevel(int level)
	{
		// The level is capped at NUMLEVELS because nextlevel can be one past the last level after
		// that level is completed.
		AnchorMap.transform.localPosition = new Vector3(0, Mathf.Clamp(-Levels[Mathf.Min(level, NUMLEVELS)].MapY * HILOMULT, MapMinY, MapMaxY));
	}

	void InitMapPopUp(SS popupss, string title, int num)
	{
		sfx.Play(0, false, sfxvol);
		PopUpCreate();
		PopUpAdd(title, 0, 330);
		new DKNumber(GameFont1, alPopUp, dspPopUpBG.transform, new Vector3(0, 250) * HILOMULT, num);
		dgbMapBtnPlay = CreateGameButton("PopUpBtnPlay", "ButtonGreen", alPopUp, dspPopUpBG.transform, new Vector3(0, -280) * HILOMULT);
		PopUpSlideIn(false);
		ss = popupss;
		phase = 0;
	}

	void InitPreLevelPopUp()
	{
		InitMapPopUp(SS.SS_PLAYING_PRELEVELPOPUP, "PopUpTitleLevel", curlevel);
		Level lv = Levels[curlevel];
		Dictionary<string, int> goals = new Dictionary<string, int>();
		foreach (KeyValuePair<int, int> r in lv.GoalRequireResource)
			goals["Flower0" + r.Key] = r.Value;
		// Jelly and bug goals carry 0, so no count is drawn under their icons.
		if (lv.GoalClearJelly)
			goals["GoalJelly"] = 0;
		if (lv.GoalRemoveBugs)
			goals["Bug1"] = 0;
		// A level with no flower, jelly or bug goal shows its first star score as the target.
		if (goals.Count == 0)
			goals["GoalScore"] = lv.StarScore[0];
		// Centres the row: three goals start at -PREGOALADVX, then 0, then +PREGOALADVX.
		float x = -(goals.Count - 1) * PREGOALADVX / 2;
		foreach (KeyValuePair<string, int> g in goals)
		{
			PopUpAdd(g.Key, x, 120);
			if (g.Value > 0)
				new DKNumber(GameFont2, alPopUp, dspPopUpBG.transform, new Vector3(x, 60) * HILOMULT, g.Value);
			x += PREGOALADVX;
		}
		PopUpAdd("PopUpMoves", 0, -70);
		new DKNumber(GameFont1, alPopUp, dspPopUpBG.transform, new Vector3(0, -140) * HILOMULT, lv.Moves);
	}

	void FrameMove_Map()
	{
		if (ss == SS.SS_MAP_NORMAL)
		{
			FrameMove_MapNormal();
		}
		else if (phase == 0)
		{
			// Phase 0 waits for the slide-in to finish. Phase 1 waits for Close (phase 2) or Play
			// (phase 3). Phases 2 and 3 wait for the slide-out before acting.
			if (!dspPopUpBG.m_Moving)
				phase++;
		}
		else if (phase == 1)
		{
			if (lmbpressed)
			{
				// Close is tested first, so it wins if both hit boxes contain the pointer.
				if (MPointerInSprite(dspPopUpBtnClose))
					phase = 2;
				else if (MPointerInGameButton(dgbMapBtnPlay))
					phase = 3;
				if (phase > 1)
				{
					sfx.Play(0, false, sfxvol);
					PopUpSlideOut();
				}
			}
		}
		else if (!dspPopUpBG.m_Moving)
		{
			alPopUp.Clear();
			dspPopUpBG = dspPopUpBtnClose = null;
			dgbMapBtnPlay = null;
			if (phase == 2)
			{
				ss = SS.SS_MAP_NORMAL;
				phase = 0;
			}
			else
			{
				// ss still holds the popup state set by InitMapPopUp, which selects between level
				// and garden.
				FreeMap();
				if (ss == SS.SS_PLAYING_PRELEVELPOPUP)
					InitLevel();
				else
					InitGarden();
			}
		}
	}

	void FrameMove_MapNormal()
	{
		float y = AnchorMap.transform.localPosition.y;
		if (lmbpressed)
		{
			mapheld = mapclick = true;
			mappressy = mposw.y;
			mappressmap = y;
		}
		if (mapheld && lmbisdown)
		{
			float d = mposw.y - mappressy;
			if (Mathf.Abs(d) > MAPCLICKDIST)
				mapclick = false;
			// While held, the map follows the pointer and may overshoot its range by up to
			// MAPBORDER on either side.
			y = Mathf.Clamp(mappressmap + d / SCALE, MapMinY - MAPBORDER, MapMaxY + MAPBORDER);
		}
		else
			y = Mathf.Clamp(y, Mathf.Min(y + MAPBORDERSPEED * dt, MapMinY), Mathf.Max(y - MAPBORDERSPEED * dt, MapMaxY));
		// When not held, the clamp above moves y at most MAPBORDERSPEED*dt toward the range and
		// leaves it unchanged inside the range. For example, with MapMinY -1000, y -1040 and a
		// step of 30, the lower bound becomes -1010, so y ends at -1010 and reaches -1000 on the
		// next frame.
		AnchorMap.transform.localPosition = new Vector3(0, y);
		// Only a release that ends a press begun on the map goes on to hit-testing. Both loops
		// stop at once if the press turned into a drag.
		if (!lmbreleased || !mapheld)
			return;
		mapheld = false;
		for (int k = 1; k <= NUMLEVELS && mapclick; k++)
		{
			if (LevelOpen(k) && MPointerInSprite(dspMapLevels[k]))
			{
				curlevel = k;
				InitPreLevelPopUp();
				return;
			}
		}
		for (int s = 1; s <= NUMSTAGES && mapclick; s++)
		{
			if (GardenOpen(s) && MPointerInSprite(dspMapGardens[s]))
			{
				curgarden = s;
				InitMapPopUp(SS.SS_PLAYING_PREGARDENPOPUP, "PopUpTitleGarden", s);
				return;
			}
		}
	}
	#endregion
}
