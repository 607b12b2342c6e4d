/*
 * Fixes the names the client and game server must agree on. It holds web page paths,
 * per-environment root URLs, API endpoint paths, request field names (API_REQUEST_*) and response
 * field names (API_RESPONSE_*), plus polling and retry intervals. Every key is matched by exact
 * spelling, so editing one string breaks that field in both directions. Several constants share
 * one wire name, for example two master version request keys and several "id" response keys, so
 * they are interchangeable on the wire. The node server template takes its host through a {0}
 * slot. GetWebUrl derives the current environment from a saved integer. The two structs carry data
 * for other code: a URL paired with an enumerator for queued requests, and four resource fields
 * lifted from a parsed server dictionary.
 */
namespace NetworkDefine
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>ネットワークの定義情報</summary>
	internal static class Constants {

		/* ==========================
		 *		 パス関連
		 * ========================== */

		/// <summary>利用規約WEBのパス</summary>
		public const string WEB_URL_TERMS = "http://publisher-site.example/top/service_game";
		/// <summary>個人情報利用規約WEBのパス</summary>
		public const string WEB_URL_USER_POLICY = "http://publisher-site.example/top/privacypolicy_game";
		/// <summary>特定商取引法の表示WEBのパス</summary>
		public const string WEB_URL_TRANSACTION_LAW = "http://publisher-site.example/top/transaction_game";
		/// <summary>資金決済法に基づく表示のパス</summary>
		public const string WEB_URL_SETTLEMENT = "http://publisher-site.example/top/settlementact_game";
		/// <summary>ゲームネットワークルートパス</summary>
		public const string GAME_NETWROK_ROOT_URL_DEV1 = "http://game-api-dev1.example/";
		/// <summary>ゲームネットワークルートパス</summary>
		public const string GAME_NETWROK_ROOT_URL_DEV2 = "http://game-api-dev2.example/";
		/// <summary>ゲームネットワークルートパス（テスティング）</summary>
		public const string GAME_NETWROK_ROOT_URL_TESTING = "http://game-api-testing.example/";
		/// <summary>ゲームネットワークルートパス（ステージング）</summary>
		public const string GAME_NETWROK_ROOT_URL_STAGING = "http://game-api-staging.example/";
		/// <summary>ゲームネットワークルートパス（本番）</summary>
		public const string GAME_NETWROK_ROOT_URL_PRODUCTION = "http://game-api-production.example/";


		/// <summary>ノードゲームネットワークルートパス</summary>
		public const string GAME_NETWROK_NODE_ROOT_URL = "ws://{0}:3000/socket.io/?EIO=4&transport=websocket";

		/// <summary>リソース取得API</summary>
		public const string API_PATH_RESOURCE_LIST = "api/resource/list_info_top";
		/// <summary>ノードサーバーアドレス取得</summary>
		public const string API_PATH_GET_NODE_SERVER_ADDRESS = "api/online/matching/get_node_server_address";
		/// <summary>マッチング開始</summary>
		public const string API_PATH_MACHING_START = "api/online/matching/start";
		/// <summary>マッチング更新</summary>
		public const string API_PATH_MACHING_UPDATE = "api/online/matching/update";
		/// <summary>マッチング終了</summary>
		public const string API_PATH_MACHING_FINISH = "api/online/matching/finish";
		/// <summary>バトル結果</summary>
		public const string API_PATH_BATTLE_RESULT = "api/online/battle/result";
		/// <summary>アイテムリスト取得</summary>
		public const string API_PATH_ITEM_LIST = "api/User_belongings/list_info";
		/// <summary>ショップリスト取得</summary>
		public const string API_PATH_SHOP_LIST = "api/Shop/list_info";
		/// <summary>ガチャリスト取得</summary>
		public const string API_PATH_GACHA_LIST = "api/Gacha/list_info";
		/// <summary>ユーザー所持武器取得</summary>
		public const string API_PATH_USER_BELONGINGS_LIST = "api/user_belongings/list_info";
		/// <summary>ダンジョン一覧取得</summary>
		public const string API_PATH_DUNGEON_LIST = "api/dungeon/list_info";
		/// <summary>マスター取得</summary>
		public const string API_PATH_GET_MASTER = "api/client_data/list_info";
		/// <summary>広告開始</summary>
		public const string API_PATH_AD_START = "api/ad/start";
		/// <summary>中間広告完了</summary>
		public const string API_PATH_AD_HALF_TIME = "api/ad/half_time";
		/// <summary>広告完了</summary>
		public const string API_PATH_AD_FINISH = "api/ad/finish";
		/// <summary>FSポイント送信</summary>
		public const string API_PATH_FSPOINT_COMMIT = "api/fs_point/commit";

		/* ==========================
		 *		 API請求系
		 * ========================== */
		/// <summary>ログインID</summary>
		public const string API_REQUEST_LOGIN_ID = "login_id";
		/// <summary>ユーザーID</summary>
		public const string API_REQUEST_USER_ID = "user_id";
		/// <summary>パスワード</summary>
		public const string API_REQUEST_PASSWORD = "password";
		/// <summary>ユーザー名</summary>
		public const string API_REQUEST_NAME = "user_name";
		/// <summary>言語種別</summary>
		public const string API_REQUEST_LANGUAGE_TYPE = "language_type";
		/// <summary>セッションID</summary>
		public const string API_REQUEST_SESSION_ID = "session_id";
		/// <summary>ユーザーデータ</summary>
		public const string API_REQUEST_USER_DATA = "user_data";
		/// <summary>オンラインマッチングID</summary>
		public const string API_REQUEST_ONLINE_MATCHING_ID = "online_matching_id";
		/// <summary>マスターバージョン</summary>
		public const string API_REQUEST_MASTER_VERSION = "master_version";
		/// <summary>ダンジョンインデックス</summary>
		public const string API_REQUEST_MASTER_DUNGEON_ID = "dungeon_id";
		/// <summary>ダンジョン段階</summary>
		public const string API_REQUEST_MASTER_DUNGEON_STAGE_ID = "dungeon_stage_id";
		/// <summary>マスター更新</summary>
		public const string API_REQUEST_CLIENT_MASTER_VERSION = "master_version";
		/// <summary>シーン</summary>
		public const string API_REQUEST_SCENE = "scene";
		/// <summary>リソースマスターバージョン</summary>
		public const string API_REQUEST_RESOURCE_MASTER_VERSION = "resource_version";
		/// <summary>プラットフォーム</summary>
		public const string API_REQUEST_RESOURCE_PLATFORM_TYPE = "platform_type";
		/// <summary>フェイズ</summary>
		public const string API_REQUEST_RESOURCE_PHASE = "phase";
		/// <summary>リリミト</summary>
		public const string API_REQUEST_IS_RIREMITO = "is_riremito";
		/// <summary>ヒーローデータID</summary>
		public const string API_REQUEST_SELECT_HERO_DATA_ID = "select_hero_data_id";
		/// <summary>選択中のメイン武器ユーザー所有武器ID</summary>
		public const string API_REQUEST_SELECT_WEAPON_ID = "select_weapon_id";
		/// <summary>選択中のスキル1</summary>
		public const string API_REQUEST_SELECT_WEAPON_SKILL_ID_1 = "select_weapon_skill_id_1";
		/// <summary>選択中のスキル2</summary>
		public const string API_REQUEST_SELECT_WEAPON_SKILL_ID_2 = "select_weapon_skill_id_2";
		/// <summary>選択中のスキル3</summary>
		public const string API_REQUEST_SELECT_WEAPON_SKILL_ID_3 = "select_weapon_skill_id_3";
		/// <summary>選択中のメイン体防具ユーザー所有防具ID</summary>
		public const string API_REQUEST_SELECT_BODY_ARMOR_ID = "select_body_armor_id";
		/// <summary>選択中のメイン頭防具ユーザー所有防具ID</summary>
		public const string API_REQUEST_SELECT_HEAD_ARMOR_ID = "select_head_armor_id";

		/// <summary>勇者タイプ（男or女）</summary>
		public const string API_REQUEST_HERO_TYPE = "hero_type";

		//バトル戦績API送信部分

		/// <summary>バトルのタイプ</summary>
		public const string API_REQUEST_BATTLE_TYPE = "battle_type";
		/// <summary>バトルのJSON</summary>
		public const string API_REQUEST_BATTLE_DATA = "battle_data";
		/// <summary>ランク</summary>
		public const string API_REQUEST_RANK = "rank";
		/// <summary>攻撃スキル使用回数</summary>
		public const string API_REQUEST_ATTACK_SKILL_COUNT = "attack_skill_count";
		/// <summary>補助スキル使用回数</summary>
		public const string API_REQUEST_AUXILIARY_SKILL_COUNT = "auxiliary_skill_count";
		/// <summary>回復スキル使用回数</summary>
		public const string API_REQUEST_RECOVERY_SKILL_COUNT = "recovery_skill_count";
		/// <summary>その他スキル使用回数</summary>
		public const string API_REQUEST_OTHER_SKILL_COUNT = "other_skill_count";
		/// <summary>移動回数</summary>
		public const string API_REQUEST_MAIN_MOVE_COUNT = "main_move_count";
		/// <summary>攻撃回数</summary>
		public const string API_REQUEST_MAIN_ATTACK_COUNT = "main_attack_count";
		/// <summary>スキル使用回数</summary>
		public const string API_REQUEST_MAIN_SKILL_COUNT = "main_skill_count";
		/// <summary>危険顔回数</summary>
		public const string API_REQUEST_MAIN_MISSION_COUNT = "main_mission_count";
		/// <summary>通常顔回数</summary>
		public const string API_REQUEST_MAIN_IDLE_COUNT = "main_idle_count";
		/// <summary>撃破数</summary>
		public const string API_REQUEST_KILL_COUNT = "kill_count";
		/// <summary>戦闘不能回数</summary>
		public const string API_REQUEST_DEAD_COUNT = "dead_count";
		/// <summary>自分の強さ</summary>
		public const string API_REQUEST_POINT = "point";
		/// <summary>相手の強さ</summary>
		public const string API_REQUEST_TACTICAL_POINT = "tactical_point";
		/// <summary>勝利まで合計行動回数</summary>
		public const string API_REQUEST_TURN_COUNT = "turn_count";
		/// <summary>勝利まで時間(s)</summary>
		public const string API_REQUEST_SUM_SECONDS = "sum_seconds";
		/// <summary>起動中に切断・復帰回数、対人戦だけ</summary>
		public const string API_REQUEST_DISCONNECT = "disconnect";
		/// <summary>苦戦した回数</summary>
		public const string API_REQUEST_BAD_COUNT = "bad_count";
		/// <summary>優勢だった回数</summary>
		public const string API_REQUEST_GOOD_COUNT = "good_count";
		/// <summary>圧勝回数</summary>
		public const string API_REQUEST_COOL_COUNT = "cool_count";
		/// <summary>オートバトル回数</summary>
		public const string API_REQUEST_FANTASTIC_COUNT = "fantastic_count";
		/// <summary>手動戦闘回数</summary>
		public const string API_REQUEST_EXCELLENT_COUNT = "excellent_count";
		/// <summary>広告ID</summary>
		public const string API_REQUEST_AD_ID = "ad_id";

		//中間広告の完了フラグ
		public const string API_REQUEST_IS_HALF_OK = "is_half_ok";

		// 修行用情報
		public const string API_REQUEST_TRAINING_ID = "training_id";
		/// <summary>
		/// Names the training menu entry. It travels beside API_REQUEST_TRAINING_ID, so a request
		/// can carry both ids under separate field names.
		/// </summary>
		public const string API_REQUEST_TRAINING_MENU_ID = "training_menu_id";
		/// <summary>
		/// The wire name is user_hero_id, without the training prefix the constant's name has, so
		/// searching server-side code for the constant name will not find the field.
		/// </summary>
		public const string API_REQUEST_TRAINING_USER_HERO_ID = "user_hero_id";
		/// <summary>
		/// Only the field name is fixed here. The allowed boost values depend on whatever code
		/// fills the field.
		/// </summary>
		public const string API_REQUEST_TRAINING_BOOST_TYPE = "boost_type";

		/* ==========================
		 *		 API応答系
		 * ========================== */
		/// <summary>セッションID</summary>
		public const string API_RESPONSE_SESSION_ID = "session_id";
		/// <summary>ユーザー名</summary>
		public const string API_RESPONSE_USER_NAME = "user_name";
		/// <summary>FSユーザーバトルポイント</summary>
		public const string API_RESPONSE_FS_POINT = "point";
		/// <summary>ユーザーID</summary>
		public const string API_RESPONSE_USER_ID = "user_id";
		/// <summary>オンラインマッチングID</summary>
		public const string API_RESPONSE_ONLINE_MATCHING_ID = "online_matching_id";
		/// <summary>待ってる人数</summary>
		public const string API_RESPONSE_MATCHING_NUM = "matching_num";
		/// <summary>名前</summary>
		public const string API_RESPONSE_NAME = "name";
		/// <summary>お金</summary>
		public const string API_RESPONSE_MONEY = "money";
		/// <summary>壁紙ID</summary>
		public const string API_RESPONSE_WALLPAPER_ID = "wallpaper_id";
		/// <summary>ヒーローイメージID</summary>
		public const string API_RESPONSE_HERO_PICTURE_ID = "hero_picture_id";
		/// <summary>最大アイテム数</summary>
		public const string API_RESPONSE_MAX_ITEM_NUM = "max_item_num";
		/// <summary>
		/// Response field with the terms version the user agreed to. It is read by this exact key,
		/// so a rename must be matched on the server.
		/// </summary>
		public const string API_RESPONSE_AGREED_TERMS_OF_VERSION = "agreed_terms_of_version";
		/// <summary>
		/// A separate field for the billing terms agreement version. The two versions are read
		/// independently and may differ.
		/// </summary>
		public const string API_RESPONSE_AGREED_BILLING_TERMS_OF_VERSION = "agreed_billing_terms_of_version";
		/// <summary>ノードサーバーアドレス</summary>
		public const string API_RESPONSE_NODE_SERVER_ADDRESS = "node_server_address";
		/// <summary>エラーメッセージ</summary>
		public const string API_RESPONSE_ERROR_MESSAGE = "errorMessage";
		/// <summary>エラーコード</summary>
		public const string API_RESPONSE_ERROR_CODE = "errorCode";
		/// <summary>エラーメッセージ</summary>
		public const string API_RESPONSE_ERROR_MESSAGE_PLATFORM = "error_message";
		/// <summary>エラーコード</summary>
		public const string API_RESPONSE_ERROR_CODE_PLATFORM = "error_code";
		/// <summary>charge_magic_stone</summary>
		public const string API_RESPONSE_CHARGE_MAGIC_STONE = "charge_magic_stone";
		/// <summary>free_magic_stone</summary>
		public const string API_RESPONSE_FREE_MAGIC_STONE = "free_magic_stone";
		/// <summary>magic_stone_total_purchase_price</summary>
		public const string API_RESPONSE_MAGIC_STONE_TOTAL_PURCHASE_PRICE = "magic_stone_total_purchase_price";
		/// <summary>勇者ID</summary>
		public const string API_RESPONSE_SELECT_HERO_DATA_ID = "hero_id";
		/// <summary>メイン武器ID</summary>
		public const string API_RESPONSE_SELECT_WEAPON_ID = "weapon_id";
		/// <summary>アクションスキル1</summary>
		public const string API_RESPONSE_SELECT_WEAPON_SKILL_ID_1 = "weapon_action_skill_id_1";
		/// <summary>アクションスキル2</summary>
		public const string API_RESPONSE_SELECT_WEAPON_SKILL_ID_2 = "weapon_action_skill_id_2";
		/// <summary>アクションスキル3</summary>
		public const string API_RESPONSE_SELECT_WEAPON_SKILL_ID_3 = "weapon_action_skill_id_3";
		/// <summary>アクションスキル4</summary>
		public const string API_RESPONSE_SELECT_WEAPON_SKILL_ID_4 = "weapon_action_skill_id_4";
		/// <summary>メイン体防具ID</summary>
		public const string API_RESPONSE_SELECT_BODY_ARMOR_ID = "body_armor_id";
		/// <summary>メイン頭防具ID</summary>
		public const string API_RESPONSE_SELECT_HEAD_ARMOR_ID = "head_armor_id";
		/// <summary>メイン補助防具ID</summary>
		public const string API_RESPONSE_SELECT_ATTACH_ARMOR_ID = "attachment_armor_id";

		/// <summary>勇者タイプ（男or女）</summary>
		public const string API_RESPONSE_HERO_TYPE = "hero_type";

		// ステータスポイント
		// ストレングス(腕力)
		public const string API_RESPONSE_STR_POINT = "str_point";
		// バイタリティ(体力)
		public const string API_RESPONSE_VIT_POINT = "vit_point";
		// アジリティ(素早さ)
		public const string API_RESPONSE_AGI_POINT = "agi_point";
		// デクステリティ(器用さ)
		public const string API_RESPONSE_DEX_POINT = "dex_point";
		// インテリジェンス(知力)
		public const string API_RESPONSE_INT_POINT = "int_point";

		/// <summary>ユーザーレベル</summary>
		public const string API_RESPONSE_HERO_LEVEL = "hero_lv";

		/// <summary>ユーザーデータ整理リスト</summary>
		public const string API_RESPONSE_USER_DATA_LIST = "user_data_list";

		/* ゲームマップ情報 */
		/// <summary>マップデータ</summary>
		public const string API_RESPONSE_MAP_DATA = "map_data";
		/// <summary>ステージダンジョンデータ</summary>
		public const string API_RESPONSE_STAGE_FLOOR_DATA = "dungeon_stage_floor";
		/// <summary>StageFloorのポインタ</summary>
		public const string API_RESPONSE_POINTINFO = "pointInfo";
		/// <summary>X座標の大きさ</summary>
		public const string API_RESPONSE_WIDTH = "width";
		/// <summary>Y座標の大きさ</summary>
		public const string API_RESPONSE_HEIGHT = "height";
		/// <summary>x座標</summary>
		public const string API_RESPONSE_X = "x";
		/// <summary>y座標</summary>
		public const string API_RESPONSE_Y = "y";
		/// <summary>牢屋ID</summary>
		public const string API_RESPONSE_JAIL_ID = "jailId";
		/// <summary>オブジェクトID</summary>
		public const string API_RESPONSE_OBJECT_ID = "objectId";
		/// <summary>壁ID</summary>
		public const string API_RESPONSE_WALL_ID = "wallId";
		/// <summary>オブジェクトの向き</summary>
		public const string API_RESPONSE_OBJECT_DIR_TYPE = "objectDirType";
		/// <summary>パネルID</summary>
		public const string API_RESPONSE_PANELID = "panelId";
		/// <summary>敵キャラID</summary>
		public const string API_RESPONSE_ENEMY_ID = "enemyId";
		/// <summary>ボスキャラID</summary>
		public const string API_RESPONSE_BOSS_ID = "bossId";
		/// <summary>敵キャラの向き</summary>
		public const string API_RESPONSE_ENEMY_DIR_TYPE = "enemyDirType";
		/// <summary>ボスキャラの向き</summary>
		public const string API_RESPONSE_BOSS_DIR_TYPE = "bossDirType";
		/// <summary>プレイヤー味方の順番</summary>
		public const string API_RESPONSE_PLAYER_ORDER = "player_order";
		/// <summary>勇者の順番</summary>
		public const string API_RESPONSE_HERO_ORDER = "hero_order";
		/// <summary>プレイヤーの向き</summary>
		public const string API_RESPONSE_PLAYER_DIR_TYPE = "playerDirType";
		/// <summary>光る壁</summary>
		public const string API_RESPONSE_LIGHTWALLINFO = "lightWallInfo";
		/// <summary>始点X座標</summary>
		public const string API_RESPONSE_POS1_X = "pos1_x";
		/// <summary>始点Y座標</summary>
		public const string API_RESPONSE_POS1_Y = "pos1_y";
		/// <summary>終点X座標</summary>
		public const string API_RESPONSE_POS2_X = "pos2_x";
		/// <summary>終点Y座標</summary>
		public const string API_RESPONSE_POS2_Y = "pos2_y";

		/* ターン制 */
		/// <summary>ターンデータ</summary>
		public const string API_RESPONSE_TURN_DATA = "turn_data";
		/// <summary>行動順</summary>
		public const string API_RESPONSE_ACTION_ORDER_LIST = "action_order_list";
		/// <summary>行動順</summary>
		public const string API_RESPONSE_ORDER = "order";

		/* バトル戦績 */
		/// <summary>獲得対戦ポイント（非オンラインは常に0）</summary>
		public const string API_RESPONSE_TOURNAMENT_POINT = "tournament_point";
		/// <summary>レートポイント（対戦時のみ）</summary>
		public const string API_RESPONSE_RATING = "rating";
		/// <summary>獲得可能強さポイント（対戦時のみ）</summary>
		public const string API_RESPONSE_TACTICAL_REWARD = "tactical_reward";
		/// <summary>称号されたリスト</summary>
		public const string API_RESPONSE_TITLE = "title";
		/// <summary>該当称号ID</summary>
		public const string API_RESPONSE_TOURNAMENT_TITLE_ID = "tournament_title";
		/// <summary>該当一般称号ID</summary>
		public const string API_RESPONSE_GENERAL_TITLE_ID = "general_title";
		/// <summary>該当特別称号ID</summary>
		public const string API_RESPONSE_SPECIAL_TITLE_ID = "special_title";

		/* メニュー取得データ */
		/// <summary>アイテムデータリスト</summary>
		public const string API_RESPONSE_USER_ITEM_LIST = "user_item_list";
		/// <summary>武器データリスト</summary>
		public const string API_RESPONSE_USER_WEAPON_LIST = "user_weapon_list";
		/// <summary>鎧データリスト</summary>
		public const string API_RESPONSE_USER_ARMOR_LIST = "user_armor_list";
		/// <summary>ショップリスト</summary>
		public const string API_RESPONSE_SHOP_LIST = "shop_list";
		/// <summary>ガチャリスト</summary>
		public const string API_RESPONSE_GACHA_LIST = "gacha_list";
		/// <summary> ショップ商品ID </summary>
		public const string API_RESPONSE_ID = "id";

		// 広告系
		/// <summary> 広告報酬ID </summary>
		public const string API_RESPONSE_AD_ID = "ad_id";
		/// <summary> アンケートリスト </summary>
		public const string API_RESPONSE_ENQUETE = "enquete_list";

		// アンケート
		/// <summary> アンケートID </summary>
		public const string API_RESPONSE_ENQUETE_ID = "id";
		/// <summary> アンケート形式タイプ </summary>
		public const string API_RESPONSE_ENQUETE_TYPE = "type";
		/// <summary> アンケート項目の文字 </summary>
		public const string API_RESPONSE_ENQUETE_TEXT = "text";

		/* API */
		/// <summary>ポーリング時間</summary>
		public const float PORLING_TIME = 2f;
		/// <summary>アンケート記述アイテムの数</summary>
		public const int ENQUETE_TEXT_MAX = 4;

		//ネットワーク再リクエストの時間
		public const float REQUEST_RETRY_INTERVAL = 5f;

		//通信先の環境設定
		/// <summary>通信先の環境設定のSaveDataUtility保存用キー</summary>
		public const string SAVE_KEY_NETWORK_TYPE = "NetworkType";

		/// <summary> 修行の現在日付 </summary>
		public const string API_RESPONSE_TRAINING_NOW_DATE = "now_date";

		/// <summary> 通信先環境のURLを返す </summary>
		public static string GetWebUrl()
		{
			// The saved integer is cast straight to NETWORK_TYPE. C# allows this cast for any int,
			// so a stored number with no matching member still gives an enum value instead of
			// failing here.
			NETWORK_TYPE type = (NETWORK_TYPE)SaveDataUtility.GetInt( SAVE_KEY_NETWORK_TYPE , 0 );
			// The URL comes from the GetVariable2 extension on that enum value. Nothing is cached,
			// so every call rereads the saved setting, and a changed setting takes effect on the
			// next call.
			return type.GetVariable2();
		}

	}

	/// <summary>
	///		ネットワークキュー用構造体
	///	</summary>
	public struct NETWORK_QUEUE_ELEMENET
	{
		/// <summary>
		/// The request URL is stored exactly as passed, with no check.
		/// </summary>
		public string url;
		/// <summary>
		/// This field is typed as the IEnumerator interface, so copying the struct copies a
		/// reference. All copies then step through the same enumerator and see each other's
		/// progress.
		/// </summary>
		public IEnumerator enumerator;
		/// <summary>
		/// Both arguments are taken as given, and null is accepted for either.
		/// </summary>
		public NETWORK_QUEUE_ELEMENET( string url , IEnumerator enumerator )
		{
			this.url = url;
			this.enumerator = enumerator;
		}
	}

	/// <summary>
	///		ダウンロード情報用構造体
	///	</summary>
	public struct DOWNLOAD_INFO
	{
		/// <summary>
		/// Text of the entry's resource_path value.
		/// </summary>
		public string resource_path;
		/// <summary>
		/// Text of the entry's resource_name value.
		/// </summary>
		public string resource_name;
		/// <summary>
		/// Integer parsed from the entry's resource_version value.
		/// </summary>
		public int resource_version;
		/// <summary>
		/// Integer parsed from the entry's resource_id value.
		/// </summary>
		public int resource_id;

		/// <summary>
		/// Reads four fixed keys from one resource entry of a parsed response. A missing key throws
		/// KeyNotFoundException, and a null value throws NullReferenceException at ToString.
		/// Non-integer text makes int.Parse throw FormatException, and a value outside int range
		/// throws OverflowException. Any bad field therefore stops construction, and no partly
		/// filled struct is returned.
		/// </summary>
		public DOWNLOAD_INFO( Dictionary<string , object> resouce )
		{
			// ToString accepts any value type, so a numeric path value still becomes text rather
			// than failing.
			this.resource_path = resouce[ "resource_path" ].ToString();
			this.resource_name = resouce[ "resource_name" ].ToString();
			// The value is parsed from its text, so 12 sent as a number or as the string "12" both
			// give 12. The text "12.0" throws FormatException.
			this.resource_version = int.Parse( resouce[ "resource_version" ].ToString() );
			// Parsed the same way as the version. A value such as 3000000000 is past int range and
			// throws OverflowException.
			this.resource_id = int.Parse( resouce[ "resource_id" ].ToString() );
		}
	}
}
