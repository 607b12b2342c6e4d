/*
 * Holds one row of the notice_info table: title, category, text and a date window as strings.
 */
using UnityEngine;
using P31RestKit;

public class NoticeParamDefine
{
	public int version = 1;
}

public class NoticeParam
{
	public const string TABLE_NAME = "notice_info";
	
	public int number;
	public int id;
	public string title;
	public int category;
	public string text;
	public string start_date;
	public string end_date;
}
