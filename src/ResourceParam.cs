/*
 * Holds one resource row with its name, version, phase and a start and end date string.
 */
using UnityEngine;
using P31RestKit;

public class ResourceParamDefine
{
	public int version = 1;
}

public class ResourceParam 
{
	public const string TABLE_NAME = "resource";
	
	public int number;
	public int id;
	public string name;
	public int version;
	public int phase;
	public string start_date;
	public string end_date;
}
