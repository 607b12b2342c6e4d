/*
 * Declares attributes for tagging fields, such as enum members, with extra data read elsewhere.
 * EnumMeta holds up to three strings or a color, two others hold one story name each, and Inject
 * is a marker with no data.
 */
using UnityEngine;
using System;
/**
 * @class EnumMeta
 * @brief 列挙子に付加情報を与える属性です。
 **/
//------------------------------------------
[AttributeUsage(AttributeTargets.Field)]
public class EnumMeta : System.Attribute
{
	public string Text { get; private set; }
	public string variable { get; private set; }
	public string variable2 { get; private set; }
	public float r;
	public float g;
	public float b;
	public float a;

	public Color color { get; private set; }
	public EnumMeta(string text = null, string variable = null, string variable2 = null)
	{
		this.Text = text;
		this.variable = variable;
		this.variable2 = variable2;
	}
	/// <summary>
	/// This constructor sets only color, leaving the strings null, while the string constructor
	/// leaves color at its default of all zeros.
	/// </summary>
	public EnumMeta(float r, float g, float b, float a)
	{
		this.color = new Color(r, g, b, a);
	}

}
//------------------------------------------
[AttributeUsage(AttributeTargets.Field)]
public class DeadStoryName : System.Attribute
{
	public DeadStoryName(string name)
	{
		this.name = name;
	}
	public string name { get; private set; }
}
//------------------------------------------
[AttributeUsage(AttributeTargets.Field)]
public class AppearanceStoryName : System.Attribute
{
	public AppearanceStoryName(string name)
	{
		this.name = name;
	}
	public string name { get; private set; }
}
//------------------------------------------
[AttributeUsage(AttributeTargets.Field)]
public sealed class Inject : System.Attribute
{
}
