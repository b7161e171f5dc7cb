/*
 * Match-three rules over a BOARDHF by BOARDWF grid of Field cells. FindLines marks every
 * horizontal and vertical run of three or more equal regular flowers in matched and records the
 * middle of longer runs in fours. RemoveMatches clears the marked cells and turns one flower per
 * long run into water. When a swap involves water, RemovePowerUp clears every flower of the
 * partner's kind. Feed refills empty cells by dropping flowers down and spawning new ones above,
 * HasMoves and Shuffle keep the board playable, and the goal methods measure progress.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameController : MonoBehaviour
{
	/// <summary>
	/// GOALJELLY and GOALBUGS are negative so they can share the Goals list with resource goals,
	/// which are flower indices from 0 up.
	/// </summary>
	internal const int FLOWERSCORE = 10, PLUSCHANCE = 4, MAXPLUS = 3, GOALJELLY = -1, GOALBUGS = -2;
	internal const float FEEDDUR = 0.1f;
	internal int score, movesleft;
	internal bool[,] matched;
	internal List<sCoord> fours;
	internal List<int> Goals;

	#region Board Rules
	bool Exists(int i, int j)
	{
		// Cells outside the grid or absent from the level shape count as missing, so neighbour
		// lookups at the edges need no separate bounds checks.
		return i >= 0 && j >= 0 && i < BOARDHF && j < BOARDWF && BoardFieldExists[i, j];
	}

	int Flw(int i, int j)
	{
		// Returns -1 for missing cells, for empty cells and for water, so only regular flowers
		// ever form lines.
		return Exists(i, j) && BoardFields[i, j].Flower < REGULARFLOWERS ? BoardFields[i, j].Flower : -1;
	}

	int RandomFlower()
	{
		// Draws until the level allows the flower, so the level must include at least one regular
		// flower.
		int f;
		do
			f = Random.Range(0, REGULARFLOWERS);
		while (!Levels[curlevel].IncludeFlowers[f]);
		return f;
	}

	internal int FindLines()
	{
		matched = new bool[BOARDHF, BOARDWF];
		fours = new List<sCoord>();
		int n = 0;
		for (int i = 0; i < BOARDHF; i++)
			for (int j = 0; j < BOARDWF; j++)
				for (int d = 0; d < 2; d++)
				{
					// d = 0 scans right along a row and d = 1 down a column. A cell whose left or
					// upper neighbour holds the same flower is mid-run and is skipped, so each
					// line is counted once, from its first cell.
					int f = Flw(i, j), len = 1;
					if (f < 0 || Flw(i - d, j - 1 + d) == f) continue;
					while (Flw(i + d * len, j + (1 - d) * len) == f) len++;
					if (len < 3) continue;
					n++;
					for (int k = 0; k < len; k++)
						matched[i + d * k, j + (1 - d) * k] = true;
					// A run of four or more records its middle cell: a row run of 5 starting at
					// column 2 records column 4.
					if (len > 3)
						fours.Add(new sCoord(i + d * (len / 2), j + (1 - d) * (len / 2)));
				}
		return n;
	}

	void SwapFields(sCoord a, sCoord b)
	{
		Field fa = BoardFields[a.i, a.j], fb = BoardFields[b.i, b.j];
		int t = fa.Flower;
		fa.Flower = fb.Flower;
		fb.Flower = t;
		// Plus bonuses move with their flower, while bugs and jelly stay with the cell.
		t = BoardPlusValues[a.i, a.j];
		BoardPlusValues[a.i, a.j] = BoardPlusValues[b.i, b.j];
		BoardPlusValues[b.i, b.j] = t;
	}

	bool Water(sCoord a, sCoord b)
	{
		return BoardFields[a.i, a.j].Flower == REGULARFLOWERS || BoardFields[b.i, b.j].Flower == REGULARFLOWERS;
	}

	internal bool HasMoves()
	{
		// Tries each swap with the right or lower neighbour and undoes it; a swap counts when it
		// makes a line or involves water. FindLines overwrites matched and fours along the way.
		foreach (Field f in BoardFields)
			for (int d = 0; f != null && d < 2; d++)
			{
				sCoord a = new sCoord(f.i, f.j), b = new sCoord(f.i + d, f.j + 1 - d);
				if (!Exists(b.i, b.j)) continue;
				SwapFields(a, b);
				bool ok = Water(a, b) || FindLines() > 0;
				SwapFields(a, b);
				if (ok) return true;
			}
		return false;
	}

	internal void Shuffle()
	{
		List<sCoord> c = new List<sCoord>();
		foreach (Field f in BoardFields)
			if (f != null)
				c.Add(new sCoord(f.i, f.j));
		// A Fisher-Yates shuffle of flowers and bonuses over the existing cells, repeated until no
		// line is ready-made and at least one move exists.
		do
			for (int k = c.Count - 1; k > 0; k--)
				SwapFields(c[k], c[Random.Range(0, k + 1)]);
		while (FindLines() > 0 || !HasMoves());
		// Cell sprites are refreshed only after the final arrangement is found.
		foreach (sCoord s in c)
			ShowField(s.i, s.j);
	}

	void RemoveFlower(Field f)
	{
		int k = f.Flower;
		// Every removed cell scores FLOWERSCORE, water included, but only regular flowers count in
		// CollectedFlowers.
		score += FLOWERSCORE;
		if (k < REGULARFLOWERS)
			CollectedFlowers[k]++;
		if (GoalRequiredResources.ContainsKey(k))
			GoalRequiredResources[k] -= 1 + BoardPlusValues[f.i, f.j];
		// A bug loses one life per removal; while lives remain its sprite switches to the matching
		// Bug image, and on the last life it is hidden.
		if (f.Bug > 0 && --f.Bug > 0)
			dspBugs[f.i, f.j].SetSprite("Bug" + f.Bug);
		else if (dspBugs[f.i, f.j] != null)
			dspBugs[f.i, f.j].Disable();
		if (f.Jelly)
			SM.DestroySprite(dspBoardFeature[f.i, f.j]);
		f.Jelly = false;
		f.Flower = -1;
		BoardPlusValues[f.i, f.j] = 0;
		ShowField(f.i, f.j);
	}

	void RemoveMatches()
	{
		foreach (Field f in BoardFields)
			if (f != null && matched[f.i, f.j])
				RemoveFlower(f);
		// Each long run turns one random remaining regular flower into water, after all matched
		// cells are cleared.
		foreach (sCoord c in fours)
		{
			List<Field> l = new List<Field>();
			foreach (Field f in BoardFields)
			{
				// A candidate must hold a regular flower and have no matched cell below it in its
				// column; when ok is false the loop starts at BOARDHF and runs zero times.
				bool ok = f != null && f.Flower >= 0 && f.Flower < REGULARFLOWERS;
				for (int k = ok ? f.i + 1 : BOARDHF; k < BOARDHF; k++)
					ok &= !matched[k, f.j];
				if (ok)
					l.Add(f);
			}
			// If no cell qualifies, the long run gives no water.
			if (l.Count == 0) continue;
			Field t = l[Random.Range(0, l.Count)];
			t.Flower = REGULARFLOWERS;
			// The flower becomes water in the model at once, and a MovingWater is created from the
			// run's middle to the chosen cell and tracked in MovingWaters.
			MovingWater mw = new GameObject().AddComponent<MovingWater>();
			mw.Init(c, new sCoord(t.i, t.j), REGULARFLOWERS);
			MovingWaters.Add(mw);
		}
	}

	void RemovePowerUp()
	{
		// Whichever swapped cell holds water becomes a, and the kind in b is cleared everywhere.
		// If both hold water, k equals REGULARFLOWERS and every water cell goes.
		Field a = BoardFields[swa.i, swa.j], b = BoardFields[swb.i, swb.j];
		if (a.Flower != REGULARFLOWERS)
		{
			a = b;
			b = BoardFields[swa.i, swa.j];
		}
		int k = b.Flower;
		InstantiateBlast(matParticles_Water, dspFlowers[a.i, a.j].transform.position, true);
		RemoveFlower(a);
		foreach (Field f in BoardFields)
			if (f != null && f.Flower == k)
				RemoveFlower(f);
	}

	void Feed()
	{
		Feeds.Clear();
		SFeeds.Clear();
		int[] born = new int[BOARDWF];
		// Every empty cell becomes a pending target that carries its SpawnerDist, and the list is
		// sorted with CmpFeedItemD.
		foreach (Field f in BoardFields)
			if (f != null && f.Flower < 0)
				SFeeds.Add(new FeedItem(new sCoord(), new sCoord(f.i, f.j), f.SpawnerDist));
		SFeeds.Sort(CmpFeedItemD);
		while (SFeeds.Count > 0)
		{
			sCoord d = SFeeds[0].dst;
			Field df = BoardFields[d.i, d.j];
			// Searches upward in the same column for the nearest existing cell that holds a
			// flower.
			int si = d.i - 1;
			while (si >= 0 && !(Exists(si, d.j) && BoardFields[si, d.j].Flower >= 0))
				si--;
			// When a flower exists above, it is fed down and the target takes the flower of the
			// feed item just appended; the list is sorted again before the next pass.
			if (si >= 0)
			{
				AddFeedItem(si, d.j, d.i, d.j, false);
				df.Flower = Feeds[Feeds.Count - 1].flower;
				SFeeds.Sort(CmpFeedItemD);
				continue;
			}
			SFeeds.RemoveAt(0);
			// With nothing above, a random allowed flower spawns. If it serves a resource goal,
			// there is a 1 in PLUSCHANCE chance of a plus from 1 to MAXPLUS.
			df.Flower = RandomFlower();
			if (GoalRequiredResources.ContainsKey(df.Flower) && Random.Range(0, PLUSCHANCE) == 0)
				BoardPlusValues[d.i, d.j] = Random.Range(1, MAXPLUS + 1);
			// New flowers start above the column, one row past the spawner distance, and born
			// stacks later spawns in that column higher. For target row 3 with SpawnerDist 3, the
			// first starts at row -1 and the next at -2.
			Feeds.Add(new FeedItem(new sCoord(d.i - df.SpawnerDist - 1 - born[d.j]++, d.j), d, 0));
		}
		foreach (FeedItem fi in Feeds)
		{
			ShowField(fi.dst.i, fi.dst.j);
			// Fall time is FEEDDUR per row dropped, so falling from row -1 to row 3 takes 0.4 s.
			dspFlowers[fi.dst.i, fi.dst.j].Move(BoardCor2FlwPos(fi.src.i, fi.src.j), BoardCor2FlwPos(fi.dst.i, fi.dst.j), FEEDDUR * (fi.dst.i - fi.src.i), ENUM.SAEB.SAEB_STOP);
		}
		// Bugs queued in BugsToRemove fade out while the flowers fall.
		foreach (DKSprite s in BugsToRemove.Values)
			s.Fade(1f, 0f, THEFADEDUR, ENUM.SAEB.SAEB_STOP);
	}

	int GoalLeft(int g)
	{
		int n = 0;
		// Resource goals report what remains, floored at zero; jelly and bug goals count cells
		// that still have jelly or a live bug.
		if (g >= 0)
			return Mathf.Max(0, GoalRequiredResources[g]);
		foreach (Field f in BoardFields)
			if (f != null && (g == GOALJELLY ? f.Jelly : f.Bug > 0))
				n++;
		return n;
	}

	internal bool GoalsMet()
	{
		foreach (int g in Goals)
			if (GoalLeft(g) > 0)
				return false;
		// With no goals the level is won by reaching the first star score; with goals, meeting
		// them all is enough.
		return Goals.Count > 0 || score >= Levels[curlevel].StarScore[0];
	}

	internal int Stars()
	{
		int n = 0;
		foreach (int t in Levels[curlevel].StarScore)
			if (score >= t)
				n++;
		// Counts the star thresholds reached, but returns at least one.
		return Mathf.Max(1, n);
	}
	#endregion
}
