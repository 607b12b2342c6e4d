/*
 * Holds one tutorial page row, marked Serializable: scene, display order, resource, text, the
 * dungeon and stage it belongs to, and a help category string.
 */
using UnityEngine;
using P31RestKit;

public class TutorialParamDefine
{
	public int version = 1;
}

[System.Serializable]
public class TutorialParam
{
	public const string TABLE_NAME = "tutorial";
	
	public int number;
	public int id;
	public int scene;
	public int display_order;
	public string resource;
	public string text;
	public int dungeon_id;
	public int dungeon_stage_id;
	public string help_category;
}
