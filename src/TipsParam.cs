/*
 * Holds one tips row with a texture name, title, text and integer rate.
 */
using UnityEngine;
using P31RestKit;

public class TipsParamDefine
{
	public int version = 1;
}

public class TipsParam 
{
	public const string TABLE_NAME = "tips";
	
	public int number;
	public int id;
	public string texture;
	public string title;
	public string text;
	public int rate;
}
