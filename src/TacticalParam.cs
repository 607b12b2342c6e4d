/*
 * Holds one tactical row with its type, sound id, point value, name and an is_tactical flag.
 */
using UnityEngine;
using P31RestKit;

public class TacticalParamDefine
{
	public int version = 1;
}

public class TacticalParam 
{
	public const string TABLE_NAME = "tactical";
	
	public int number;
	public int id;
	public int tactical_type;
	public int sfx_id;
	public int point;
	public string name;
	public bool is_tactical;
}
