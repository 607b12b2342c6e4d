/*
 * Holds one tactical rank row: a min_point to max_point band and its float exp_rate.
 */
using UnityEngine;
using P31RestKit;

public class TacticalRankParamDefine
{
	public int version = 1;
}

public class TacticalRankParam 
{
	public const string TABLE_NAME = "tactical_rank";
	
	public int number;
	public int id;
	public int tactical_rank_type;
	public int min_point;
	public int max_point;
	public float exp_rate;
}
