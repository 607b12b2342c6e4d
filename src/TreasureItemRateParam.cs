/*
 * Holds one row of a treasure item rate group: an item or a weapon or armor with its rate under
 * group_id.
 */
using UnityEngine;
using P31RestKit;

public class TreasureItemRateParamDefine
{
	public int version = 1;
}

public class TreasureItemRateParam 
{
	public const string TABLE_NAME = "treasure_item_rate";
	
	public int number;
	public int id;
	public int group_id;
	public int treasure_item_type;
	public int item_id;
	public int category;
	public int count;
	public int weapon_id;
	public int skill_frame_num;
	/// <summary>
	/// These skill ids fill up to skill_frame_num slots of the weapon named by weapon_id.
	/// </summary>
	public int action_skill_id_1;
	public int action_skill_id_2;
	public int action_skill_id_3;
	public int action_skill_id_4;
	public int weapon_strengthening;
	public int armor_type;
	public int armor_id;
	public int passive_skill_id;
	public int armor_strengthening;
	public int rate;
	public int post_id;
	public bool expiry_type;
	public int recived_at;
}
