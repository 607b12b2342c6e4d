/*
 * Defines string constants for event names, grouped under short section headings, with Japanese
 * text as their values.
 */
namespace TapjoyDefine
{
	/// <summary>
	/// The class has only const strings, so C# copies each value into calling code at compile time;
	/// if a value changes, callers in other assemblies must be rebuilt.
	/// </summary>
	public class EventName
	{
		/// 上限設定
		public const string MAX_ITEM_NUM = "アイテム最大数";
		public const string MAX_CARRY_ITEM_NUM = "持ち込みアイテム最大数";

		/// ユーザー設定
		public const string MAIN_MENU_WALLPAPER = "メインメニュー壁紙";
		public const string MAIN_MENU_CHARA = "メインメニューキャラ";
		public const string GOLD = "所持金";
		public const string LANGUAGE = "設定言語";
		public const string TUTORIAL_PROGRESS = "チュートリアル進捗";
		public const string GENERAL_TITLE = "一般称号";
		public const string SPECIAL_TITLE = "特別称号";
		public const string CREATED_DATE = "作成日";
		public const string UPDATED_DATE = "更新日";

		/// レーティング
		public const string NORMAL_RATING = "通常レーティング";
		public const string AI_RATING = "AIレーティング";

		/// 広告
		public const string NORMAL_AD = "通常広告";
		public const string TRANSITION_AD = "遷移広告";

		/// <summary>
		/// PURCHASE and PLAYBACK sit outside any section heading.
		/// </summary>
		public const string PURCHASE = "購入";
		public const string PLAYBACK = "再生";

		/// カテゴリー
		public const string CHARACTER = "キャラクター";
		public const string ARMOR = "武具";

		/// モード
		public const string DAILY = "デイリー";
		public const string NORMAL = "通常";
		public const string AI = "AI";

		/// 広告
		public const string AD_TAP = "広告タップ";
		public const string AD_DISPLAY = "広告表示";

        /// <summary>
        /// COMPLETE also has no section heading.
        /// </summary>
        public const string COMPLETE = "完了";
    }
}
