/*
 * Holds one row of the item_action table, which links an action to damage group, special effect,
 * bullet, sound and condition ids.
 */
using UnityEngine;
using P31RestKit;

public class ItemActionParamDefine
{
	public int version = 1;
}

public class ItemActionParam
{
	public const string TABLE_NAME = "item_action";

	public int number;
	public int id;
	public int damage_group_id;
	public int speffect_id;
	public int bullet_id;
	public string action_anim_name;
	public int target_type;
	public int sfx_id;
	public int length;
	public int condition_id;
	public string action_ae_name;
	public bool wait_sfx;
}
