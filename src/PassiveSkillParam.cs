/*
 * Holds one passive skill row with its name, text, icon, special effect id and rarity.
 */
using UnityEngine;
using P31RestKit;

public class PassiveSkillParamDefine
{
	public int version = 1;
}

public class PassiveSkillParam 
{
	public const string TABLE_NAME = "passive_skill";
	
	public int number;
	public int id;
	public string name;
	public string text;
	public int icon_id;
	public int speffect_id;
	public int rarity;
}
