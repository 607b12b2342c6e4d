/*
 * Holds one stamp reward row with item, category, count, post fields and a start and end date
 * string.
 */
using UnityEngine;
using P31RestKit;

public class StampRewardParamDefine
{
	public int version = 1;
}

public class StampRewardParam 
{
	public const string TABLE_NAME = "stamp_reward";
	
	public int number;
	public int id;
	public int item_id;
	public int category;
	public int count;
	public int post_id;
	public bool expiry_type;
	public int recived_at;
	public string start_date;
	public string end_date;
}
