/*
 * Holds one special effect row, marked Serializable: a type with four generic values, turn count,
 * behaviour flags, sound ids and message text.
 */
using UnityEngine;
using P31RestKit;

public class SpeffectParamDefine
{
	public int version = 1;
}

[System.Serializable]
public class SpeffectParam
{
	public const string TABLE_NAME = "speffect";

	public int number;
	public int id;
	public int type;
	public int value_1;
	public int value_2;
	public int value_3;
	public int value_4;
	public int sfx_id;
	public int continue_turn;
	public bool is_trigger_effect;
	public bool is_over_write;
	public bool is_message_view;
	public int sound_id;
	public string message_text;
}
