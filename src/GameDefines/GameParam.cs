using System;
using UnityEngine;

//-------------------------------------------------
// ゲームで使う構造体宣言用

namespace GameDefines
{
	/// <summary>
	/// バトルで動かすアクション情報構造体
	/// </summary>
	public struct BATTLE_ACTION_INFO
	{
		public int chrHandle;								//!< キャラクターのハンドル
		public CharacterDefine.PLAYER_TYPE playerType;		//!< プレイヤータイプ
		public CharacterDefine.HERO_TYPE heroType;			//!< HEROタイプ
		/// <summary>
		/// Runs the action and returns a bool flag to its caller.
		/// </summary>
		public Func<bool> action;							//!< 対象のアクションメソッド
		/// <summary>
		/// Used to order the queued actions.
		/// </summary>
		public int priority;								//!< プライオリティ値
		public BATTLE_CHR_STATE battleState;				//!< バトルステータス
		/// <summary>
		/// Set when this action is a sub action rather than the character's main action.
		/// </summary>
		public bool isSubAction;							//!< サブアクション
		public bool isCounter;								//!< カウンターかどうか
	}

	/// <summary>
	/// バトルの型定義
	/// </summary>
	public enum BATTLE_MAIN_STATE
	{
		/// <summary>
		/// The values run in sequence through start, update and end, so they must stay in that
		/// order.
		/// </summary>
		BATTLE_MAIN_STATE_BATTLE_NONE = 0,        //!< バトルが始まっていない
		BATTLE_MAIN_STATE_BATTLE_START_BEGIN,        //!< バトル開始準備
		BATTLE_MAIN_STATE_BATTLE_START_WAIT,        //!< バトル開始演出待ち
		BATTLE_MAIN_STATE_BATTLE_START_FINISH,        //!< バトル開始終了
		BATTLE_MAIN_STATE_BATTLE_UPDATE,              //!< バトル中
		BATTLE_MAIN_STATE_BATTLE_END_BEGIN,			//!< 時間切れなどによる終了準備
		BATTLE_MAIN_STATE_BATTLE_END_WAIT,           //!< 時間切れなどによる終了演出待ち
		BATTLE_MAIN_STATE_BATTLE_END_FINISH,			//!< バトル終了
	};

	/// <summary>
	/// バトルキャラのステート
	/// </summary>
	public enum BATTLE_CHR_STATE
	{
		/// <summary>
		/// The states run in declared order through one character's turn, from START to END.
		/// </summary>
		BATTLE_CHR_STATE_START = 0,			//!< ターン開始フレーム
		BATTLE_CHR_STATE_WAIT_INPUT,        //!< 入力待ち状態
		BATTLE_CHR_STATE_ACTION_BEGIN,      //!< ターンしたキャラクターの開始準備
		BATTLE_CHR_STATE_WAIT_ACTION,       //!< ターンしたキャラクターの動いている状態
		BATTLE_CHR_STATE_ACTION_FINISH,     //!< ターンしたキャラクターの終了状態
		BATTLE_CHR_STATE_OBJECT_EFFECT,		//!< 戦闘時オブジェクトエフェクト使用的ステート
		BATTLE_CHR_STATE_CONDITION,         //!< ターン終了時の状態変更処理
		BATTLE_CHR_STATE_SP_EFFECT,         //!< ターン終了時の必殺技エフェクト処理
		BATTLE_CHR_STATE_PANEL,             //!< 属性パネルの処理状態
		BATTLE_CHR_STATE_END,				//!< ターン終了フレーム
	};

	/// <summary>
	/// バトルの種類
	/// </summary>
	public enum BATTLE_TYPE
	{
		BATTLE_TYPE_NONE = 0,				//!< なし
		BATTLE_TYPE_NORMAL = 1,				//!< 通常バトル
		BATTLE_TYPE_AUTO = 2,				//!< オートバトル
		BATTLE_TYPE_DUNGEON = 3,			//!< ダンジョンバトル
	};

	/// <summary>
	/// ターン用フェーズ
	/// </summary>
	public enum TURN_ACTION
	{
		TURN_ACTION_NONE = 0,                        //!< なし
		TURN_ACTION_ATTACK,                              //!< 攻撃している
		TURN_ACTION_MOVE,                          //!< 移動している
	};

	/// <summary>
	/// ターン持ち遍歴
	/// </summary>
	public enum TURN_HAVE
	{
		TURN_HAVE_NONE = 0,                        //!< なし
		TURN_HAVE_PLAYER,                              //!< プレイヤーが持っている
		TURN_HAVE_ENEMY,                          //!< 敵が持っている
	};

	/// <summary>
	/// ターン制バトル方式
	/// </summary>
	public enum TURN_MODE
	{
		/// <summary>
		/// Not used at present; real modes start at 1.
		/// </summary>
		TURN_MODE_NONE = 0,                       //!< 現在NONEはない
		TURN_MODE_ONE_TURN,                           //!< ソレゾレ独立ターン方式
		TURN_MODE_MOVE_ATTACK,                      //!< 攻撃移動ターン方式
	};

	/// <summary>
	/// 汎用型変数の型定義
	/// </summary>
	public enum GAME_VALUE_TYPE
	{
		/// <summary>
		/// Used as an array index, and GAME_VALUE_TYPE_MAX is the count; add new entries before
		/// MAX.
		/// </summary>
		GAME_VALUE_TYPE_TEAM_PLAYER_1_ATTACK_COUNT = 0,	// TEAM_PLAYER_1_ATTACK_COUNT
		GAME_VALUE_TYPE_TEAM_PLAYER_2_ATTACK_COUNT,		// TEAM_PLAYER_2_ATTACK_COUNT
		GAME_VALUE_TYPE_TEAM_PLAYER_3_ATTACK_COUNT,		// TEAM_PLAYER_3_ATTACK_COUNT
		GAME_VALUE_TYPE_TEAM_PLAYER_4_ATTACK_COUNT,		// TEAM_PLAYER_4_ATTACK_COUNT
		GAME_VALUE_TYPE_MULTIPLE_ACT_LIMIT,				// 複数行動制限
		GAME_VALUE_TYPE_MAX,
	}

	/// <summary>
	/// シーン構造用
	/// </summary>
	public enum SCENE_TYPE
	{
		SCENE_TYPE_NONE = 0,							//!< なし
		SCENE_TYPE_LANGUAGE_OPTION = 1,                //!< 言語選択
		SCENE_TYPE_LOGO = 2,                              //!< ロゴ
		SCENE_TYPE_GAMES_TEAM_LOGO = 3,                              //!< ゲームチームロゴ
		SCENE_TYPE_PRODUCER_MESSAGE = 4,                   //!< プロデューサーメッセージ
		SCENE_TYPE_PROMOTION_VIDEO = 5,                         //!< プロモーションムービー
        /// <summary>
        /// The values are explicit and may be stored or compared by number, so keep them fixed.
        /// </summary>
        SCENE_TYPE_OPENING_MOVIE = 6,							//!< オープニング　ムービー
		SCENE_TYPE_TITLE = 7,                               //!< タイトル
		SCENE_TYPE_RESOURCE_DOWNLOAD = 8,							//!< リソースダウンロード
		SCENE_TYPE_PROT_BATTLE = 9,							//!< プロトバトル
		SCENE_TYPE_PROT_ONLINE_BATTLE = 10,							//!< プロトオンラインバトル
		SCENE_TYPE_MAIN_MENU = 11,							//!< メインメニュー
		SCENE_TYPE_MATCHING = 12,							//!< マッチング
		SCENE_TYPE_ONLINE_BATTLE = 13,							//!< オンラインバトル
		SCENE_TYPE_TITLE_LOAD_SCENE = 14,                   //!<　タイトルロードシーン
		SCENE_TYPE_MOTION_VIEW = 15,						//!< モーションビュー
		SCENE_TYPE_DUNGEON	= 16,							//!< ダンジョン
        SCENE_TYPE_AUTO_BATTLE = 17,							//!< オートバトル
	};

	/// <summary>
	/// メインメニュー構造用
	/// </summary>
	public enum MAIN_MENU_TYPE
	{
		/// <summary>
		/// The values are implicit, so inserting a new entry changes later values; add at the end.
		/// </summary>
		MAIN_MENU_TYPE_HOME	= 0,						//!< ホーム画面
		MAIN_MENU_TYPE_ONLINE,							//!< ネット対戦
		MAIN_MENU_TYPE_CHARACTER_SELECT,				//!< 編成
		MAIN_MENU_TYPE_ITEM,							//!< ITEM
		MAIN_MENU_TYPE_ALCHEMY,							//!< 錬金
		MAIN_MENU_TYPE_OFFLINE,							//!< 1人プレイ
		MAIN_MENU_TYPE_SHOP,							//!< ショップ
		MAIN_MENU_TYPE_GHOST,							//!< ゴースト
		MAIN_MENU_TYPE_GACHA,							//!< ガチャ
		MAIN_MENU_TYPE_NEWS,							//!< ニュース
		MAIN_MENU_TYPE_ACCEPT,							//!< 引継ぎ
		MAIN_MENU_TYPE_GEM_SHOP,						//!< ジェムショップ追加
		MAIN_MENU_TYPE_OPTION,						//!< 追加 オプション
	};

	/// <summary>
	/// タイトルメニュー用
	/// </summary>
	public enum TITLE_MENU_TYPE
	{
		TITLE_MENU_HOME = 0,						//!< スタートボタンがある画面
		TITLE_MENU_DATA_MIGRATION,					//!< データ引き継ぎ画面
		TITLE_MENU_AGREEMENT,						//!< 利用規約画面
	};

	/// <summary>
	/// カメラタイプ用
	/// </summary>
	public enum CAMERA_BASE_TYPE
	{
		CAMERA_TYPE_SEMI_AUTO = 0,                           //!< 半自動
		CAMERA_TYPE_FOCUS,                            //!< 注目
		CAMERA_TYPE_AUTO,                             //!< 自動
	};

	/// <summary>
	/// カメラタイプ用
	/// </summary>
	public enum CAMERA_TYPE
	{
		CAMERA_TYPE_NORMAL = 0,								//!< ノーマル
		CAMERA_TYPE_FIX_NORMAL_CAMERA,						//!< 固定ノーマル
		CAMERA_TYPE_FIX_VIEW_CAMERA,						//!< 固定ビュー
		CAMERA_TYPE_ITEM_ROULETTE,							//!< アイテムルーレットカメラ
		/// <summary>
		/// Lacks the CAMERA_TYPE_ prefix the other entries share.
		/// </summary>
		SKILL_CUTIN_FOCUS,									//!< スキル発動
		CAMERA_TYPE_FREE,									//!< フリー
		CAMERA_TYPE_MY_TURN,								//!< 行動中のキャラに注目
		CAMERA_TYPE_TARGET_FOCUS,							//!< ターゲット注目
		CAMERA_TYPE_LOOK_DOWN,                              //!< ルックダウン
	}

	/// <summary>
	/// キャラレアリティ
	/// </summary>
	public enum CHARA_RARE_TYPE
	{
		CHARA_RARE_TYPE_NORMAL  = 0,								//!< ノーマル
		CHARA_RARE_TYPE_R		= 1,								//!< R
		CHARA_RARE_TYPE_GR		= 2,								//!< GR
		CHARA_RARE_TYPE_SGR		= 3,								//!< SGR
	}

	/// <summary>
	/// マウスでのボタンの種別
	/// </summary>
	public enum MOUSE_BTN_TYPE
	{
		LEFT = 0,
		RIGHT,
		MIDDLE,
	}

	/// <summary>
	/// 戦術タイプ
	/// </summary>
	public enum TACTICAL_TYPE
	{
		/// <summary>
		/// Values go up in steps of 100.
		/// </summary>
		TACTICAL_TYPE_FRIEND_FIRE = 100,				//!< フレンドリファイア
		TACTICAL_TYPE_HERO_MISSION_FAILD = 200,		//!< 死
		TACTICAL_TYPE_CONDITION_POISON = 300,			//!< 毒
		TACTICAL_TYPE_ATTACK_MISS = 400,				//!< 攻撃外し
		TACTICAL_TYPE_MAX_RATE_DAMAGE = 500,			//!< 出目最高値被ダメ
		TACTICAL_TYPE_ATK_POWER_UP_DAMAGE = 600,		//!< 攻撃力アップ被ダメ
		TACTICAL_TYPE_ARROW_DAMAGE = 700,				//!< 矢被ダメ
		TACTICAL_TYPE_BOM_DAMAGE = 800,				//!< 爆弾被ダメ
		TACTICAL_TYPE_SLEEP_DAMAGE = 900,				//!< 睡眠被ダメ
		TACTICAL_TYPE_RANGE_TILE_DAMAGE = 1000,		//!< 範囲パネル被ダメ
		TACTICAL_TYPE_DEF_POWER_DOWN_DAMAGE = 1100,	//!< 防御力ダウン被ダメ
		TACTICAL_TYPE_CONDITION_CHIKIN = 1200,		//!< チキン状態
		TACTICAL_TYPE_AVOID = 1300,					//!< 回避
		TACTICAL_TYPE_MAX_RATE_ATTACK = 1400,			//!< 出目最高値攻撃
		TACTICAL_TYPE_ATK_POWER_UP_ATTACK = 1500,		//!< 攻撃力アップ攻撃
		TACTICAL_TYPE_ARROW_ATTACK = 1600,			//!< 矢
		TACTICAL_TYPE_PUSH_MOVE = 1700,				//!< バウンド
		TACTICAL_TYPE_BOM_ATTACK = 1800,				//!< 爆弾攻撃
		TACTICAL_TYPE_MULTI_ATTACK = 1900,			//!< 複数攻撃
		TACTICAL_TYPE_SLEEP_ATTACK = 2000,			//!< 睡眠攻撃
		TACTICAL_TYPE_FINISH = 2100,					//!< 撃破
		TACTICAL_TYPE_KNOCKBACK_TILE_ATTACK = 2200,	//!< 突き飛ばし範囲内
		TACTICAL_TYPE_RANGE_TILE_TRIGGER = 2300,		//!< 範囲パネル発動
		TACTICAL_TYPE_QUICK_FINISH = 2400,			//!< クイック撃破
		TACTICAL_TYPE_MULTI_FINISH = 2500,			//!< 一撃撃破
		TACTICAL_TYPE_BUDDY_STAR_GET = 2600,			//!< 仲間の星獲得
		TACTICAL_TYPE_PUSH_MOVE_ATTACK_AREA = 2700,	//!< 強制移動による攻撃範囲内
		TACTICAL_TYPE_DEF_DOWN_ATTACK = 2800,			//!< 防御下げ
		TACTICAL_TYPE_SINGLE_PLAYER_STAR_GET = 2900,	//!< 単独プレイヤーの星獲得
		TACTICAL_TYPE_RESIST = 3000,					//!< レジスト
		TACTICAL_TYPE_CONDITION_SWIM = 3100,			//!< 泳ぎ状態
		TACTICAL_TYPE_CHIKIN_ATTACK = 3200,			//!< チキン攻撃
		TACTICAL_TYPE_WALL_BREAK	 = 3300,				//!< 壁の破壊攻撃
	};

	/// <summary>
	/// 戦術ランク
	/// </summary>
	public enum TACTICAL_RANK
	{
		TACTICAL_RANK_BAD = 0,						//!< 不可
		TACTICAL_RANK_GOOD = 1,						//!< 可
		TACTICAL_RANK_COOL = 2,						//!< 良
		TACTICAL_RANK_FANTASTIC = 3,				    //!< 優
	    TACTICAL_RANK_EXCELLENT = 4, 			    //!< 秀
	};

	/// <summary>
	/// チュートリアルメッセージタイプ
	/// </summary>
	public enum TUTORIAL_MESSAGE_TYPE
	{
		TUTORIAL_MESSAGE_TYPE_DUNGEON	= 0,	//!< ダンジョンチュートリアル
		TUTORIAL_MESSAGE_TYPE_MYPAGE		= 1,	//!< マイページ
		TUTORIAL_MESSAGE_TYPE_EX		= 2,	//!< 拡張
	}

	/// <summary>
	/// ジェム情報
	/// </summary>
	public struct GEM_DATA_INFO
	{
		public int id;							    //!< ID
		public string product_id;                   //!< 商品ID
		public int shop_type;					    //!< 購入メニューのタイプ
		public string name;							//!< 名称
		public int price;					        //!< 価格
		public int icon_id;					    	//!< アイコンのID
		/// <summary>
		/// For time-limited packs; whether they can be bought depends on the period.
		/// </summary>
		public bool isCanpurchase;			        //!< 期間によって購入可能かどうか変わるパック用
		public string buy_message_id;				//!< 購入時のメッセージのキー
		public string purchase_message;				//!< 購入時のメッセージ
		public string resource;				        //!< リソース名
		/// <summary>
		/// Dates are kept as strings and have to be parsed before comparing.
		/// </summary>
		public string finishDate;				    //!< 終了日時
		public string nowDate;				        //!< 現在日時
	}
}
