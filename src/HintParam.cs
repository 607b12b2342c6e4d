/*
 * Holds one hint row, marked Serializable so Unity's serializer can store its public fields.
 */
using UnityEngine;
using P31RestKit;

public class HintParamDefine
{
	public int version = 1;
}

[System.Serializable]
public class HintParam
{
	public const string TABLE_NAME = "hint";

	public int number;
	public int id;
	public string url;
	public string resource;
	public string title;
	public string text;
}
