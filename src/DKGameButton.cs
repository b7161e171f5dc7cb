/*
 * Pairs a background sprite with a label and forwards enable, disable, fade and free to both,
 * while breathing and scaling act only on the background.
 */
using UnityEngine;

public class DKGameButton
{
	public DKSprite m_BG, m_Label;

	public void Enable()
	{
		m_BG.Enable();
		m_Label.Enable();
	}

	public void Disable()
	{
		m_BG.Disable();
		m_Label.Disable();
	}

	public void Fade(float from, float to, float dur, ENUM.SAEB end)
	{
		m_BG.Fade(from, to, dur, end);
		m_Label.Fade(from, to, dur, end);
	}

	public void Breathe()
	{
		SM.GC.Breathe(m_BG);
	}

	public void SetScale(Vector3 s)
	{
		m_BG.SetScale(s);
	}

	public void Free()
	{
		SM.DestroySprite(m_Label);
		SM.DestroySprite(m_BG);
	}
}
