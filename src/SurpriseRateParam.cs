/*
 * Holds one row of a surprise rate group: a surprise_id with an integer rate under group_id.
 */
using UnityEngine;
using P31RestKit;

public class SurpriseRateParamDefine
{
	public int version = 1;
}

public class SurpriseRateParam 
{
	public const string TABLE_NAME = "surprise_rate";
	
	public int number;
	public int id;
	public int group_id;
	public int surprise_id;
	public int rate;
	
}
