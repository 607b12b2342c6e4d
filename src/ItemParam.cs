/*
 * Holds one row of the item table; item_action_id points at an item_action row, and the flags
 * describe where the item may be carried and used.
 */
using UnityEngine;
using P31RestKit;

public class ItemParamDefine
{
	public int version = 1;
}

public class ItemParam 
{
	public const string TABLE_NAME = "item";

	public int number;
	public int id;
	public string name;
	public int icon_id;
	public int item_action_id;
	public string text;
	public int item_type;
	public int sell_money;
	public bool is_charge;
	public bool is_bringing_dungeon;
	public bool is_use_dungeon;
	public float exp_boost;
	public int skill_type;
	public int skill_id;
	public int weapon_type;
	public int rarity;
}
