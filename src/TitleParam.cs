/*
 * Holds one title row: a min_rating to max_rating band, the title_anim row it uses, and emblem and
 * font resource names.
 */
using UnityEngine;
using P31RestKit;

public class TitleParamDefine
{
	public int version = 1;
}

public class TitleParam 
{
	public const string TABLE_NAME = "title";
	
	public int number;
	public int id;
	public string name;
	public int min_rating;
	public int max_rating;
	public int title_anim_id;
	public string emblem_resource_name;
	public string font_resource_name;
}
