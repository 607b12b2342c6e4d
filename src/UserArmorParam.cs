/*
 * Holds one user armor row, marked Serializable; ConvertTutorialParam builds these with armor_type
 * 1 to 4 and zero passive skill, strengthening and correction value.
 */
using UnityEngine;
using P31RestKit;

public class UserArmorParamDefine
{
	public int version = 1;
}

[System.Serializable]
public class UserArmorParam
{
	public const string TABLE_NAME = "user_armor";

	public int number;
	public int id;
	public int user_id;
	public int armor_type;
	public int armor_id;
	public int passive_skill_id;
	public bool passive_skill_id_use;
	public int strengthening;
	public int correction_value;
	public string date_of_acquisition;
	public string create_at;
	public string update_at;
}
