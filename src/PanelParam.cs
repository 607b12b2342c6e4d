/*
 * Holds one panel row: target type, texture, effect type, a vanish count range, behaviour flags,
 * two generic values and sound ids.
 */
using UnityEngine;
using P31RestKit;

public class PanelParamDefine
{
	public int version = 1;
}

public class PanelParam 
{
	public const string TABLE_NAME = "panel";
	
	public int number;
	public int id;
	public int excute_target_type;
	public int texture_id;
	public int effect_type;
	public int max_vanish_count;
	public int min_vanish_count;
	public bool is_bad_effect;
	public bool trigger_move;
	public int value_1;
	public int value_2;
	public int sfx_id;
	public bool is_damage_trigger;
	public int foot_sfx_id;
	public bool is_rotate;
}
