/*
 * Holds one grid search candidate: a position, a direction that starts at -1, -1, a distance and a
 * history of steps, which GetValue combines into a score.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SearchCalcData
{
	public SearchCalcData(int x, int y,int distance)
	{
		this.x = x;
		this.y = y;
		this.dirX = -1;
		this.dirY = -1;
		this.distance = distance;
		history = new List<int[]>();
	}
	public int x { get; set; }
	public int y { get; set; }
	public int dirX { get; set; }
	public int dirY { get; set; }
	public int distance { get; set; }

	public List<int[]> history { get; set; }
	/// 評価用の値を返す
	public int GetValue()
	{
		// The score is distance plus the number of steps in the history, e.g. distance 3 with 2
		// history entries scores 5.
		return distance + history.Count;
	}
}
