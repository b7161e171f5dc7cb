/*
 * Declares the state shared by every part of the GameController partial class. It covers scene
 * links set from outside, the game state and sub-state with phase counters, and screen and input
 * values. It also holds progress and level data, board arrays indexed [row, column], tween
 * waypoint lists, sound, map and garden layout values, and the sprite albums and handles the other
 * parts create and free. Awake publishes the instance through a static field. MsgShow and MsgHide
 * slide a message sprite in and out with the message waypoint lists.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameController : MonoBehaviour
{
	#region Public Scene Links
	/// <summary>
	/// Set in Awake to the most recently awakened controller.
	/// </summary>
	public static GameController Instance;
	public Material matSprite, matPixelSnap, matParticles_Water;
	public GameObject AnchorBoard;
	public DKAlbum alFlowers;
	public DKSprite[,] dspFlowers;
	public List<MovingWater> MovingWaters = new List<MovingWater>();
	public float WATERMOVEDUR = 0.4f;
	/// <summary>
	/// Garden cell size in pixels; plan thumbnails are scaled by GARDENPLANADVX / GARDENFIELDW, 24
	/// / 96 = 0.25.
	/// </summary>
	public float GARDENFIELDW = 96f, GARDENFIELDH = 96f;
	#endregion

	#region States
	/// <summary>
	/// gs selects the top-level mode and ss the step within it; entering a garden sets both.
	/// </summary>
	private GS gs = GS.GS_START, htpnextgs;
	private SS ss = SS.SS_MENU_MAIN, htpnextss;
	/// <summary>
	/// phase counts timed sub-steps within one sub-state and is reset to 0 whenever the garden code
	/// changes ss.
	/// </summary>
	internal int phase, splashind, htpcurpage, htpnextphase;
	/// <summary>
	/// dt is the frame time that timers subtract; gptimer is a countdown in seconds used for the
	/// garden countdown, the round time and the message hold.
	/// </summary>
	internal float dt, gptimer;
	internal bool gameup, gamepaused;
	internal Texture2D splashtex;
	#endregion

	#region Screen
	/// <summary>
	/// MAXASPECT equals SCRH / SCRW, 1024 / 768.
	/// </summary>
	internal float SCRW = 768f, SCRH = 1024f, SCRASPECT, MAXASPECT = 1.3333333f, curaspect;
	internal int MINSCRW = 480, MINSCRH = 640;
	internal int curscrw, curscrh, lastscrw, lastscrh, maxscrw, maxscrh, nativescrw, nativescrh;
	internal bool lastwasfullscreen, HIRES = false;
	/// <summary>
	/// HILOMULT scales pixel offsets given for the low-resolution layout, such as the time bar's x
	/// and the tool number position.
	/// </summary>
	internal int HILOMULT = 1;
	internal string HILOEXT = "LO";
	internal float SCALE = 1f, SCALEX = 1f, SCALEY = 1f;
	internal Vector3 vSCALE, SCALEONE = new Vector3(1f, 1f, 1f);
	internal Vector3 mpointer, mposw;
	/// <summary>
	/// The garden and game-completed screens react to clicks only through lmbpressed.
	/// </summary>
	internal bool lmbpressed, lmbisdown, lmbreleased;
	internal Material matSpriteAction, matSpriteBG, matPixelSnapAction, matPixelSnapBG, DefaultMaterial;
	internal GameObject AnchorCenterScaled, AnchorTL, AnchorBL, AnchorMap;
	internal Vector3 ancbrdpos, ancbrddelta;
	#endregion

	#region Progress
	internal FileManager fileManager = new FileManager();
	/// <summary>
	/// nextlevel starts at 1 because Levels and Gardens are filled from index 1, leaving slot 0
	/// unused.
	/// </summary>
	internal int NUMLEVELS, NUMSTAGES, curlevel, curgarden, nextlevel = 1, gardensdone;
	internal Level[] Levels;
	internal Garden[] Gardens;
	/// <summary>
	/// levelstars, levelscores and flowerbox are saved. flowerbox is the per-flower stock spent on
	/// garden planting, and CollectedFlowers counts board removals by kind.
	/// </summary>
	internal int[] levelstars, levelscores, flowerbox, CollectedFlowers;
	internal bool musicon = true, sfxon = true;
	#endregion

	#region Board
	/// <summary>
	/// Regular flowers are 0 to 6, the value REGULARFLOWERS itself marks water, and -1 marks an
	/// empty cell.
	/// </summary>
	internal const int REGULARFLOWERS = 7;
	internal int BOARDHF = 9, BOARDWF = 9;
	internal float FIELDW = 80f, FIELDH = 80f, SCOREBARW = 300f;
	internal Vector3[] BOARDBGRELPOS;
	internal Vector3 PLUSCOORDS, handpos;
	internal Field[,] BoardFields;
	/// <summary>
	/// BoardFieldExists marks the grid cells that belong to the level shape, as checked by Exists.
	/// </summary>
	internal bool[,] BoardFieldExists, BoardCutOffFieldExists, BoardPlusAffected;
	/// <summary>
	/// BoardPlusValues holds each cell's plus bonus, which swaps move along with the flower.
	/// </summary>
	internal int[,] BoardCutOffPressure, BoardPlusValues, BoardQueenBugCnt, BoardBGFirst;
	internal int[,,] BoardMatches;
	/// <summary>
	/// Feeds holds the falls to animate, and SFeeds holds the empty cells still waiting for a
	/// flower during Feed.
	/// </summary>
	internal List<FeedItem> Feeds = new List<FeedItem>(), SFeeds = new List<FeedItem>();
	/// <summary>
	/// The bugs listed here fade out at the end of each Feed.
	/// </summary>
	internal Dictionary<PosValue, DKSprite> BugsToRemove = new Dictionary<PosValue, DKSprite>();
	/// <summary>
	/// Remaining count per required flower, lowered by each removed flower plus its bonus; the goal
	/// is met at 0 or below.
	/// </summary>
	internal Dictionary<int, int> GoalRequiredResources;
	#endregion

	#region Animation Lists
	/// <summary>
	/// Waypoint lists for DKSprite.MoveListSet and ScaleListSet; MSGSHOWLIST and MSGHIDELIST drive
	/// the message slide.
	/// </summary>
	internal List<DKSprite.MSWP> BTNJUMPLIST = new List<DKSprite.MSWP>(), SCALESHOWLIST = new List<DKSprite.MSWP>(), SCALEHIDELIST = new List<DKSprite.MSWP>();
	internal List<DKSprite.MSWP> POPUPSHOWLIST = new List<DKSprite.MSWP>(), POPUPHIDELIST = new List<DKSprite.MSWP>();
	internal List<DKSprite.MSWP> POPUPSHOWLISTWFB = new List<DKSprite.MSWP>(), POPUPHIDELISTWFB = new List<DKSprite.MSWP>();
	internal List<DKSprite.MSWP> MSGSHOWLIST = new List<DKSprite.MSWP>(), MSGHIDELIST = new List<DKSprite.MSWP>();
	/// <summary>
	/// BTNJUMP1STSCALE also enlarges the selected garden tool.
	/// </summary>
	internal Vector3 BTNJUMP1STSCALE = new Vector3(1.2f, 1.2f, 1f), BTNJUMP2NDSCALE = new Vector3(1.1f, 1.1f, 1f);
	internal Vector3 SCALESHOWHIDESCALE = new Vector3(1.1f, 1.1f, 1f), BREATHINGSMALLSCALE = new Vector3(0.95f, 0.95f, 1f);
	/// <summary>
	/// THEFADEDUR is the shared fade time, used for bug fades and the completion screen.
	/// </summary>
	internal float BTNJUMPPARTDUR = 0.08f, SCALESHOWHIDELONGDUR = 0.2f, SCALESHOWHIDESHORTDUR = 0.1f, THEFADEDUR = 0.5f;
	internal Vector3 POPUPPOSBELOW, POPUPPOSWITHFB, MSGPOSABOVE;
	#endregion

	#region Sound
	internal float MUSFADEDUR = 2f, MUSICVOLUME = 0.7f, musvol, sfxvol;
	internal int curmusic;
	internal SoundController mus, amb, sfx;
	#endregion

	#region Map
	internal float MapMinY, MapMaxY, MAPBORDER = 100f, MAPBORDERSPEED = 1000f;
	#endregion

	#region Garden
	/// <summary>
	/// A 6x6 garden with tools for the shovel, the ice pick and each regular flower, 9 in all.
	/// </summary>
	internal int GARDENHF = 6, GARDENWF = 6, GARDENNUMTOOLS = 2 + REGULARFLOWERS;
	/// <summary>
	/// GARDENTIME is the round length in seconds, and GARDENTOOLSSPEED sets the panel slide speed
	/// in pixels per second.
	/// </summary>
	internal float GARDENTIME = 60f, GARDENTIMEBARW = 400f, GARDENTOOLSDIST = 80f, GARDENTOOLSSPEED = 1200f, GARDENPLANADVX = 24f, GARDENPLANADVY = 24f;
	internal Vector3 GARDENTOOLSPOS = new Vector3(-320f, -440f), GARDENPLANPOS = new Vector3(190f, 470f), GARDENCOUNTDOWNPOS = new Vector3(0f, 0f);
	internal Vector3 GARDENIFACEUPPOSHIGH = new Vector3(0f, 620f), GARDENIFACEUPPOSLOW = new Vector3(0f, 440f);
	internal Vector3 GARDENIFACEDOWNPOSHIGH = new Vector3(0f, -440f), GARDENIFACEDOWNPOSLOW = new Vector3(0f, -620f);
	/// <summary>
	/// GardenFields is 0 for grass and 1 for dug ground, GardenFlowers is -1 or a flower kind, and
	/// a GardenIce value above 0 means frozen.
	/// </summary>
	internal int[,] GardenFields, GardenFlowers, GardenIce;
	#endregion

	#region Sprites
	internal DKFont GameFont1 = new DKFont(), GameFont2 = new DKFont();
	internal DKAlbum alBG, alMM, alMap, alBoard, alPluses, alGreenhouses, alInterface, alLivesBar, alBugs, alPopUp, alMsg, alGarden, alGardenIce, alGardenClouds, alIBG;
	internal int alinterfacepriority;
	internal DKSprite dspSplash, dspIBGL, dspIBGR, dspMMBG, dspMMBtnSettings, dspMsg;
	internal DKSprite dspPopUpBG, dspPopUpBtnClose, dspPopUpBtnMusic, dspPopUpBtnSound, dspPopUpMusicOff, dspPopUpSoundOff;
	internal DKGameButton dgbMMBtnPlay, dgbPopUpBtnHTP, dgbPopUpBtnExitGame;
	internal DKSprite[] dspPowerUpFieldMarker, dspFlowerBox, dspFlowerSticker, dspPopUpCollected, dspMapBG, dspMapLevels, dspMapGardens, dspMapStars, dspGardenTools;
	internal DKSprite[,] dspBoardBG, dspBoardFeature, dspBugs, dspGreenhouses, dspCobwebs, dspPluses;
	internal DKSprite[,] dspGardenFields, dspGardenFlowers, dspGardenPlan, dspGardenIce;
	internal Dictionary<int, DKSprite> dspReqRes;
	internal DKNumber[] nPopUpCollected, nMapLevels, nMapGardens;
	internal Dictionary<int, DKNumber> nReqRes;
	#endregion

	void Awake()
	{
		Instance = this;
	}

	internal float Floor(float v)
	{
		return Mathf.Floor(v);
	}

	/// <summary>
	/// Each call creates a new message sprite and plays the show list from MSGPOSABOVE; callers
	/// destroy it after hiding it, as the garden code does.
	/// </summary>
	internal void MsgShow(string atlasname)
	{
		dspMsg = SM.CreateSpriteFromAtlas(atlasname, alMsg, AnchorCenterScaled.transform);
		dspMsg.SetPosVec(MSGPOSABOVE);
		dspMsg.MoveListSet(MSGSHOWLIST);
		dspMsg.MoveListExecute();
	}

	/// <summary>
	/// Only starts the hide list; the sprite stays until it is destroyed, which the garden code
	/// does once m_Moving is false.
	/// </summary>
	internal void MsgHide()
	{
		dspMsg.MoveListSet(MSGHIDELIST);
		dspMsg.MoveListExecute();
	}
}
