/*
 * Provides shared popup plumbing and two popups. PopUpCreate makes the backdrop below the screen
 * and PopUpAdd places atlas sprites on it, so PopUpCreate must run first. PopUpSlideIn and
 * PopUpSlideOut animate the backdrop, and callers poll m_Moving to learn when a slide has ended.
 * The how-to-play popup pages through HTPPAGES images and, once slid out, restores the state held
 * in htpnextgs, htpnextss and htpnextphase.
 */
using UnityEngine;

public partial class GameController : MonoBehaviour
{
	internal const int HTPPAGES = 3;
	internal DKSprite dspHTPPage, dspHTPBtnNext, dspHTPBtnPrev;
	bool popupwithfb;

	#region Settings PopUp
	/// <summary>
	/// Offsets are layout units relative to the backdrop and are scaled by HILOMULT.
	/// </summary>
	DKSprite PopUpAdd(string name, float x, float y)
	{
		return SM.CreateSpriteFromAtlas(name, alPopUp, dspPopUpBG.transform, 1, x * HILOMULT, y * HILOMULT);
	}
	void PopUpCreate()
	{
		dspPopUpBG = SM.CreateSpriteFromAtlas("PopUpBG", alPopUp, AnchorCenterScaled.transform);
		dspPopUpBG.SetPosVec(POPUPPOSBELOW);
		dspPopUpBtnClose = PopUpAdd("PopUpBtnClose", 260, 380);
	}
	void InitPopUpMMSettings()
	{
		PopUpCreate();
		dspPopUpBtnMusic = PopUpAdd("PopUpBtnMusic", -100, 200);
		// The Off overlays sit on top of their buttons and are hidden while that sound kind is
		// switched on.
		dspPopUpMusicOff = PopUpAdd("PopUpMusicOff", -100, 200);
		dspPopUpBtnSound = PopUpAdd("PopUpBtnSound", 100, 200);
		dspPopUpSoundOff = PopUpAdd("PopUpSoundOff", 100, 200);
		if (musicon)
			dspPopUpMusicOff.Disable();
		if (sfxon)
			dspPopUpSoundOff.Disable();
		dgbPopUpBtnHTP = CreateGameButton("PopUpLblHTP", "ButtonGreen", alPopUp, dspPopUpBG.transform, Vector3.zero);
		dgbPopUpBtnExitGame = CreateGameButton("PopUpLblExit", "ButtonGreen", alPopUp, dspPopUpBG.transform, new Vector3(0, -180) * HILOMULT);
	}
	void FreePopUpMMSettings()
	{
		alPopUp.Clear();
		dspPopUpBG = dspPopUpBtnClose = dspPopUpBtnMusic = dspPopUpBtnSound = dspPopUpMusicOff = dspPopUpSoundOff = null;
		dgbPopUpBtnHTP = dgbPopUpBtnExitGame = null;
	}
	void PopUpSlideIn(bool withfb)
	{
		// Remembered so that the slide-out uses the hide list matching the show list.
		popupwithfb = withfb;
		dspPopUpBG.MoveListSet(withfb ? POPUPSHOWLISTWFB : POPUPSHOWLIST);
		dspPopUpBG.MoveListExecute();
	}
	void PopUpSlideOut()
	{
		dspPopUpBG.MoveListSet(popupwithfb ? POPUPHIDELISTWFB : POPUPHIDELIST);
		dspPopUpBG.MoveListExecute();
	}
	#endregion

	#region How To Play
	void InitPopUpHTP()
	{
		PopUpCreate();
		dspHTPPage = PopUpAdd("HTPPage" + htpcurpage, 0, 40);
		dspHTPBtnPrev = PopUpAdd("HTPBtnPrev", -200, -330);
		dspHTPBtnNext = PopUpAdd("HTPBtnNext", 200, -330);
	}
	void FrameMove_HTPPopUp()
	{
		if (phase == 0 && lmbpressed)
		{
			// Next gives +1 and Prev gives -1; a step that would leave 0..HTPPAGES-1 is ignored.
			int d = MPointerInSprite(dspHTPBtnNext) ? 1 : MPointerInSprite(dspHTPBtnPrev) ? -1 : 0;
			if (MPointerInSprite(dspPopUpBtnClose))
			{
				sfx.Play(0, false, sfxvol);
				PopUpSlideOut();
				phase++;
			}
			else if (d != 0 && htpcurpage + d >= 0 && htpcurpage + d < HTPPAGES)
			{
				sfx.Play(0, false, sfxvol);
				htpcurpage += d;
				dspHTPPage.SetSprite("HTPPage" + htpcurpage);
			}
		}
		else if (phase == 1 && !dspPopUpBG.m_Moving)
		{
			alPopUp.Clear();
			dspPopUpBG = dspPopUpBtnClose = dspHTPPage = dspHTPBtnNext = dspHTPBtnPrev = null;
			gs = htpnextgs;
			ss = htpnextss;
			phase = htpnextphase;
		}
	}
	#endregion
}
