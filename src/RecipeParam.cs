/*
 * Holds one recipe row; result_id is produced from up to five ingredient pairs, each item_id_n
 * with its count in item_num_n.
 */
using UnityEngine;
using P31RestKit;

public class RecipeParamDefine
{
	public int version = 1;
}

public class RecipeParam 
{
	public const string TABLE_NAME = "recipe";
	
	public int number;
	public int id;
	public int icon_id;
	public int recipe_type;
	public int result_id;
	/// <summary>
	/// Pairs are matched by suffix, so item_id_3 goes with item_num_3.
	/// </summary>
	public int item_id_1;
	public int item_num_1;
	public int item_id_2;
	public int item_num_2;
	public int item_id_3;
	public int item_num_3;
	public int item_id_4;
	public int item_num_4;
	public int item_id_5;
	public int item_num_5;
	public int price;
	public string start_date;
	public string end_date;
}
