/*
 * Holds one voice row: a named voice of a type within group_id, with an integer rate.
 */
using UnityEngine;
using P31RestKit;

public class VoiceParamDefine
{
	public int version = 1;
}
	
public class VoiceParam 
{
	public const string TABLE_NAME = "voice";

	public int number;
	public int id;
	public int group_id;
	public int voice_type;
	public string name;
	public int rate;
}
