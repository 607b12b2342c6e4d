/*
 * Holds one post_admin row describing a delivered attachment; it carries hero fields plus the same
 * weapon and armor reward fields as ShopParam and TreasureItemRateParam.
 */
using UnityEngine;
using P31RestKit;

public class PostAdminParamDefine
{
	public int version = 1;
}

public class PostAdminParam 
{
	public const string TABLE_NAME = "post_admin";
	
	public int number;
	public int id;
	public int post_id;
	public int message_type;
	public int appended_item_type;
	public int hero_id;
	public int level;
	public int levelup_point;
	public int item_id;
	public int category;
	public int count;
	public int weapon_id;
	public int skill_frame_num;
	/// <summary>
	/// The four action_skill_id fields fill up to skill_frame_num slots of the weapon described by
	/// weapon_id.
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
	/// <summary>
	/// expiry_type is a bool here, with end_time kept as a string.
	/// </summary>
	public bool expiry_type;
	public string end_time;
	public int recived_at;
	public string create_at;
	public string update_at;
}
