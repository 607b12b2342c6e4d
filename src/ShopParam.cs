/*
 * Holds one shop row: display order, category, and an item given either by item_type, item_id and
 * count or by the weapon and armor fields, sold at item_price in price_type.
 */
using UnityEngine;
using P31RestKit;

public class ShopParamDefine
{
	public int version = 1;
}

public class ShopParam
{
	public const string TABLE_NAME = "shop";

	public int number;
	public int id;
	public string name;
	public int icon_id;
	public int shop_order;
	public int category;
	public int item_type;
	public int item_id;
	public int count;
	public int weapon_id;
	public int skill_frame_num;
	/// <summary>
	/// The four action skill ids fill up to skill_frame_num slots of the weapon named by weapon_id.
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
	public int price_type;
	public int item_price;
	public string start_date;
	public string end_date;
}
