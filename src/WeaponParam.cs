/*
 * Holds one weapon row, marked Serializable, with base stats, a max_ counterpart for each stat,
 * stat bonuses, strengthening limit and group links.
 */
using UnityEngine;
using P31RestKit;

public class WeaponParamDefine
{
	public int version = 1;
}

[System.Serializable]
public class WeaponParam
{
	public const string TABLE_NAME = "weapon";

	public int number;
	public int id;
	public string name;
	public int model_id;
	public string texture_id;
	public int icon_id;
	public int weapon_type;
	public int weapon_sp_effect_1;
	public int weapon_sp_effect_2;
	public int physical_power;
	public int magical_power;
	public int physical_defence;
	public int magical_defence;
	public int critical;
	public int evasion;
	public int dexterity;
	public int hp;
	public int sp;
	/// <summary>
	/// Each max_ field pairs with the stat of the same name above it, such as max_hp with hp.
	/// </summary>
	public int max_physical_power;
	public int max_magical_power;
	public int max_physical_defence;
	public int max_magical_defence;
	public int max_critical;
	public int max_evasion;
	public int max_dexterity;
	public int max_hp;
	public int max_sp;
	public int normal_attack_skill_id;
	public int sell_money;
	public int rarity;
	public int str;
	public int intelligence;
	public int vit;
	public int agi;
	public int dex;
	public string text;
	public int max_strengthening;
	public int skill_frame_group_id;
	public int skill_group_id;
	public int weapon_strengthening_group_id;
}

/// <summary>
/// Adapts a weapon row to EquipmentParam by returning the inherited id, name and icon_id fields.
/// </summary>
public class WeaponParamEx : WeaponParam, EquipmentParam
{
    public int GetId() { return id; }
    public string GetName() { return name; }
    public int GetIconId() { return icon_id; }
}
