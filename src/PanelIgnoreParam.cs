/*
 * Holds one row pairing a panel_id with an enemy_id; it declares no TABLE_NAME constant.
 */
using UnityEngine;
using P31RestKit;

public class PanelIgnoreParamDefine
{
	public int version = 1;
}

public class PanelIgnoreParam 
{
	public int number;
	public int id;
	public int panel_id;
	public int enemy_id;
	
}
