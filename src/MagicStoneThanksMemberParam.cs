/*
 * Holds one member of a thanks entry, linked by magic_stone_thanks_id and ordered by member_order.
 */
using UnityEngine;
using P31RestKit;

public class MagicStoneThanksMemberParamDefine
{
	public int version = 1;
}

public class MagicStoneThanksMemberParam 
{
	public const string TABLE_NAME = "magic_stone_thanks_member";
	
	public int number;
	public int id;
	public int magic_stone_thanks_id;
	public int member_order;
	public int hero_id;
}
