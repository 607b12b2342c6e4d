/*
 * Holds one post row with its title, message text and effective_dates count.
 */
using UnityEngine;
using P31RestKit;

public class PostParamDefine
{
	public int version = 1;
}

public class PostParam 
{
	public const string TABLE_NAME = "post";
	
	public int number;
	public int id;
	public string title;
	public string messeage;
	public int effective_dates;
}
