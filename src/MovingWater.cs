/*
 * Animates a flower sprite from one board cell to another, then shows the water result at the
 * destination cell.
 */
using UnityEngine;

public class MovingWater : MonoBehaviour
{
	private GameController GC;
	public int flw;
	public GameController.sCoord scsrc;
	private GameController.sCoord scdst;
	private DKSprite sprite;
	private int phase = 0;

	public MovingWater() {}
	public void Init(GameController.sCoord src, GameController.sCoord dst, int flower)
	{
		GC = GameController.Instance;
		flw = flower;
		scsrc = src; scdst = dst;
		// d2 pads the flower number to two digits, so flower 7 gives Flower07.
		sprite = SM.CreateSpriteFromAtlas(string.Format("Flower{0:d2}", flower), GC.alFlowers,GC.AnchorBoard.transform, 1, 0f, 0f);
		sprite.name = "spMovingWater[" + src.i + "," + src.j + "]";
		sprite.Move(GC.BoardCor2FlwPos(src.i, src.j), GC.BoardCor2FlwPos(dst.i, dst.j), GC.WATERMOVEDUR, ENUM.SAEB.SAEB_STOP);
		phase = 0;
	}

	private void Update()
	{
            switch (phase)
            {
            case 0:
                // Runs once the move ends: the temporary sprite is destroyed, a water blast plays
                // at the destination, that cell's flower sprite shows Flower07, and this object
                // leaves GC.MovingWaters before destroying its GameObject.
                if (!sprite.m_Moving)
                {
					SM.DestroySprite(sprite);
					GC.InstantiateBlast(GC.matParticles_Water, GC.dspFlowers[scdst.i, scdst.j].transform.position, true);
					GC.dspFlowers[scdst.i, scdst.j].Enable();
					GC.dspFlowers[scdst.i, scdst.j].SetSprite("Flower07");
					GC.MovingWaters.Remove(this);
					Destroy(this.gameObject);
                }
                break;
            }
	}
}
