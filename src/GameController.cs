/*
 * Sets up and runs the game's top-level loop. The Start coroutine first fits the window or
 * fullscreen mode to the design aspect limits, waiting a frame after each SetResolution call. It
 * then picks low or high asset scale, loads data, and allocates the board, map and garden arrays.
 * It also builds the scaled anchor hierarchy, animation step lists, sprite albums and sound
 * controllers, and finally sets gameup. Each frame, Update re-enforces the window limits; when it
 * has to resize, it returns early and skips that frame. Otherwise it samples mouse input into
 * fields and calls FrameMove, which dispatches on gs. The splash and main-menu handlers are state
 * machines driven by the shared phase counter, which advances across frames.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System;

public partial class GameController : MonoBehaviour
{
    /// <summary>
    /// Runs as a coroutine, so each yield return 0 lets Unity apply a pending SetResolution before
    /// Screen values are read again. While Start is suspended, Update already runs, but
    /// FrameMove_Start does nothing until gameup is set at the end.
    /// </summary>
    IEnumerator Start()
    {
        SCRASPECT = SCRW / SCRH;
        curscrw = Screen.width;
        curscrh = Screen.height;
        // Screen.resolutions is listed from lowest to highest, so Last() gives the largest mode
        // the display supports.
        Resolution resmax = Screen.resolutions.Last();
        maxscrw = resmax.width;
        maxscrh = resmax.height;

        Resolution res = Screen.currentResolution;
        nativescrw = res.width;
        nativescrh = res.height;
        if (Screen.fullScreen)
        {
            // A fullscreen window smaller than the largest mode is first dropped to a
            // MINSCRW×MINSCRH window. After one frame, currentResolution reports the desktop mode,
            // which becomes the native size reused by Update when returning to fullscreen.
            if (curscrw < maxscrw && curscrh < maxscrh)
            {
                //full screen to the desired (nonnative) resolution
                //then back to native resolution (reduce temporarily the discomfort)
                //must use Screen.SetResolution due to the need of Unity correctly
                //informing the native resolution being in use

                //first Force screen mode and resolution
                Screen.SetResolution(MINSCRW, MINSCRH, false);
                yield return 0;
                res = Screen.currentResolution;
                nativescrw = res.width;
                nativescrh = res.height;
            }
            //then back to native resolution (toggle isFullScreen)
            Screen.SetResolution(res.width, res.height, true, res.refreshRate);
            // Fullscreen is reapplied at whatever res holds: the re-read desktop mode if the
            // branch above ran, otherwise the value read before it.
            yield return 0;
        }
        else
        {
            //several possibilities
            //1. user resized the window
            int neww = MINSCRW;
            int newh = MINSCRH;
            bool change = false;
            // Windowed sizes are clamped in three cases: smaller than the minimum in either
            // dimension; narrower than SCRASPECT (keep width, shorten height); or wider than
            // MAXASPECT (keep height, shorten width). Any other size is left alone.
            if (curscrw < MINSCRW || curscrh < MINSCRH)
            {
                neww = MINSCRW;
                newh = MINSCRH;
                change = true;
            }
            else if ((float)curscrw / curscrh < SCRASPECT)
            {
                // Example with SCRASPECT 1.333 and a 1000×900 window (1000 ≥ MINSCRW assumed): the
                // ratio 1.11 is too narrow, so the window becomes 1000×750.
                neww = Mathf.Max(MINSCRW, curscrw);
                newh = (int)(neww / SCRASPECT);
                change = true;
            }
            else if ((float)curscrw / curscrh > MAXASPECT)
            {
                // Example with MAXASPECT 1.777 and height 800: the width becomes (int)(800 ×
                // 1.777) = 1421.
                newh = curscrh;
                neww = (int)(newh * MAXASPECT);
                change = true;
            }
            if (change)
            {
                Screen.SetResolution(neww, newh, false);
                yield return 0;
            }
        }

        // These values are the baseline Update compares against to detect fullscreen toggles and
        // to tell whether a narrow resize grew taller.
        lastwasfullscreen = Screen.fullScreen;
        curscrw = Screen.width;
        curscrh = Screen.height;
        lastscrw = curscrw;
        lastscrh = curscrh;

        curaspect = (float)curscrw / curscrh;

        //HI or LOW RES
        if (curscrw / SCRW >= 1.2f && curscrh / SCRH >= 1.2f)
        {
            // High resolution is chosen only when both dimensions are at least 1.2× the design
            // size. SCRW and SCRH are then doubled, so all later design coordinates, multiplied by
            // HILOMULT, address the doubled asset pixels. SCRASPECT was computed before this step,
            // and doubling both sides keeps the ratio anyway.
            HIRES = true;
            HILOMULT = 2;
            HILOEXT = "HI";
            SCRW *= 2;
            SCRH *= 2;
        }

        // An orthographic size of half SCRH makes the camera's vertical view span exactly SCRH
        // world units.
        Camera.main.orthographicSize = SCRH / 2;
        SCALEX =  curscrw / SCRW;
        SCALEY =  curscrh / SCRH;
        SCALE = 1;
        // SCALE drops below 1 only for screens narrower than the design aspect, shrinking content
        // so the full design width still fits. Example: a 1.25 aspect against 1.333 gives SCALE
        // 0.9375. Windowed mode never reaches this because of the clamp above, but fullscreen can.
        if ((float)curscrw/curscrh < SCRW/SCRH)
        {
            SCALE = curaspect / SCRASPECT;
        }
        vSCALE = new Vector3(SCALE, SCALE);

        fileManager.initialize() ;
        LoadGameParams();
        LoadLevels();
        LoadGardens();
        LoadMapCoords();
        levelstars = new int[NUMLEVELS + 1];
        levelscores = new int[NUMLEVELS + 1];
        flowerbox = new int[REGULARFLOWERS];
        LoadGame();

        // Each of the twelve entries is one of the four corners of a FIELDW×FIELDH field, given
        // relative to the field's centre.
        BOARDBGRELPOS = new Vector3[12] { new Vector3(-FIELDW/2, FIELDH/2), new Vector3(FIELDW/2, FIELDH/2), new Vector3(-FIELDW/2, -FIELDH/2),
                                          new Vector3(-FIELDW/2, FIELDH/2), new Vector3(FIELDW/2, FIELDH/2), new Vector3(FIELDW/2, -FIELDH/2),
                                          new Vector3(-FIELDW/2, -FIELDH/2), new Vector3(-FIELDW/2, FIELDH/2), new Vector3(FIELDW/2, FIELDH/2),
                                          new Vector3(FIELDW/2, -FIELDH/2), new Vector3(-FIELDW/2, -FIELDH/2), new Vector3(-FIELDW/2, FIELDH/2)};

        // Places the bottom-right corner of a field inward by 16 design pixels (32 in high
        // resolution).
        PLUSCOORDS = new Vector3(FIELDW / 2f - 16 * HILOMULT, -FIELDH / 2f + 16 * HILOMULT); 
        BoardFields = new Field[BOARDHF, BOARDWF];
        BoardFieldExists = new bool[BOARDHF, BOARDWF];
        BoardCutOffFieldExists = new bool[BOARDHF, BOARDWF];
        BoardCutOffPressure = new int[BOARDHF, BOARDWF];
        BoardPlusValues = new int[BOARDHF, BOARDWF];
        BoardPlusAffected = new bool[BOARDHF, BOARDWF];

        dspPowerUpFieldMarker = new DKSprite[BOARDWF];

        //creating a reference for helping out access to controller members, as this class is "life" and instantiated
        SM.GC = this;

        SM.LoadSpriteDefs();

        // The BG materials are the original matSprite and matPixelSnap objects, and the Action
        // ones are copies. Queue 2000 for the originals and 3000 for the copies makes sprites
        // using the Action copies draw after those using the originals. matPixelSnap itself is
        // assigned 2000 because matPixelSnapBG refers to the same object.
        matSpriteBG = matSprite;
        matSpriteAction = new Material(matSprite);
        matPixelSnapBG = matPixelSnap;
        matPixelSnapAction = new Material(matPixelSnap);
        matSpriteBG.renderQueue = matPixelSnap.renderQueue = 2000;
        matSpriteAction.renderQueue = matPixelSnapAction.renderQueue = 3000;
        DefaultMaterial = matSpriteBG;

        // AnchorCenterScaled alone carries vSCALE, and every child keeps unit scale, so child
        // positions in design units are scaled exactly once.
        AnchorCenterScaled = new GameObject("AnchorCenterScaled");
        AnchorCenterScaled.transform.localScale = vSCALE;
        AnchorCenterScaled.transform.localPosition = Vector3.zero;
        AnchorBoard = new GameObject("AnchorBoard");
        AnchorBoard.transform.parent = AnchorCenterScaled.transform;
        ancbrdpos = new Vector3(0, -53 * HILOMULT);
        ancbrddelta = Vector3.zero;
        AnchorBoard.transform.localPosition = ancbrdpos;
        AnchorBoard.transform.localScale = SCALEONE;

        AnchorTL = new GameObject("AnchorTL");
        AnchorTL.transform.parent = AnchorCenterScaled.transform;
        AnchorTL.transform.localScale = SCALEONE;
        // The y value is divided by SCALE so that, after the parent's scale, it lands at SCRH/2,
        // the top of the view. The x value -SCRW/2 becomes -SCRW·SCALE/2, which is the left edge
        // of the view because the visible width equals SCRW·SCALE. With SCALE 0.9375 and a
        // hypothetical SCRW of 1024, that edge is at x = -480.
        AnchorTL.transform.localPosition = new Vector3(-SCRW / 2, SCRH / 2 / SCALE);
        AnchorBL = new GameObject("AnchorBL");
        AnchorBL.transform.parent = AnchorCenterScaled.transform;
        AnchorBL.transform.localScale = SCALEONE;
        AnchorBL.transform.localPosition = new Vector3(-SCRW / 2, -SCRH / 2 / SCALE);

        AnchorMap = new GameObject("AnchorMap");
        AnchorMap.transform.parent = AnchorCenterScaled.transform;
        AnchorMap.transform.localScale = SCALEONE;
        AnchorMap.transform.localPosition = Vector3.zero;

        // Resting positions just off-screen: the popup sits 445 design pixels below the bottom
        // edge, and messages sit 180.5 above the top edge. Both are expressed in
        // AnchorCenterScaled local units, hence the division by SCALE.
        POPUPPOSBELOW = new Vector3(0, Floor(-SCRH / 2 / SCALE - 445f * HILOMULT));
        POPUPPOSWITHFB = Vector3.zero;
        MSGPOSABOVE = new Vector3(0, Floor(SCRH / 2 / SCALE + 180.5f * HILOMULT));

        BoardFields = new Field[BOARDHF, BOARDWF];
        BoardFieldExists = new bool[BOARDHF, BOARDWF];
        BoardMatches = new int[BOARDHF, BOARDWF, 5];
        BoardQueenBugCnt = new int[BOARDHF, BOARDWF];
        dspBoardBG = new DKSprite[BOARDHF + 2, BOARDWF + 2];
        dspBoardFeature = new DKSprite[BOARDHF, BOARDWF];
        BoardBGFirst = new int[BOARDHF + 2, BOARDWF + 2];
        dspFlowers = new DKSprite[BOARDHF, BOARDWF];
        dspBugs = new DKSprite[BOARDHF, BOARDWF];
        dspGreenhouses = new DKSprite[BOARDHF, BOARDWF];
        dspCobwebs = new DKSprite[BOARDHF, BOARDWF];
        dspPluses = new DKSprite[BOARDHF, BOARDWF];

        dspFlowerBox = new DKSprite[REGULARFLOWERS];
        dspFlowerSticker = new DKSprite[REGULARFLOWERS];
        dspPopUpCollected = new DKSprite[REGULARFLOWERS];
        nPopUpCollected = new DKNumber[REGULARFLOWERS];
        CollectedFlowers = new int[REGULARFLOWERS];
        GoalRequiredResources = new Dictionary<int, int>();
        dspReqRes = new Dictionary<int, DKSprite>();
        nReqRes = new Dictionary<int, DKNumber>();

        handpos = new Vector3(203, -45) * HILOMULT;

        // This and the other in-place *= HILOMULT conversions further down turn design-unit
        // constants into current asset units. They are applied exactly once, here in Start.
        SCOREBARW *= HILOMULT;

        // Each list is a sequence of steps built from a target vector and a duration, later handed
        // to ScaleListSet. The button jump goes to the first overshoot scale, back to one, to the
        // second overshoot scale, and back to one.
        BTNJUMPLIST.Add(new DKSprite.MSWP(BTNJUMP1STSCALE, BTNJUMPPARTDUR));
        BTNJUMPLIST.Add(new DKSprite.MSWP(SCALEONE, BTNJUMPPARTDUR));
        BTNJUMPLIST.Add(new DKSprite.MSWP(BTNJUMP2NDSCALE, BTNJUMPPARTDUR));
        BTNJUMPLIST.Add(new DKSprite.MSWP(SCALEONE, BTNJUMPPARTDUR));
        SCALESHOWLIST.Add(new DKSprite.MSWP(SCALESHOWHIDESCALE, SCALESHOWHIDELONGDUR));
        SCALESHOWLIST.Add(new DKSprite.MSWP(SCALEONE, SCALESHOWHIDESHORTDUR));
        SCALEHIDELIST.Add(new DKSprite.MSWP(SCALESHOWHIDESCALE, SCALESHOWHIDESHORTDUR));
        SCALEHIDELIST.Add(new DKSprite.MSWP(Vector3.zero, SCALESHOWHIDELONGDUR));

        // The popup enters from 50 units up, overshoots to 10 down, and settles at its rest
        // position. The hide list ends at POPUPPOSBELOW, off the bottom of the screen.
        POPUPSHOWLIST.Add(new DKSprite.MSWP(new Vector3(0, 50) * HILOMULT, 0.2f));
        POPUPSHOWLIST.Add(new DKSprite.MSWP(new Vector3(0, -10) * HILOMULT, BTNJUMPPARTDUR));
        POPUPSHOWLIST.Add(new DKSprite.MSWP(Vector3.zero, BTNJUMPPARTDUR));

        POPUPHIDELIST.Add(new DKSprite.MSWP(new Vector3(0, GARDENTIME) * HILOMULT, BTNJUMPPARTDUR));
        POPUPHIDELIST.Add(new DKSprite.MSWP(POPUPPOSBELOW, 0.2f));

        // These are the same show/hide paths, offset by POPUPPOSWITHFB, which is zero as set
        // above.
        POPUPSHOWLISTWFB.Add(new DKSprite.MSWP(POPUPPOSWITHFB + new Vector3(0, 50) * HILOMULT, 0.2f));
        POPUPSHOWLISTWFB.Add(new DKSprite.MSWP(POPUPPOSWITHFB + new Vector3(0, -10) * HILOMULT, BTNJUMPPARTDUR));
        POPUPSHOWLISTWFB.Add(new DKSprite.MSWP(POPUPPOSWITHFB, BTNJUMPPARTDUR));

        POPUPHIDELISTWFB.Add(new DKSprite.MSWP(POPUPPOSWITHFB + new Vector3(0, GARDENTIME) * HILOMULT, BTNJUMPPARTDUR));
        POPUPHIDELISTWFB.Add(new DKSprite.MSWP(POPUPPOSBELOW, 0.2f));

        // Messages settle from 50 units below their rest point; when hidden, they end at
        // MSGPOSABOVE, off the top of the screen.
        MSGSHOWLIST.Add(new DKSprite.MSWP(new Vector3(0, -50) * HILOMULT, 0.2f));
        MSGSHOWLIST.Add(new DKSprite.MSWP(Vector3.zero, BTNJUMPPARTDUR));

        MSGHIDELIST.Add(new DKSprite.MSWP(new Vector3(0, -50) * HILOMULT, BTNJUMPPARTDUR));
        MSGHIDELIST.Add(new DKSprite.MSWP(MSGPOSABOVE, 0.2f));

        //Albums
        alBG = SM.CreateAlbum(1);
        // The number passed to CreateAlbum is 1 to 8 in this file, and several albums share a
        // value. alinterfacepriority keeps the interface album's value in a field.
        alMM = SM.CreateAlbum(2);
        alMap = SM.CreateAlbum(2);
        alBoard = SM.CreateAlbum(2);
        alFlowers = SM.CreateAlbum(3);
        alPluses = SM.CreateAlbum(4);
        alGreenhouses = SM.CreateAlbum(4);
        alinterfacepriority = 5;
        alInterface = SM.CreateAlbum(alinterfacepriority);
        alLivesBar = SM.CreateAlbum(6);
        alBugs = SM.CreateAlbum(6);
        alPopUp = SM.CreateAlbum(7);
        alMsg = SM.CreateAlbum(7);

        alGarden = SM.CreateAlbum(1);
        alGardenIce = SM.CreateAlbum(2);
        alGardenClouds = SM.CreateAlbum(3);

        //IBG
        alIBG = SM.CreateAlbum(8);
        // The two side panels are 512-pixel sprites scaled by 2·HILOMULT. Each is pushed outward
        // by 682·HILOMULT plus 256 times its master scale. The right panel reads dspIBGL's scale,
        // which matches its own because both were given the same value. Splash phase 4 later
        // slides the panels inward to 384.
        dspIBGL = SM.CreateSprite("BG/IBGL", alIBG, AnchorCenterScaled.transform, 512, 512);
        dspIBGL.gameObject.name = "spIBGL";
        dspIBGL.SetMasterScale(SCALEONE * 2 * HILOMULT);
        dspIBGL.SetPosVec(new Vector3(-(682 * HILOMULT + 256 * dspIBGL.m_MasterScale.x), 0));
        dspIBGR = SM.CreateSprite("BG/IBGR", alIBG, AnchorCenterScaled.transform, 512, 512);
        dspIBGR.gameObject.name = "spIBGR";
        dspIBGR.SetMasterScale(SCALEONE * 2 * HILOMULT);
        dspIBGR.SetPosVec(new Vector3(682 * HILOMULT + 256 * dspIBGL.m_MasterScale.x, 0));

        //MAP

        dspMapBG = new DKSprite[8];
        dspMapLevels = new DKSprite[NUMLEVELS + 1];
        dspMapGardens = new DKSprite[NUMSTAGES + 1];
        dspMapStars = new DKSprite[NUMLEVELS + 1];
        nMapLevels = new DKNumber[NUMLEVELS + 1];
        nMapGardens = new DKNumber[NUMSTAGES + 1];

        // These are the map's vertical scroll bounds, spanning seven screen heights. With SCALE 1
        // they are exactly -7·SCRH and 0. A SCALE below 1 shifts both by (1 - SCALE)·SCRH / SCALE
        // / 2 so the map's edges meet the taller visible area.
        MapMinY = -7 * SCRH + (1 - SCALE) * SCRH / SCALE / 2;
        MapMaxY = -(1 - SCALE) * SCRH / SCALE / 2;

        MAPBORDER *= HILOMULT;
        MAPBORDERSPEED *= HILOMULT;

        GardenFields = new int[GARDENHF, GARDENWF];
        GardenFlowers = new int[GARDENHF, GARDENWF];
        dspGardenFields = new DKSprite[GARDENHF, GARDENWF];
        dspGardenFlowers = new DKSprite[GARDENHF, GARDENWF];
        dspGardenPlan = new DKSprite[GARDENHF, GARDENWF];
        dspGardenIce = new DKSprite[GARDENHF, GARDENWF];
        GardenIce = new int[GARDENHF, GARDENWF];
        dspGardenTools = new DKSprite[GARDENNUMTOOLS];
        
        GARDENTOOLSPOS *= HILOMULT;
        GARDENTOOLSDIST *= HILOMULT;
        GARDENIFACEUPPOSHIGH *= HILOMULT;
        GARDENIFACEUPPOSLOW *= HILOMULT;
        GARDENIFACEDOWNPOSHIGH *= HILOMULT;
        GARDENIFACEDOWNPOSLOW *= HILOMULT;
        GARDENTIMEBARW *= HILOMULT;
        GARDENPLANPOS *= HILOMULT;
        GARDENPLANADVX *= HILOMULT;
        GARDENPLANADVY *= HILOMULT;
        GARDENCOUNTDOWNPOS *= HILOMULT;
        GARDENTOOLSSPEED *= HILOMULT;
        GARDENFIELDW *= HILOMULT;
        GARDENFIELDH *= HILOMULT;

        GameFont1.Init("GameFont1");
        GameFont2.Init("GameFont2");

        //SOUND
        mus = new GameObject().AddComponent<SoundController>();
        mus.name = "SndCtrl mus";
        // The format strings build resource paths from a clip index: d2 pads to two digits, so
        // index 5 gives "snd/m05", and d3 gives sfx names such as "snd/s005".
        mus.formatstring = "snd/m{0:d2}";
        mus.priority = 0;
        amb = new GameObject().AddComponent<SoundController>();
        amb.name = "SndCtrl amb";
        amb.formatstring = "snd/a{0:d2}";
        amb.priority = 0;
        sfx = new GameObject().AddComponent<SoundController>();
        sfx.name = "SndCtrl sfx";
        sfx.formatstring = "snd/s{0:d3}";
        sfx.priority = 0;
        // musicon and sfxon are read only after LoadGame has run. The ambient controller starts at
        // the effects volume here, while the menu's music toggle later sets it to the music
        // volume.
        musvol = MUSICVOLUME;
        if (!musicon)
            musvol = 0;
        mus.Volume = musvol;
        sfxvol = 1;
        if (!sfxon)
            sfxvol = 0;
        amb.Volume = sfxvol;
        sfx.Volume = sfxvol;

        // This is the last step of Start. FrameMove_Start polls this flag and only then leaves
        // GS_START, so nothing past the start state runs before every field above exists.
        gameup = true;
    }

    void Update()
    {
        //initial filter considering the fullscreen button on the PauseMenu
        if (Screen.fullScreen != lastwasfullscreen)
        {
            // The fullscreen state changed since last frame, for example from the pause-menu
            // button. Going fullscreen uses the native size captured in Start. Leaving fullscreen
            // opens a window 75% of the current height at design aspect: height 1080 gives 810
            // high and, at 1.333, 1079 wide. This branch does not return, so the new state is
            // recorded below and the frame proceeds.
            if (Screen.fullScreen)
            {
                //Volta pro fullscreen
                Screen.SetResolution(nativescrw, nativescrh, true);
            }
            else
            {
                Resolution res = Screen.currentResolution;
                int newh = (int)(res.height * 0.75f);
                int neww = (int)(newh * SCRASPECT);
                Screen.SetResolution(neww, newh, false);
            }
        }
        else
        {
            // Windowed resizes are clamped every frame as in Start. When the window is too narrow,
            // the result depends on whether the user dragged it taller than last frame: if so,
            // height is kept and width widened; otherwise width is kept and height shortened.
            // Example: last height 600, now 700 → width becomes (int)(700 × SCRASPECT).
            if (!Screen.fullScreen)
            {
                curscrw = Screen.width;
                curscrh = Screen.height;
                int neww = MINSCRW;
                int newh = MINSCRH;
                bool change = false;
                if (curscrw < MINSCRW || curscrh < MINSCRH)
                {
                    neww = MINSCRW;
                    newh = MINSCRH;
                    change = true;
                }
                else if ((float)curscrw / curscrh < SCRASPECT)
                {
                    if (curscrh > lastscrh)
                    {
                        newh = curscrh;
                        neww = (int)(newh * SCRASPECT);
                    }
                    else
                    {
                        neww = Mathf.Max(MINSCRW, curscrw);
                        newh = (int)(neww / SCRASPECT);
                    }
                    change = true;
                }
                else if ((float)curscrw / curscrh > MAXASPECT)
                {
                    newh = curscrh;
                    neww = (int)(newh * MAXASPECT);
                    change = true;
                }
                if (change)
                {
                    Screen.SetResolution(neww, newh, false);
                    // Returning skips updating the last size and skips FrameMove, so next frame
                    // re-checks against the size actually applied.
                    return;
                }
            }
        }

        lastwasfullscreen = Screen.fullScreen;
        lastscrw = Screen.width;
        lastscrh = Screen.height;

        // Input is sampled once per frame into fields that every FrameMove handler reads. The
        // world pointer's z is zeroed so hit tests compare only x and y.
        dt = Time.deltaTime;
        mpointer = Input.mousePosition;
        lmbpressed = Input.GetMouseButtonDown(0);
        lmbisdown = Input.GetMouseButton(0);
        lmbreleased = Input.GetMouseButtonUp(0);
        mposw = Camera.main.ScreenToWorldPoint(mpointer);
        mposw.z = 0;

        FrameMove();
    }

    void LateUpdate()
    {
    }

    void OnApplicationQuit()
    {
        // On quit, SM.Clear runs before SM.Purge.
        SM.Clear();
        SM.Purge();
    }

    void FrameMove()
    {
        // Each game state maps to its own handler, and a gs value not listed here does nothing for
        // the frame. The how-to-play popup is reached by setting gs to GS_PLAYING with ss
        // SS_HTPPOPUP, so it runs under FrameMove_Playing.
        if (gs == GS.GS_START)
        {
            FrameMove_Start();
            return;
        }
        if (gs == GS.GS_SPLASH)
        {
            FrameMove_Splash();
            return;
        }
        if (gs == GS.GS_MENU)
        {
            FrameMove_Menu();
            return;
        }
        if (gs == GS.GS_MAP)
        {
            FrameMove_Map();
            return;
        }
        if (gs == GS.GS_PLAYING)
        {
            FrameMove_Playing();
            return;
        }
        if (gs == GS.GS_GARDEN)
        {
            FrameMove_Garden();
            return;
        }
        if (gs == GS.GS_GAMECOMPLETED)
        {
            FrameMove_GameCompleted();
            return;
        }
    }

    void FrameMove_Start()
    {
        // Stays in this state until Start has finished, then removes the "QuadLoading" object if
        // it exists and enters the splash sequence at phase 0.
        if (gameup)
        {
            GameObject ql = GameObject.Find("QuadLoading");
            if (ql != null)
            {
                Destroy(ql);
            }
            gs = GS.GS_SPLASH;
            phase = 0;
        }
    }

    void FrameMove_Splash()
    {
        // Phase 0 only spends one frame before the first image is tried.
        if (phase == 0)
        {
            phase++;
        }
        else if (phase == 1)
        {
            // Tries Branding/Splash{n}.jpg under the data folder; the post-increment means a
            // splashind of 0 reads Splash0.jpg and leaves 1 for the next try. The sequence shows
            // images in index order and moves to phase 4 at the first missing index.
            string filename = Application.dataPath + "/Branding/Splash" + splashind++ + ".jpg";
            if (File.Exists(filename))
            {
                FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                splashtex = new Texture2D(1024, 1024);
                // Reads at most 10,000,000 bytes. LoadImage replaces the 1024×1024 placeholder
                // size with the decoded image's own size.
                byte[] d = br.ReadBytes(10000000);
                splashtex.LoadImage(d);
                dspSplash = SM.CreateSprite(splashtex, alBG, null, 1024, 768);
                dspSplash.SetMasterScale(SCALEONE * 1.33333333f * HILOMULT);
                br.Close();
                fs.Close();
                dspSplash.Fade(0, 1, 0.5f, ENUM.SAEB.SAEB_STOP);
                // Each image fades in over 0.5 s and stays for 3 s. A click in phase 2 drops it at
                // once and returns to phase 1 for the next file; a timeout fades it out, and phase
                // 3 waits for the fade to finish.
                gptimer = 3.0f;
                phase++;
            }
            else
            {
                phase = 4;
            }
        }
        else if (phase == 2)
        {
            if (lmbpressed)
            {
                dspSplash.StopFade();
                SM.DestroySprite(dspSplash);
                dspSplash = null;
                splashtex = null;
                phase = 1;
            }
            else
            {
                gptimer -= dt;
                if (gptimer <= 0)
                {
                    dspSplash.Fade(1, 0, 0.5f, ENUM.SAEB.SAEB_STOP);
                    phase++;
                }
            }
        }
        else if (phase == 3)
        {
            if (!dspSplash.m_Fading)
            {
                SM.DestroySprite(dspSplash);
                dspSplash = null;
                splashtex = null;
                phase = 1;
            }
        }
        else if (phase == 4)
        {
            // The loading screen is stretched to 1.333 horizontally and animated from that scale
            // back to one. Over the same 0.3 s, the side panels slide inward from 682 to 384
            // design units to frame it.
            dspSplash = SM.CreateSprite("BG/Loading", alBG, AnchorCenterScaled.transform, 1024, 1024);
            dspSplash.SetMasterScale(new Vector3(1.33333333f, 1.0f) * HILOMULT);
            dspSplash.Fade(0, 1, 0.3f, ENUM.SAEB.SAEB_STOP);
            dspSplash.Scale(new Vector3(1.33333333f, 1.0f), SCALEONE, 0.3f, ENUM.SAEB.SAEB_STOP);
            dspIBGL.Move(dspIBGL.transform.localPosition, 
                new Vector3(-(384 * HILOMULT + 256 * dspIBGL.m_MasterScale.x), 0), 0.3f, ENUM.SAEB.SAEB_STOP);
            dspIBGR.Move(dspIBGR.transform.localPosition,
                new Vector3(384 * HILOMULT + 256 * dspIBGL.m_MasterScale.x, 0), 0.3f, ENUM.SAEB.SAEB_STOP);
            gptimer = 3.0f;
            phase++;
        }
        else if (phase == 5)
        {
            if (lmbpressed)
            {
                // After StopFade, m_Fading is false, so phase 6 clears the screen on the very next
                // frame instead of waiting for a fade.
                dspSplash.StopFade();
                phase++;
            }
            else
            {
                gptimer -= dt;
                if (gptimer <= 0)
                {
                    dspSplash.Fade(1, 0, 0.5f, ENUM.SAEB.SAEB_STOP);
                    phase++;
                }
            }
        }
        else if (phase == 6)
        {
            if (!dspSplash.m_Fading)
            {
                // Clearing alBG and purging textures frees the splash assets before the menu
                // loads. InitMainMenu switches gs to GS_MENU, so phase 100 runs only once.
                alBG.Clear();
                dspSplash = null;
                TexturesContainer.Purge();
                phase = 100;
            }
        }
        else if (phase == 100)
        {
            InitMainMenu();
        }
    }

    void FrameMove_Menu()
    {
        // Only the SS_MENU_MAIN sub-state has a handler here.
        if (ss == SS.SS_MENU_MAIN)
            FrameMove_Menu_Main();
    }

    void FrameMove_Menu_Main()
    {
        // Main-menu phases: 0 waits for the background fade and then fades the buttons in; 1 waits
        // for every alMM fade to finish and starts the breathing; 2 handles Play and Settings
        // clicks; 3 and 4 run the settings popup; 50–52 take a detour through how-to-play and back
        // to phase 2.
        if (phase == 0)
        {
            if (!dspMMBG.m_Fading)
            {
                dgbMMBtnPlay.Enable();
                dgbMMBtnPlay.Fade(0, 1, THEFADEDUR, ENUM.SAEB.SAEB_STOP);
                dspMMBtnSettings.Enable();
                dspMMBtnSettings.Fade(0, 1, THEFADEDUR, ENUM.SAEB.SAEB_STOP);
                phase++;
            }
        }
        else if (phase == 1)
        {
            if (!alMM.HasFadingSprites())
            {
                dgbMMBtnPlay.Breathe();
                Breathe(dspMMBtnSettings);
                phase++;
            }
        }
        else if (phase == 2)
        {
            if (lmbpressed)
            {
                // Play is checked before Settings, so a single click triggers at most one of them.
                // Play tears the menu down and shows the map scrolled to nextlevel.
                if (MPointerInGameButton(dgbMMBtnPlay))
                {
                    sfx.Play(0, false, sfxvol);
                    FreeMainMenu();
                    InitMap();
                    AdjustMapPosToLevel(nextlevel);
                }
                else if (MPointerInSprite(dspMMBtnSettings))
                {
                    sfx.Play(0, false, sfxvol);
                    dspMMBtnSettings.ScaleListSet(BTNJUMPLIST);
                    dspMMBtnSettings.ScaleListExecute();
                    PopUpSlideIn(false);
                    dgbMMBtnPlay.Fade(1, 0, 0.3f, ENUM.SAEB.SAEB_STOP);
                    dspMMBtnSettings.Fade(1, 0, 0.5f, ENUM.SAEB.SAEB_STOP);
                    phase++;
                }
            }
        }
        else if (phase == 3)
        {
            // Popup clicks are ignored until its slide-in animation stops.
            if (!dspPopUpBG.m_Moving)
            {
                phase++;
            }
        }
        else if (phase == 4)
        {
            if (lmbpressed)
            {
                if (MPointerInSprite(dspPopUpBtnClose))
                {
                    sfx.Play(0, false, sfxvol);
                    PopUpSlideOut();
                    dspMMBtnSettings.SetScale(BREATHINGSMALLSCALE);
                    Breathe(dspMMBtnSettings);
                    dgbMMBtnPlay.Fade(0, 1, 0.3f, ENUM.SAEB.SAEB_STOP);
                    dspMMBtnSettings.Fade(0, 1, 0.3f, ENUM.SAEB.SAEB_STOP);
                    phase = 2;
                }
                else if (MPointerInSprite(dspPopUpBtnMusic))
                {
                    sfx.Play(0, false, sfxvol);
                    // The music toggle mutes or restores the ambient controller together with the
                    // music. The new flag is saved immediately.
                    if (musicon)
                    {
                        musicon = false;
                        dspPopUpMusicOff.Enable();
                        musvol = 0;
                        mus.Volume = musvol;
                        mus.SetVolumeAll(musvol);
                        amb.Volume = musvol;
                        amb.SetVolumeAll(musvol);
                    }
                    else
                    {
                        musicon = true;
                        dspPopUpMusicOff.Disable();
                        musvol = MUSICVOLUME;
                        mus.Volume = MUSICVOLUME;
                        mus.SetVolumeAll(musvol);
                        amb.Volume = musvol;
                        amb.SetVolumeAll(musvol);
                    }
                    SaveGame();
                }
                else if (MPointerInSprite(dspPopUpBtnSound))
                {
                    // The click sound is played while sfxvol is still 1 in both directions: before
                    // muting when switching off, and after restoring when switching on.
                    if (sfxon)
                    {
                        sfx.Play(0, false, sfxvol);
                        sfxon = false;
                        dspPopUpSoundOff.Enable();
                        sfxvol = 0;
                        sfx.Volume = sfxvol;
                        sfx.SetVolumeAll(sfxvol);
                    }
                    else
                    {
                        sfxon = true;
                        dspPopUpSoundOff.Disable();
                        sfxvol = 1;
                        sfx.Volume = sfxvol;
                        sfx.SetVolumeAll(sfxvol);
                        sfx.Play(0, false, sfxvol);
                    }
                    SaveGame();
                }
                else if (MPointerInGameButton(dgbPopUpBtnHTP))
                {
                    sfx.Play(0, false, sfxvol);
                    PopUpSlideOut();
                    phase = 50;
                }
                else if (MPointerInGameButton(dgbPopUpBtnExitGame))
                {
                    // Application.Quit has no effect inside the editor.
                    Application.Quit();
                }
            }
        }
        else if (phase == 50)
        {
            // Waits for the settings popup to finish sliding out before freeing it, then builds
            // how-to-play at page 0 and slides it in.
            if (!dspPopUpBG.m_Moving)
            {
                FreePopUpMMSettings();

                htpcurpage = 0;
                InitPopUpHTP();
                PopUpSlideIn(false);
                phase++;
            }
        }
        else if (phase == 51)
        {
            if (!dspPopUpBG.m_Moving)
            {
                // The current gs and ss, plus 52 as the return phase, are kept in the htpnext
                // fields before control passes to the playing-state popup handler.
                htpnextgs = gs;
                htpnextss = ss;
                htpnextphase = 52;
                gs = GS.GS_PLAYING;
                ss = SS.SS_HTPPOPUP;
                phase = 0;
            }
        }
        else if (phase == 52)
        {
            // The settings popup was freed in phase 50, so it is rebuilt here before the menu
            // returns to accepting clicks in phase 2.
            InitPopUpMMSettings();
            dspMMBtnSettings.SetScale(BREATHINGSMALLSCALE);
            Breathe(dspMMBtnSettings);
            dgbMMBtnPlay.Fade(0, 1, 0.3f, ENUM.SAEB.SAEB_STOP);
            dspMMBtnSettings.Fade(0, 1, 0.3f, ENUM.SAEB.SAEB_STOP);
            phase = 2;
        }
    }

    void InitMainMenu()
    {
        // Music track 0 starts looping at volume 0 and fades in. Menu sprites are created disabled
        // and only appear through the fades in phase 0.
        DefaultMaterial = matSprite;
        mus.Play(0, true, 0f);
        mus.FadeIn(0, MUSFADEDUR);
        curmusic = 0;
        dspMMBG = SM.CreateSprite("bg/MMBG", alBG, null, 1024, 1024);
        dspMMBG.gameObject.name = "spMMBG";
        dspMMBG.SetMasterScale(SCALEONE * HILOMULT);
        dgbMMBtnPlay = CreateGameButton("PopUpBtnPlay", "ButtonGreen", alMM, null, Vector3.zero);
        dgbMMBtnPlay.SetScale(BREATHINGSMALLSCALE);
        dgbMMBtnPlay.Disable();
        dspMMBtnSettings = SM.CreateSpriteFromAtlas("MMBtnSettings", alMM, AnchorBL.transform);
        // The settings button sits under AnchorBL, inside AnchorCenterScaled. A master scale of
        // 1/SCALE cancels that parent's shrink, so the button keeps its design size on narrow
        // screens.
        dspMMBtnSettings.SetMasterScale(new Vector3(1.0f / SCALE, 1.0f / SCALE));
        dspMMBtnSettings.SetScale(BREATHINGSMALLSCALE);
        dspMMBtnSettings.SetPosVec(new Vector3(70, 65) * HILOMULT);
        dspMMBtnSettings.Disable();

        InitPopUpMMSettings();

        dspMMBG.Fade(0, 1, THEFADEDUR, ENUM.SAEB.SAEB_STOP);
        gs = GS.GS_MENU;
        ss = SS.SS_MENU_MAIN;
        phase = 0;
    }

    void FreeMainMenu()
    {
        // The popup is freed first, then the background and the alMM contents. The settings button
        // is only nulled here; it belongs to alMM, which is cleared above. SM.Purge runs last,
        // after every reference has been dropped.
        FreePopUpMMSettings();
        if (dspMMBG != null)
            SM.DestroySprite(dspMMBG);
        dspMMBG = null;
        alMM.Clear();
        dgbMMBtnPlay.Free();
        dgbMMBtnPlay = null;
        dspMMBtnSettings = null;
        SM.Purge();
    }
}
