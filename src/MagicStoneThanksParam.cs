/*
 * Holds one thanks row pairing an achieved purchase price with its message.
 */
using UnityEngine;
using P31RestKit;

public class MagicStoneThanksParamDefine
{
	public int version = 1;
}

public class MagicStoneThanksParam 
{
	public const string TABLE_NAME = "magic_stone_thanks";
	
	public int number;
	public int id;
	public int achieved_purchase_price;
	public string message;
}
