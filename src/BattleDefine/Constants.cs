/*
 * Static holder for battle settings: a debug API path, member limits, a matching background ID,
 * the countdown length in seconds, the turn limit and a seven-entry rate table.
 */
using UnityEngine;

namespace BattleDefine
{
	internal static class Constants
	{
		// battle_list.xlsから取得したデータのconstant登録
		// パス
		//--------------------------------------------------
		public const string API_PATH_GET_BATTLE_ACTION = "debug/debugc/get_battle_action";

		// 参加人数
		//--------------------------------------------------
		public const int PLAYING_MENMBER_MAX    = 4; // 2人だが、合体中は合体相手も含めて4人扱い
		public const int PARTY_MEMBER_MAX       = 3; // 3人だが、合体中は合体相手はいないので2人

		// バトル系
		//--------------------------------------------------
		public const int MATCHING_BACKGROUND_ID = 100;
		public const float COUNT_DOWN_SECOND    = 5.0f;
		public const int BATTLE_END_RIMIT_TURN  = 10;
		/// <summary>
		/// The seven entries add up to 100 (25 + 25 + 5 × 10).
		/// </summary>
		public static int[] DORA_RATE			= new int[]{ 25, 25, 10, 10, 10, 10, 10 };
	}
}
