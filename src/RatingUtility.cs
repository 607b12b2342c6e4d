/*
 * Maps a rating to one of three tiers using the matching-range thresholds, then picks that tier's
 * crown or tab sprite name, or its tab or title colour. Each public getter hands its three
 * candidates to _Select, which asks _GetRatingType for the tier. Colours are converted from
 * strings by ToColor.
 */
using UnityEngine;
using RatingDefines;

/**
 * @class RatingUtility
 * @brief レーティングの段階(銅・銀・金)ごとの王冠・タブのスプライトと色です。
 **/
public static class RatingUtility
{
	// レートの段階(マッチングのレート範囲と同じ区切り)
	private static RATING_TYPE _GetRatingType( int rating )
	{
		// Thresholds are inclusive and checked from the top down. A rating equal to the gold
		// minimum is gold, and anything below the silver minimum, negatives included, is copper.
		if( rating >= Constants.MIN_MATCHING_RATING_RANGE_GOLD )return RATING_TYPE.RATING_TYPE_GOLD;
		if( rating >= Constants.MIN_MATCHING_RATING_RANGE_SILVER )return RATING_TYPE.RATING_TYPE_SILVER;
		return RATING_TYPE.RATING_TYPE_COPPER;
	}

	public static string GetCrownSprite( int rating )
	{
		return _Select( rating, Constants.SPRITE_RATING_CROWN_GOLD, Constants.SPRITE_RATING_CROWN_SILVER, Constants.SPRITE_RATING_CROWN_COPPER );
	}

	public static string GetTabSprite( int rating )
	{
		return _Select( rating, Constants.SPRITE_RATING_TAB_GOLD, Constants.SPRITE_RATING_TAB_SILVER, Constants.SPRITE_RATING_TAB_COPPER );
	}

	public static Color GetTabColor( int rating )
	{
		return _Select( rating, Constants.COLOR_RATING_TAB_GOLD, Constants.COLOR_RATING_TAB_SILVER, Constants.COLOR_RATING_TAB_COPPER ).ToColor();
	}

	public static Color GetTitleColor( int rating )
	{
		return _Select( rating, Constants.COLOR_RATING_TITLE_GOLD, Constants.COLOR_RATING_TITLE_SILVER, Constants.COLOR_RATING_TITLE_COPPER ).ToColor();
	}

	private static string _Select( int rating, string gold, string silver, string copper )
	{
		switch( _GetRatingType( rating ) )
		{
		case RATING_TYPE.RATING_TYPE_GOLD:		return gold;
		case RATING_TYPE.RATING_TYPE_SILVER:	return silver;
		// Copper is the default branch, so any tier not matched above also gets the copper value.
		default:								return copper;
		}
	}
}
