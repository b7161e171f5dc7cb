/*
 * Per-level settings with defaults: no flowers included, star thresholds of 30000, 45000 and
 * 60000, 30 moves, no resource, jelly or bug goals, and an empty field list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level
{
    public float MapX, MapY;
    public bool[] IncludeFlowers;
    public int[] StarScore = new int[3];
    public int Moves;
    public Dictionary<int, int> GoalRequireResource;
    public bool GoalClearJelly;
    public bool GoalRemoveBugs;
    public List<Field> Fields;

	public Level()
	{
		MapX = 0f; MapY = 0f;
		StandardInit();
	}
	public Level(float mapx, float mapy)
	{
		MapX = mapx; MapY = mapy;
		StandardInit();
	}
	private void StandardInit()
	{
		// No flower kind is included by default.
		IncludeFlowers = new bool[GameController.REGULARFLOWERS];
		for (int i = 0; i < GameController.REGULARFLOWERS; i++)
			IncludeFlowers[i] = false;
		StarScore[0] = 30000; StarScore[1] = 45000; StarScore[2] = 60000;
		Moves = 30;
		GoalRequireResource = new Dictionary<int, int>();
		GoalClearJelly = false;
		GoalRemoveBugs = false;
		Fields = new List<Field>();
	}
}
