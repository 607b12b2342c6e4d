/*
 * Holds one package shop row, marked Serializable, with product id, price, display order, a date
 * window as strings, and post_id, running_days and resource fields.
 */
using UnityEngine;
using P31RestKit;

public class PackageShopParamDefine
{
	public int version = 1;
}

[System.Serializable]
public class PackageShopParam
{
	public const string TABLE_NAME = "package_shop";

	public int number;
	public int id;
	public string name;
	public string product_id;
	public int icon_id;
	public int package_shop_type;
	public int ex_date_num;
	public int price;
	public string buy_message_id;
	public string purchase_message;
	public int shop_order;
	public string start_date;
	public string end_date;
	public int post_id;
	public int running_days;
	public string resource;
}
