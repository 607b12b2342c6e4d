/*
 * Holds one treasure row that points to a treasure rate group and holds its appearance type,
 * counts, range and two point difference values.
 */
using UnityEngine;
using P31RestKit;

public class TreasureParamDefine
{
	public int version = 1;
}

public class TreasureParam 
{
	public const string TABLE_NAME = "treasure";
	
	public int number;
	public int id;
	public int treasure_rate_group_id;
	public int appeared_type;
	public int lowest_point_difference;
	public int second_point_difference;
	public int appeared_num;
	public int appeared_count;
	public int appeared_range;
}
