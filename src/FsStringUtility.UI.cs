using UIUtilities;

/**
 * @class FsStringUtility
 * @brief スプライト名の on / off の付け替え(UIUtilityを呼ぶもの)です。
 **/
public static partial class FsStringUtility
{
	// スプライト名の "_off" を "_on" に
	public static string GetOnName( this string name )
	{
		return UIUtility.GetOnName( name );
	}

	// スプライト名の "_on" を "_off" に
	public static string GetOffName( this string name )
	{
		return UIUtility.GetOffName( name );
	}
}
