/*
 * Shared definitions for the gacha menu: a text key, prefab resource paths, API endpoint paths and
 * display adjustment values. It also holds request parameter names and plain classes for a gacha
 * list entry, a draw result and a per-gacha execution limit.
 */
using System.Collections.Generic;

namespace GachaMenuDefine {
	/**
	 * 定義.
	 */
	public class Constants {
		public const string		MSG_KEY_TITLE						= "IDC_TEXT_0000392";			/**<タイトル*/

		// prefabファイルパス
		public const string		PATH_PREFAB_GACHA_LIST_ITEM			= "Scene/Gacha/GachaListItem";	/**<ガチャリスト*/
		public const string		PATH_PREFAB_GACHA_BUTTON			= "Scene/Gacha/GachaButton";	/**<ガチャボタン*/

		// API通信のパス
		public const string		API_PATH_GACHA_LIST_INFO			= "api/gacha/list_info";		/**<ガチャリスト情報*/
		public const string		API_PATH_GACHA_DRAW					= "api/gacha/draw";				/**<ガチャ実行*/
		public const string		API_PATH_GACHA_APPEARANCE			= "api/gacha/appearance";		/**<ガチャ出現情報*/

		//パーセンテージの増減値
		public const int		DISP_STRENGTHENINGS					= 0;							/**<増減値(画面表示用)*/
		public const int		DISP_CORRECTION_VALUE				= 5;							/**<補正値(画面表示用)*/
		/// <summary>
		/// The private constructor stops instances from being made outside the class.
		/// </summary>
		private Constants() {}
	}

	public class RequestKey {
		/// <summary>
		/// Values are parameter names in lowercase snake case, like the GachaResult fields.
		/// </summary>
		public const string		GACHA_DETAIL_ID						= "gacha_detail_id";			/**<ガチャ詳細ID*/
		public const string		GACHA_ID							= "gacha_id";					/**<ガチャID*/
	}


	/**
	 * ガチャリストの値.
	 */
	public class GachaItemInfo {
		public GachaParam								gacha;
		public List<GachaDetailParam>					gachaDetailList;
		public int										gachaTicketCount;
		public string									resultText;
		public GachaLimitResult							limit;
		public List<UserItemParam>						userItemList;				/**<所持チケット*/
	}

	public class GachaResult {
		/// <summary>
		/// RESPONSE_KEY holds the key string gacha_result_list, and GachaLimitResult follows the
		/// same pattern with its own key.
		/// </summary>
		public const string RESPONSE_KEY = "gacha_result_list";

		public int											id;						/**<景品ID*/
		public int											result_type;			/**<景品種別*/
		public int											item_id;				/**<景品アイテムID*/
		public int											merit_point_str;		/**<景品装備加算筋力*/
		public int											merit_point_vit;		/**<景品装備加算体力*/
		public int											merit_point_int;		/**<景品装備加算知力*/
		public int											merit_point_dex;		/**<景品装備加算器用さ*/
		public int											merit_point_agi;		/**<景品装備加算素早さ*/
		public int											skill_first;			/**<スキルID１番*/
		public int											skill_second;			/**<スキルID２番*/
		public int											skill_third;			/**<スキルID３番*/
		public int											skill_fource;			/**<スキルID４番*/
		public int											skill;					/**<スキルタイプ*/
		public bool											is_new;					/**<新規か（true：新規/false：重複）*/
	}


	public class GachaLimitResult {
		public const string RESPONSE_KEY = "gacha_limit_count";

		public int											gacha_id;				/**<ガチャマスターID*/
		public int											limit_count;			/**<所持上限回数*/
		/// <summary>
		/// count and limit_count are kept as separate raw values, and no remaining count is derived
		/// here.
		/// </summary>
		public int											count;					/**<実行済み回数*/
	}
}
