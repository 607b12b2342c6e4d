/*
 * Holds one magic stone shop product row, with charge and free counts, price, display order and a
 * start and end date string.
 */
using UnityEngine;
using P31RestKit;

public class MagicStoneShopParamDefine
{
	public int version = 1;
}

public class MagicStoneShopParam
{
	public const string TABLE_NAME = "magic_stone_shop";

	public int number;
	public int id;
	public string name;
	public string product_id;
	public int icon_id;
	public int charge_num;
	public int free_num;
	public int price;
	public string buy_message_id;
	public string purchase_message;
	public int shop_order;
	public string start_date;
	public string end_date;
}
