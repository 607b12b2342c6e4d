/*
 * Holds one title animation row with three animation names and three ae names; TitleParam points
 * here by title_anim_id.
 */
using UnityEngine;
using P31RestKit;

public class TitleAnimParamDefine
{
	public int version = 1;
}

public class TitleAnimParam 
{
	public const string TABLE_NAME = "title_anim";
	
	public int number;
	public int id;
	public string anim_name_1;
	public string anim_name_2;
	public string anim_name_3;
	public string ae_name_1;
	public string ae_name_2;
	public string ae_name_3;
}
