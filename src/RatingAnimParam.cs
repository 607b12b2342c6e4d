/*
 * Holds one rating animation row: a min_rating to max_rating band with three animation names,
 * three ae names and sound and texture ids.
 */
using UnityEngine;
using P31RestKit;

public class RatingAnimParamDefine
{
	public int version = 1;
}

public class RatingAnimParam 
{
	public const string TABLE_NAME = "rating_anim";
	
	public int number;
	public int id;
	public int min_rating;
	public int max_rating;
	public string anim_name_1;
	public string anim_name_2;
	public string anim_name_3;
	public string ae_name_1;
	public string ae_name_2;
	public string ae_name_3;
	public int frame_sfx_id;
	public int rating_sfx_id;
	public int rating_texture_id;
}
