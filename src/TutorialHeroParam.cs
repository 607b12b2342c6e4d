/*
 * Holds one tutorial hero row, marked Serializable; ConvertTutorialParam copies its level and
 * stats into a hero, its weapon and two skills into a weapon record, and its four armor ids into
 * armor records.
 */
using UnityEngine;
using P31RestKit;

public class TutorialHeroParamDefine
{
	public int version = 1;
}

[System.Serializable]
public class TutorialHeroParam 
{
	public const string TABLE_NAME = "tutorial_hero";
	
	public int number;
	public int id;
	public int hero_id;
	public int level;
	public int str_point;
	public int vit_point;
	public int int_point;
	public int agi_point;
	public int dex_point;
	public int weapon_id;
	public int action_skill_id1;
	public int action_skill_id2;
	public int head_armor_id;
	public int body_armor_id;
	public int accessory_id;
	public int attachment_id;
}
