/*
 * Holds one treasure rate row: under group_id, a treasure type with its rate and the
 * treasure_item_rate group it draws from.
 */
using UnityEngine;
using P31RestKit;

public class TreasureRateParamDefine
{
	public int version = 1;
}

public class TreasureRateParam 
{
	public const string TABLE_NAME = "treasure_rate";
	
	public int number;
	public int id;
	public int group_id;
	public int treasure_type;
	public int treasure_item_rate_group_id;
	public int rate;
}
