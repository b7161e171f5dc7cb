/// <summary>
/// Map position of a garden plus two 6-by-6 requirement grids, with ReqFld set to 0 and ReqFlw to
/// -1 in every cell; icy and cloudy start false.
/// </summary>
public class Garden
{
	public float MapX, MapY;
	public bool icy, cloudy;
	public int[,] ReqFld, ReqFlw;

	public Garden()
	{
		MapX = 0f; MapY = 0f;
		StandardInit();
	}
	public Garden(float mapx, float mapy)
	{
		MapX = mapx; MapY = mapy;
		StandardInit();
	}
	private void StandardInit()
	{
		icy = cloudy = false;
		ReqFld = new int[6, 6];
		ReqFlw = new int[6, 6];
		for (int i = 0; i < 6; i++)
			for (int j = 0; j < 6; j++)
			{
				ReqFld[i, j] = 0;
				ReqFlw[i, j] = -1;
			}
	}
}
