/*
 * Holds one stamp count reward row: the item given when stamp_count is reached under
 * stamp_reward_id.
 */
using UnityEngine;
using P31RestKit;

public class StampCountRewardParamDefine
{
	public int version = 1;
}

public class StampCountRewardParam 
{
	public const string TABLE_NAME = "stamp_count_reward";
	
	public int number;
	public int id;
	public int stamp_reward_id;
	public int stamp_count;
	public int item_id;
	public int category;
	public int count;
	public int post_id;
	public bool expiry_type;
	public int recived_at;
}
