/*
 * Holds GameController's state enums, small board data types and helpers. AddFeedItem moves a
 * flower, with any plus value and bug, from one board cell to another and queues the move in
 * Feeds. The static comparers give sort orders for cell coordinates, scored positions and feed
 * items. Focus handling pauses and resumes time and the three audio players together. The helpers
 * read and write the board arrays BoardFields, dspFlowers, dspPluses, dspBugs and BoardPlusValues.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public partial class GameController : MonoBehaviour
{
	#region Data Struct & Objects
	private enum GS
	{       
		GS_START = 0,
		GS_SPLASH,
		GS_MENU,
		GS_MAP,
		GS_PLAYING,
		GS_GARDEN,
		GS_GAMECOMPLETED,
	}

	/// <summary>
	/// Sub-states, grouped by prefix under the top-level state they belong to; SS_HTPPOPUP has no
	/// such prefix.
	/// </summary>
	private enum SS
	{
		SS_MENU_MAIN = 0,
		
		SS_MAP_NORMAL,
		
		SS_PLAYING_NORMAL,
		SS_PLAYING_SWAPPING,
		SS_PLAYING_MATCHING,
		SS_PLAYING_FEEDING,
		SS_PLAYING_WAITFORFLOWERSTOFLY,
		SS_PLAYING_CHECKFORCOMPLETION,
		SS_PLAYING_REQFLOWERSDISAPPEARING,
		SS_PLAYING_MOVEDONE,
		SS_PLAYING_LEVELFAILED,
		SS_PLAYING_NOMOREMOVES,
		SS_PLAYING_LEVELCOMPLETE,
		SS_PLAYING_POWERUP,
		SS_PLAYING_PRELEVELPOPUP,
		SS_PLAYING_PREGARDENPOPUP,
		
		SS_GARDEN_PREPARE,
		SS_GARDEN_NORMAL,
		SS_GARDEN_TIMEUP,
		SS_GARDEN_COMPLETED,
		
		SS_HTPPOPUP,
	}
	#endregion

	#region Structs
	/// <summary>
	/// Board cell coordinate; == and != compare both i and j, so two coords are equal only when
	/// both match.
	/// </summary>
	public struct sCoord
	{
		public int i, j;
		public sCoord(int ci, int cj) { i = ci; j = cj; }
		public static bool operator ==(sCoord lhs, sCoord rhs)
		{
			return (lhs.i == rhs.i) && (lhs.j == rhs.j);
		}
		public static bool operator!=(sCoord lhs, sCoord rhs)
		{
			return !((lhs.i == rhs.i) && (lhs.j == rhs.j));
		}
	}

	/// <summary>
	/// Board cell paired with an integer value; the comparers below sort lists of these either by
	/// value or by position.
	/// </summary>
	public struct PosValue
	{
		public int i, j, m_value;
		public PosValue(int pi, int pj, int v)
		{
			i = pi; j = pj;
			m_value = v;
		}
	}

	/// <summary>
	/// One flower move from src to dst; m_value is the sort key used by CmpFeedItemA and
	/// CmpFeedItemD.
	/// </summary>
	public class FeedItem
	{
		public sCoord src, dst;
		public float spawnery;
		public int flower;
		public Stack<Vector3> path;
		public Vector3 curdir;
		public int m_value;
		public FeedItem(int value)
		{
			m_value = value;
		}
		public FeedItem(sCoord s, sCoord d, int value)
		{
			src = s; dst = d;
			m_value = value;
		}
	}

	public struct BasketFlower
	{
		public Vector3 p0, p1, t0, t1;
		public float fract, fractspeed;
		public DKSprite sprite;
		public BasketFlower(Vector3 pp0, Vector3 pp1, Vector3 pt0, Vector3 pt1, float pfractspeed, DKSprite psprite)
		{
			p0 = pp0; p1 = pp1;
			t0 = pt0; t1 = pt1;
			fract = 0f; fractspeed = pfractspeed;
			sprite = psprite;
		}
	}
	public struct FlyingPlusOne
	{
		public int i, j;
		public Vector3 src, dst, velocity;
		public bool done;
		public DKSprite sprite;
		public FlyingPlusOne(int pi, int pj, Vector3 psrc, Vector3 pdst, Vector3 pvelocity, DKSprite psprite)
		{
			i = pi; j = pj;
			src = psrc; dst = pdst;
			velocity = pvelocity; done = false;
			sprite = psprite;
			
		}

	}
	#endregion

	#region Helper Functions
	/// <summary>
	/// Takes the flower at (srci, srcj) into a FeedItem bound for (dsti, dstj) and sets the source
	/// cell's flower to -1. With cutoff, the source sprite is hidden. Without it, the oldest SFeeds
	/// entry is dropped and a new one is queued with the source cell as its destination and that
	/// cell's SpawnerDist as its value.
	/// </summary>
	private void AddFeedItem(int srci, int srcj, int dsti, int dstj, bool cutoff)
	{
		FeedItem fi = new FeedItem(new sCoord(srci, srcj), new sCoord(dsti, dstj), 0);
		fi.flower = BoardFields[srci, srcj].Flower;
		BoardFields[srci, srcj].Flower = -1;
		if (cutoff)
			dspFlowers[srci, srcj].Disable();
		fi.spawnery = 10000f;
		Feeds.Add(fi);
		if (!cutoff)
		{
			SFeeds.RemoveAt(0);
			SFeeds.Add(new FeedItem(new sCoord(), new sCoord(srci, srcj), BoardFields[srci, srcj].SpawnerDist));
		}

		// Plus values travel with the flower only on levels that require resources; the source
		// digit is then cleared so the value sits in one cell only.
		if (Levels[curlevel].GoalRequireResource.Count > 0 && BoardPlusValues[srci, srcj] > 0)
		{
			BoardPlusValues[fi.dst.i, fi.dst.j] = BoardPlusValues[srci, srcj];
			dspPluses[fi.dst.i, fi.dst.j].Enable();
			dspPluses[fi.dst.i, fi.dst.j].SetSprite("Digit_Plus_" + BoardPlusValues[srci, srcj]);

			BoardPlusValues[srci, srcj] = 0;
			dspPluses[srci, srcj].Disable();
		}

		// Only bug values 1 and 2 move with the flower. If the destination already has a bug, a
		// temporary sprite of that bug goes into BugsToRemove with the larger of the two values:
		// source 1 onto destination 2 records 2, and source 2 onto destination 1 also records 2.
		int srcbug = BoardFields[srci, srcj].Bug;
		int dstbug = BoardFields[fi.dst.i, fi.dst.j].Bug;
		if (srcbug > 0 && srcbug < 3)
		{
			if (dstbug > 0)
			{
				DKSprite bugdkspt = SM.CreateSpriteFromAtlas("Bug" + dstbug, alBugs, AnchorBoard.transform, 1, 0f, 0f);
				bugdkspt.SetPosVec(BoardCor2FlwPos(fi.dst.i, fi.dst.j));
				if (dstbug > srcbug)
					BugsToRemove.Add(new PosValue(fi.dst.i, fi.dst.j, dstbug), bugdkspt);
				else
					BugsToRemove.Add(new PosValue(fi.dst.i, fi.dst.j, srcbug), bugdkspt);
			}
			BoardFields[fi.dst.i, fi.dst.j].Bug = srcbug;
			// The destination bug sprite is reused when it exists, then parented under the
			// destination flower sprite at local position zero so it moves with that flower.
			if (dspBugs[fi.dst.i, fi.dst.j] == null)
				dspBugs[fi.dst.i, fi.dst.j] = SM.CreateSpriteFromAtlas("Bug" + srcbug, alBugs, AnchorBoard.transform, 1, 0f, 0f);
			else
			{
				dspBugs[fi.dst.i, fi.dst.j].Enable();
				dspBugs[fi.dst.i, fi.dst.j].SetSprite("Bug" + srcbug);											
			}
			dspBugs[fi.dst.i, fi.dst.j].name = string.Format("spBugs[{0},{1}]", fi.dst.i, fi.dst.j);
			dspBugs[fi.dst.i, fi.dst.j].transform.parent = dspFlowers[fi.dst.i,fi.dst.j].transform;
			dspBugs[fi.dst.i, fi.dst.j].SetMasterScale(SCALEONE);
			dspBugs[fi.dst.i, fi.dst.j].SetPosVec(Vector3.zero);		

			BoardFields[srci, srcj].Bug = 0;
			dspBugs[srci, srcj].Disable();
		}
	}
	#endregion

	#region Steps
	#region OnApplicationEvents
	private void OnApplicationPause(bool pausestatus)
	{
		if (!pausestatus && gameup)
		{
		}
	}
	#endregion

	#region ConversionHelpers
	/// <summary>
	/// Copies the pixels into a new Texture2D; the cast throws if tex is not a Texture2D, and
	/// GetPixels needs a readable texture.
	/// </summary>
	private Texture2D TexToTex2D(Texture tex)
	{
		Color[] cols = ((Texture2D)tex).GetPixels();
		Texture2D newtex = new Texture2D(tex.width, tex.height);
		newtex.SetPixels(cols);
		newtex.Apply();
		return newtex;
	}

	#endregion

	#region Compare Functors
	/// <summary>
	/// Ascending by m_value; CmpPosValueByValD below gives the same order reversed.
	/// </summary>
	public static int CmpPosValueByValA(PosValue x, PosValue y)
	{
		if (x.m_value < y.m_value) return -1;
		if (x.m_value > y.m_value) return 1;
		return 0;
	}
	public static int CmpPosValueByValD(PosValue x, PosValue y)
	{
		if (x.m_value < y.m_value) return 1;
		if (x.m_value > y.m_value) return -1;
		return 0;
	}
	/// <summary>
	/// Row-major order: by i, then by j, both ascending.
	/// </summary>
	public static int CmpPosValueByPos(PosValue x, PosValue y)
	{
		if (x.i > y.i) return 1;
		if (x.i < y.i) return -1;
		if (x.j > y.j) return 1;
		if (x.j < y.j) return -1;
		return 0;
	}
	/// <summary>
	/// Highest m_value first; ties go by dst.j ascending, then by dst.i descending. Example: equal
	/// values at (2,1) and (5,1) put (5,1) first.
	/// </summary>
	public static int CmpFeedItemD(FeedItem x, FeedItem y)
	{
		if (x.m_value < y.m_value) return 1;
		if (x.m_value > y.m_value) return -1;
		if (x.dst.j < y.dst.j) return -1;
		if (x.dst.j > y.dst.j) return 1;
		if (x.dst.i > y.dst.i) return -1;
		if (x.dst.i < y.dst.i) return 1;
		return 0;

	}
	/// <summary>
	/// Ascending by m_value only; items with equal values compare as equal.
	/// </summary>
	public static int CmpFeedItemA(FeedItem x, FeedItem y)
	{
		if (x.m_value < y.m_value) return -1;
		if (x.m_value > y.m_value) return 1;
		return 0;

	}
	/// <summary>
	/// i ascending, then j descending.
	/// </summary>
	public static int CmpsCoordIaJd(sCoord x, sCoord y)
	{
		if (x.i < y.i) return -1;
		if (x.i > y.i) return 1;
		if (x.j < y.j) return 1;
		if (x.j > y.j) return -1;
		return 0;
	}
	/// <summary>
	/// i then j, both ascending.
	/// </summary>
	public static int CmpsCoordIaJa(sCoord x, sCoord y)
	{
		if (x.i < y.i) return -1;
		if (x.i > y.i) return 1;
		if (x.j < y.j) return -1;
		if (x.j > y.j) return 1;
		return 0;
	}
	/// <summary>
	/// i then j, both descending.
	/// </summary>
	public static int CmpsCoordIdJd(sCoord x, sCoord y)
	{
		if (x.i < y.i) return 1;
		if (x.i > y.i) return -1;
		if (x.j < y.j) return 1;
		if (x.j > y.j) return -1;
		return 0;
	}
	/// <summary>
	/// i descending, then j ascending.
	/// </summary>
	public static int CmpsCoordIdJa(sCoord x, sCoord y)
	{
		if (x.i < y.i) return 1;
		if (x.i > y.i) return -1;
		if (x.j < y.j) return -1;
		if (x.j > y.j) return 1;
		return 0;
	}
	#endregion
		
	#region Focus Helpers
	/// <summary>
	/// Pauses only on losing focus while running and resumes only on regaining focus while paused,
	/// so repeated events of the same kind do nothing.
	/// </summary>
	private void OnApplicationFocus(bool focusstatus)
	{
		if (focusstatus && gamepaused)
			PauseGame(false);
		else if (!focusstatus && !gamepaused)
			PauseGame(true);
	}
	/// <summary>
	/// Pausing stops each of the music, ambient and sound-effect players that exists and sets
	/// Time.timeScale to 0. Resuming undoes these steps in reverse order, clears gamepaused last
	/// and sets dt to 0.01.
	/// </summary>
	private void PauseGame(bool pause)
	{
		if (pause)
		{
			gamepaused = true;
			if (mus != null)
				mus.PauseAll(true);
			if (amb != null)
				amb.PauseAll(true);
			if (sfx != null)
				sfx.PauseAll(true);
			Time.timeScale = 0f;
		}
		else
		{
			Time.timeScale = 1f;
			if (mus != null)
				mus.PauseAll(false);
			if (amb != null)
				amb.PauseAll(false);
			if (sfx != null)
				sfx.PauseAll(false);
			gamepaused = false;
			dt = 0.01f;
		}
	}
	#endregion

	#endregion

	#region Ads
	public void Ads_ShowInterstitial()
	{
	}
	public bool Ads_ProceedWithGame()
	{
		return true;
	}
	#endregion
}
