/// <summary>
/// One board cell: row i, column j, flower index with -1 for empty, bug lives, jelly and spawner
/// distance.
/// </summary>
public class Field
{
	public int i, j;
	public int Flower = -1, Bug, SpawnerDist;
	public bool Jelly;
	public Field(int fi, int fj)
	{
		i = fi; j = fj;
	}
}
