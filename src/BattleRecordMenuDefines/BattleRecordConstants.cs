/*
 * Collects constants for a battle record screen: text keys for titles, rank bands, skill and
 * mission labels, rating spans, past months and days, the record API path, two record names and a
 * chart frame width, plus enums for which past slot and which time span is shown.
 */
namespace BattleRecordMenuDefines
{
	/// <summary>
	/// (Add Only District)
	/// </summary>
	internal static class Constants
	{
		// メッセージキー
		public const string MSG_KEY_TITLE = "IDC_TEXT_0001598";			// 戦績
		public const string MSG_KEY_COUNT = "IDC_TEXT_0001620";			// 「%s」戦

		// 順位
		public const string MSG_KEY_RANK_1 = "IDC_TEXT_0001626";		// 1～5
		public const string MSG_KEY_RANK_2 = "IDC_TEXT_0001627";		// 6～10
		public const string MSG_KEY_RANK_3 = "IDC_TEXT_0001628";		// 11～15
		public const string MSG_KEY_RANK_4 = "IDC_TEXT_0001629";		// 16～20

		public const string MSG_KEY_SKILL_ATTACK = "IDC_TEXT_0001097";		// アタック

		public const string MSG_KEY_SKILL_SUPPORT = "IDC_TEXT_0001098";		// サポート

		public const string MSG_KEY_SKILL_RECOVER = "IDC_TEXT_0001096";		// リカバー

		public const string MSG_KEY_SKILL_MOVE = "IDC_TEXT_0001611";			// 移動

		/// <summary>
		/// MSG_KEY_MISSION_MOVE holds the same key as MSG_KEY_SKILL_MOVE, and
		/// MSG_KEY_MISSION_ATTACK the same as MSG_KEY_SKILL_ATTACK, so each pair shows identical
		/// text; changing one constant leaves its twin on the old key.
		/// </summary>
		public const string MSG_KEY_MISSION_MOVE = "IDC_TEXT_0001611";		// 移動
		public const string MSG_KEY_MISSION_ATTACK = "IDC_TEXT_0001097";		// 攻撃
		public const string MSG_KEY_MISSION_SKILL = "IDC_TEXT_0000319";		// スキル
		public const string MSG_KEY_MISSION_TARGET = "IDC_TEXT_0001599";		// 中央到達

		public const string MSG_KEY_RATING_90DAY = "IDC_TEXT_0001618";		// 90日
		public const string MSG_KEY_RATING_1WEEK = "IDC_TEXT_0001650";		// 1週間
		public const string MSG_KEY_RATING_30DAY = "IDC_TEXT_0001681";		// 30日

		public const string MSG_KEY_1MONTH_BEFORE = "IDC_TEXT_0001666";		// 1か月前
		public const string MSG_KEY_2MONTH_BEFORE = "IDC_TEXT_0001667";		// 2か月前
		public const string MSG_KEY_3MONTH_BEFORE = "IDC_TEXT_0001668";		// 3か月前

		public const string MSG_KEY_DAY = "IDC_TEXT_0001635";					// 日
		public const string MSG_KEY_ONE_DAY_AGO = "IDC_TEXT_0001636";			// 1日前
		public const string MSG_KEY_TWO_DAY_AGO = "IDC_TEXT_0001637";			// 2日前

		public const string API_PATH_GET_RECORD = "api/online/battle/record";			// 戦績取得API

		public const string CentralBattleRecordTotalWeaponName = "central_battle_record_total_weapon";		// 通算勝敗記録
		public const string CentralBattleRecordMonthWeaponName = "central_battle_record_month_weapon";		// 月別勝敗記録

		/// <summary>
		/// Typed float though written as 5; as a const its value is compiled into each place that
		/// reads it.
		/// </summary>
		public const float WIDTH_RADER_FRAME = 5;	// チャートの背景の太さ
	}


	/// <summary>
	/// LEFT, CENTER and RIGHT are implicitly 1, 2 and 3, and the default 0 is NONE.
	/// </summary>
	public enum PAST_MODE
	{
		PAST_MODE_NONE = 0,

		PAST_MODE_LEFT,
		PAST_MODE_CENTER,
		PAST_MODE_RIGHT
	}

	/// <summary>
	/// 戦績呼び出しモード
	/// </summary>
	public enum RECORD_MODE
	{
		/// <summary>
		/// Zero is the default, so an unset mode reads as NONE; DAY, MONTH and TOTAL are implicitly
		/// 1, 2 and 3.
		/// </summary>
		RECORD_MODE_NONE = 0,

		RECORD_MODE_DAY,		// 日
		RECORD_MODE_MONTH,		// 月
		RECORD_MODE_TOTAL		// 通算
	}
}
