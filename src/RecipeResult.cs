/*
 * Plain data: a label string and an icon id.
 */
using UnityEngine;

public class RecipeResult
{
	public string label;
	public int iconId;
}
