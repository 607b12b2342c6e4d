/*
 * Holds one mission row with its type and start and end times as strings.
 */
using UnityEngine;
using P31RestKit;

public class MissionParamDefine
{
	public int version = 1;
}

public class MissionParam 
{
	public const string TABLE_NAME = "mission";
	
	public int number;
	public int id;
	public string name;
	public int mission_type;
	public string start_at;
	public string end_at;
}
