/*
 * Holds one training row with its display order and magic stone count.
 */
using UnityEngine;
using P31RestKit;

public class TrainingParamDefine
{
	public int version = 1;
}

public class TrainingParam 
{
	public const string TABLE_NAME = "training";
	
	public int number;
	public int id;
	public int display_order;
	public int magic_stone_count;
}
