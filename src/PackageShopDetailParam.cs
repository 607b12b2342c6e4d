/*
 * Holds one entry of a package, linked by package_shop_id, naming an item type, item id and count;
 * it is marked Serializable.
 */
using UnityEngine;
using P31RestKit;

public class PackageShopDetailParamDefine
{
	public int version = 1;
}

[System.Serializable]
public class PackageShopDetailParam
{
	public const string TABLE_NAME = "package_shop_detail";
	
	public int number;
	public int id;
	public int package_shop_id;
	public int package_shop_detail_type;
	public int level;
	public int item_type;
	public int item_id;
	public int count;
}
