/*
 * Places a cloud sprite at the top-left corner of a garden cell and starts a fade on it. Once
 * m_phase is 0 and the sprite has stopped moving, Update destroys the sprite and advances the
 * phase so this happens once.
 */
using UnityEngine;

public class GardenCloud : MonoBehaviour
{
	public int m_phase = -1;
	public DKSprite m_sprite;
	public int m_i, m_j;
	public Vector3 m_pos;
	public GardenCloud() { }
	public void Init(int i, int j, DKSprite spr)
	{
		m_i = i; m_j = j;
		m_sprite = spr;
		m_pos = GameController.Instance.GardenBoardCor2FldPos(i, j) + new Vector3(-GameController.Instance.GARDENFIELDW / 2, GameController.Instance.GARDENFIELDH / 2);
		m_sprite.SetPosVec(m_pos);
		m_sprite.Fade(0f, 1f, 0.2f, ENUM.SAEB.SAEB_STOP);
		m_phase = -1;
	}

	private void Update()
	{
		if (m_phase == 0 && !m_sprite.m_Moving)
		{
			SM.DestroySprite(m_sprite);
			m_phase++;
		}
	}
}
