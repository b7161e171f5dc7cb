/*
 * Provides pointer hit-testing and button construction for atlas sprites. A game button is a
 * background sprite with its label sprite as a child, and hit tests use the background.
 */
using UnityEngine;

public partial class GameController : MonoBehaviour
{
	#region Sprite Helpers
	internal bool MPointerInSprite(DKSprite s)
	{
		if (!s.m_Enabled)
		{
			return false;
		}
		Vector3 p = s.transform.position;
		Vector3 h = s.WorldSize() * 0.5f;
		// Tests an axis-aligned box around the world position, extending half of WorldSize on each
		// side. Disabled sprites never register a hit.
		return Mathf.Abs(mposw.x - p.x) <= h.x && Mathf.Abs(mposw.y - p.y) <= h.y;
	}

	internal bool MPointerInGameButton(DKGameButton b)
	{
		return MPointerInSprite(b.m_BG);
	}

	internal DKGameButton CreateGameButton(string label, string background, DKAlbum al, Transform parent, Vector3 pos)
	{
		DKGameButton b = new DKGameButton();
		b.m_BG = SM.CreateSpriteFromAtlas(background, al, parent, 1, pos.x, pos.y);
		b.m_Label = SM.CreateSpriteFromAtlas(label, al, b.m_BG.transform);
		return b;
	}

	internal void Breathe(DKSprite s)
	{
		s.Scale(BREATHINGSMALLSCALE, SCALEONE, 0.6f, ENUM.SAEB.SAEB_PINGPONG);
	}
	#endregion
}
