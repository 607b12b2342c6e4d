/*
 * Holds one weapon strengthening row: rows sharing group_id differ by strengthening and list up to
 * five item and count pairs plus a price.
 */
using UnityEngine;
using P31RestKit;

public class WeaponStrengtheningParamDefine
{
	public int version = 1;
}
	
public class WeaponStrengtheningParam 
{
	public const string TABLE_NAME = "weapon_strengthening";

	public int number;
	public int id;
	public int group_id;
	public int strengthening;
	/// <summary>
	/// Each item_id_n goes with its item_id_n_count.
	/// </summary>
	public int item_id_1;
	public int item_id_1_count;
	public int item_id_2;
	public int item_id_2_count;
	public int item_id_3;
	public int item_id_3_count;
	public int item_id_4;
	public int item_id_4_count;
	public int item_id_5;
	public int item_id_5_count;
	public int price;
}
