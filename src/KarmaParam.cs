/*
 * Holds one karma level row: a min_value to max_value band with float corrections for enemy, boss
 * and surprise.
 */
using UnityEngine;
using P31RestKit;

public class KarmaParamDefine
{
	public int version = 1;
}

public class KarmaParam 
{
	public const string TABLE_NAME = "karma";
	
	public int number;
	public int id;
	public int level;
	public int min_value;
	public int max_value;
	public float correction_value_enemy;
	public float correction_value_boss;
	public float correction_value_surprise;
}
