/*
 * Holds one mission detail row, linked to its mission by mission_id, with the condition, count and
 * reward fields.
 */
using UnityEngine;
using P31RestKit;

public class MissionDetailParamDefine
{
	public int version = 1;
}

public class MissionDetailParam 
{
	public const string TABLE_NAME = "mission_detail";
	
	public int number;
	public int id;
	public int mission_id;
	public int conditions;
	public int count;
	public int is_bigginer;
	public string title;
	public int reward_count;
	public int category;
	public int item_id;
	public int reward_type;
}
