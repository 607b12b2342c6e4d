
/**
 * @class RecipeUtility
 * @brief レシピの表示用の情報です。
 **/
public static class RecipeUtility
{
	// レシピの名前(できあがる武器・防具・アイテムの名前)。分からなければ空文字
	public static string GetRecipeName( RecipeParam recipe )
	{
		// A null recipe gives an empty string instead of a lookup.
		if( recipe == null )return string.Empty;

		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		RecipeResult result = paramManager.GetRecipeResult( recipe );
		// A missing result or a null label also gives empty, so callers can display the value
		// directly.
		if( result == null || result.label == null )return string.Empty;
		return result.label;
	}
}
