/*
 * Rating tier definitions: crown and tab sprite names, tab and title colors, and the rating range
 * each matching tier covers, plus a tier enum running copper, silver, gold.
 */
namespace RatingDefines
{
    internal static class Constants
    {
        // 王冠スプライト
        public const string SPRITE_RATING_CROWN_GOLD = "btl_icon_rp_gold";
        public const string SPRITE_RATING_CROWN_SILVER = "btl_icon_rp_silver";
        public const string SPRITE_RATING_CROWN_COPPER = "btl_icon_rp_copper";

        // タブスプライト
        public const string SPRITE_RATING_TAB_GOLD = "top_bg_rp_gold";
        public const string SPRITE_RATING_TAB_SILVER = "top_bg_rp_silver";
        public const string SPRITE_RATING_TAB_COPPER = "top_bg_rp_copper";

        // タブの色
        public const string COLOR_RATING_TAB_GOLD = "#FFFF00FF";
        /// <summary>
        /// Colors are eight hex digits after the #: red, green, blue and alpha, each ending with
        /// alpha FF.
        /// </summary>
        public const string COLOR_RATING_TAB_SILVER = "#808080FF";
        public const string COLOR_RATING_TAB_COPPER = "#FF7432FF";

        // タイトルの色
        public const string COLOR_RATING_TITLE_GOLD = "#EDD8A6FF";
        public const string COLOR_RATING_TITLE_SILVER = "#C0C0C0FF";
        public const string COLOR_RATING_TITLE_COPPER = "#E7C7C7FF";

        // マッチングのレート範囲
        public const int MAX_MATCHING_RATING_RANGE_BRONZE = 1699;
        /// <summary>
        /// The ranges meet without gaps: up to 1699 is bronze, 1700 to 1999 is silver and 2000 to
        /// 10000 is gold, so 1850 is silver. Bronze has no lower bound here, and these constants
        /// say BRONZE where RATING_TYPE says COPPER.
        /// </summary>
        public const int MIN_MATCHING_RATING_RANGE_SILVER = 1700;
        public const int MAX_MATCHING_RATING_RANGE_SILVER = 1999;
        public const int MIN_MATCHING_RATING_RANGE_GOLD = 2000;
        public const int MAX_MATCHING_RATING_RANGE_GOLD = 10000;
    }

    public enum RATING_TYPE
    {
        RATING_TYPE_NONE = 0,       // なし
        RATING_TYPE_COPPER,         // 銅
        RATING_TYPE_SILVER,         // 銀
        RATING_TYPE_GOLD,           // 金
    }
}
