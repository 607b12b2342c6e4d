/*
 * Plain holder for a recipe, its result and its menu item.
 */
using UnityEngine;

public class RecipeListItemCompornent
{
	public RecipeParam recipeData { get; set; }
	public RecipeResult recipeResult { get; set; }
	public MenuItemWrapper menuItem { get; set; }
}
