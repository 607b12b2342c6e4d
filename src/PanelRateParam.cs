/*
 * Holds one row of a panel rate group: a panel_id with an integer rate under group_id.
 */
using UnityEngine;
using P31RestKit;

public class PanelRateParamDefine
{
	public int version = 1;
}

public class PanelRateParam 
{
	public const string TABLE_NAME = "panel_rate";
	
	public int number;
	public int id;
	public int group_id;
	public int panel_id;
	public int rate;
}
