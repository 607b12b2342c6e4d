/*
 * Holds one training menu row: duration in minutes with exp, money and magic stone amounts.
 */
using UnityEngine;
using P31RestKit;

public class TrainingMenuParamDefine
{
	public int version = 1;
}

public class TrainingMenuParam 
{
	public const string TABLE_NAME = "training_menu";
	
	public int number;
	public int id;
	public string name;
	public int minute;
	public int exp;
	public int money;
	public int magic_stone_count;
}
