/*
 * Holds one surprise row: type, two generic values, remaining turns, sound and sprite names, and a
 * name colour string.
 */
using UnityEngine;
using P31RestKit;

public class SurpriseParamDefine
{
	public int version = 1;
}

public class SurpriseParam 
{
	public const string TABLE_NAME = "surprise";
	
	public int number;
	public int id;
	public string name;
	public string message;
	public int surprise_type;
	public int value_1;
	public int value_2;
	public int remain_turn;
	public int sfx_id;
	public string sprite_studio_name;
	public string se;
	public string name_color;
}
