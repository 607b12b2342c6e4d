using UnityEngine;

//-------------------------------------------------
// ダンジョンマップ用構造体宣言

namespace DungeonMapDefine
{
	/// <summary>
	/// パネル生成用構造体
	/// </summary>
	public struct CREATE_PANEL_STRUCT
	{
		/// <summary>
		/// Identifies the panel chosen when a roll lands inside this entry's rate range.
		/// </summary>
		public int id;			//!< パネルID
		/// <summary>
		/// rateMin and rateMax bound the slice of the roll that selects this panel, so entries
		/// meant to split one roll should not overlap.
		/// </summary>
		public int rateMin;		//!< 出現率下限
		public int rateMax;		//!< 出現率上限
	};

	/// <summary>
	/// ダンジョンマップに使う定数
	/// </summary>
	static class Constants
	{
		/// <summary>
		/// 生成可能な1フロア内の部屋数
		/// </summary>
		public const int DUNGEON_PANEL_MAX_NUM = 10;

		/// <summary>
		/// 宝箱モデルのID
		/// </summary>
		public const string TREASURE_BOX_MODEL_ID = "obj7000000";

		/// <summary>
		/// 木箱のテクスチャファイル名
		/// </summary>
		public const string TREASURE_BOX_TEXTURE_FILE_WOOD = "tex_obj7000000_wood";

		/// <summary>
		/// 銀箱のテクスチャファイル名
		/// </summary>
		public const string TREASURE_BOX_TEXTURE_FILE_SILVER = "tex_obj7000000_blue";

		/// <summary>
		/// 金箱のテクスチャファイル名
		/// </summary>
		public const string TREASURE_BOX_TEXTURE_FILE_GOLD = "tex_obj7000000_gold";

		/// <summary>
		/// 虹箱のテクスチャファイル名
		/// </summary>
		public const string TREASURE_BOX_TEXTURE_FILE_RAINBOW = "tex_obj7000000_rainbow";

		/// <summary>
		/// 宝箱アニメーションで使用されるファイル名
		/// </summary>
		public const string TREASURE_BOX_ANIME_FILE = "TreasureBoxAnimationController";

		/// <summary>
		/// 宝箱一般系パラメータ：出現タイプ通常
		/// </summary>
		public const int TREASURE_BOX_APPEARED_TYPE_NORMAL = 1;	//!< 通常

		/// <summary>
		/// Name of a body part looked up on the treasure box model, not a file name.
		/// </summary>
		public const string TREASURE_BOX_CHEST_MOB_BODY = "Chest_Mob_body";

		/// <summary>
		/// モンスタータマゴモデルのID
		/// </summary>
		public const string EGG_MODEL_ID = "obj3010800";

		/// <summary>
		/// 木卵のテクスチャファイル名
		/// </summary>
		public const string EGG_TEXTURE_FILE = "obj3010800";

		/// <summary>
		/// 銀卵のテクスチャファイル名
		/// </summary>
		public const string EGG_TEXTURE_FILE_SILVER = "obj3010800_silver";

		/// <summary>
		/// 金卵のテクスチャファイル名
		/// </summary>
		public const string EGG_TEXTURE_FILE_GOLD = "obj3010800_gold";

		/// <summary>
		/// 虹卵のテクスチャファイル名
		/// </summary>
		public const string EGG_TEXTURE_FILE_RAINBOW = "obj3010800_rainbow";

		/// <summary>
		/// 爆卵のテクスチャファイル名
		/// </summary>
		public const string EGG_TEXTURE_FILE_BOM = "obj3010800";

		/// <summary>
		/// Make時の卵アニメーションで使用されるファイル名
		/// </summary>
		public const string MAKE_EGG_ANIMATOR_FILE = "MakeEggAnimationController";

		/// <summary>
		/// 卵アニメーションで使用されるファイル名
		/// </summary>
		public const string EGG_ANIMATOR_FILE = "EggAnimationController";

		/// <summary>
		/// Egg移動速度
		/// </summary>
		public const float EGG_MOVE_SPEED = 2.0f;

		/// <summary>
		/// 爆卵用エフェクトに使用するID
		/// web側でID指定しているのと競合しないように
		/// </summary>
		public const int BOMB_EGG_PARAM_ID = 100;

		/// <summary>
		/// 宝箱アイテム入手時メッセージ
		/// </summary>
		public const string MESSAGE_ITEM_GET = "IDC_TEXT_0001977";

		/// <summary>
		/// 宝箱アイテム入手時メッセージ
		/// </summary>
		public const string MESSAGE_ITEM_MONEY = "IDC_TEXT_0001978";

		//!< ダンジョンマップオブジェクト種別

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：関所閉鎖型の鍵
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_GATE_KEY = 7000300;	//!< 関所閉鎖型の鍵

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：関所閉鎖型の扉
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_GATE = 7000200;	//!< 関所閉鎖型の扉

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：仲間オブジェクトの鍵
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_JAIL_KEY  = 7000400;	//!< 仲間オブジェクトの鍵

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：仲間オブジェクト
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_JAIL_CAGE = 7000500;	//!< 仲間オブジェクト

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：宝箱
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_TREASURE = 7001000;	//!< 宝箱

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：柱
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_PILLAR = 7001100;	//!< 柱

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：爆弾SIZEのID
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_S_BOM = 100;	//!< 爆弾SIZEのID

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：爆弾MIDのID
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_M_BOM = 200;	//!< 爆弾MIDのID

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：爆弾LARGEのID
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_L_BOM = 300;	//!< 爆弾LARGEのID

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：刺身のID
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_SUSHI = 1500;	//!< 刺身のID

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：おにぎりのID
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_ONIGIRI = 1300;	//!< おにぎりのID

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：お茶のID
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_TEA = 1600;	//!< お茶のID

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：毒消しのID
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_POISON_DRUG = 1200;	//!< 毒消しのID

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：健全料理のID
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_HEALTHFINESS_DRUG = 1400;	//!< 健全料理のID

		/// <summary>
		/// ダンジョンマップオブジェクトタイプ：矢のID
		/// </summary>
		public const int DUNGEON_MAP_OBJECT_ID_ARROW = 2700;	//!< 矢のID

		//!< API
		/// <summary>
		/// ダンジョン開始APIのパス
		/// </summary>
		public const string API_PATH_START = "api/dungeon/start";	//!< スタート

		/// <summary>
		/// Path of the dungeon result API, paired with API_PATH_START.
		/// </summary>
		public const string API_PATH_RESULT = "api/dungeon/result";	//!< リザルト

		/// <summary>
		/// ダンジョンスタート時に指定するステージIDのキー
		/// </summary>
		public const string REQUEST_KEY_DUNGEON_STAGE_ID = "dungeon_stage_id";

		/// <summary>
		/// ダンジョン継続に必要な魔石の数を取得するAPIのパス
		/// </summary>
		public const string API_PATH_DUNGEON_CONTINUE_STONE = "api/dungeon/continue_magic_stone";

		/// <summary>
		/// ダンジョン失敗を知らせるAPIのパス
		/// </summary>
		public const string API_PATH_DUNGEON_FAILED = "api/dungeon/failed";

		/// <summary>
		/// オート戦闘開始APIのパス
		/// </summary>
		public const string API_PATH_AUTO_BATTLE_START = "api/online/matching/auto_battle";

		/// <summary>
		/// ダンジョン継続に必要な魔石の数を返すレスポンスのキー
		/// </summary>
		public const string RESPONSE_KEY_DUNGEON_CONTINUE_NEED_MAGIC_STONE_NUM = "dungeon_continue_need_magic_stone_num";

		/// <summary>
		/// 仲間オブジェクトのキャラID
		/// </summary>
		public const string RESPONSE_KEY_DUNGEON_MAP_OBJECT_ID_JAIL_CAGE = "jail_hero_id";

		/// <summary>
		/// ゲームオーバー時のラベル
		/// </summary>
		public const string MSG_KEY_GAMEOVER_LABEL_EXPLAIN = "IDC_TEXT_0000116";

		/// <summary>
		/// 宝箱の名前は12文字以内に収まってきてほしい
		/// </summary>
		public const int TREASURE_ITEM_NAME_LENGTH = 12;

	};	// Constants

	/// <summary>
	/// 光る壁情報
	/// </summary>
	public struct DUNGEON_LIGHT_WALL_INFO
	{
		/// <summary>
		/// The wall runs between two grid points, (x1, y1) and (x2, y2).
		/// </summary>
		public int x1;
		public int y1;
		public int x2;
		public int y2;
		public LightWallMapParts lightWallMapParts;
		/// <summary>
		/// Whether the wall is currently shown.
		/// </summary>
		public bool isVisible;
	};

	/// <summary>
	/// 光る壁の柱情報
	/// </summary>
	public struct DUNGEON_LIGHT_WALL_PILLAR_INFO
	{
		/// <summary>
		/// Float coordinates, unlike the int grid of the walls, so a pillar can sit between grid
		/// cells.
		/// </summary>
		public float x;
		public float y;
		public LightWallPillarMapParts lightWallPillarMapParts;
		public bool isVisible;
	};

	/// <summary>
	/// ダンジョン初期化用構造体
	/// </summary>
	public struct DUNGEON_MAP_INFO
	{
		public DungeonStageParam stageParam;
		public DungeonStageFloorParam dungeonStageFloorParam;//フロア情報
		public int floorCount;
	};

	/// <summary>
	/// ダンジョンマップオブジェクト初期化パラメーター
	/// </summary>
	public struct DUNGEON_MAP_OBJECT_INIT_PARAM
	{
		public int objectId;				//!< オブジェクトID
		/// <summary>
		/// An array, so every consumer indexes it and it must hold both grid coordinates before
		/// use.
		/// </summary>
		public int[] mapPosition;			//!< マップ配置座標
		/// <summary>
		/// Handle the object is known by after it is created.
		/// </summary>
		public int handle;					//!< ハンドル
		public string modelFileName;		//!< モデルファイル名
		public string textureFileName;		//!< テクスチャファイル名
		public string animatorFileName;		//!< アニメーターファイル名
		public bool isRoulette;				//!< 登場後ルーレットを回すかどうか
		public int itemGroupid;			    //!< アイテムグループID
		/// <summary>
		/// Sets which way the object faces when placed.
		/// </summary>
		public UnityEngine.Quaternion quat; //!< オブジェクトの向きを決める値
		public bool isGenerateInit;			//!< 配置フラグ
	};

	/// <summary>
	/// トレジャーボックスのアイテムを取得時の進路決定メソッド用変数構造体
	/// </summary>
	public struct DUNGEON_MAP_POINT_INFO
	{
		public int x;
		public int y;
		/// <summary>
		/// Panel, map panel and wall of the point together, so the route can be decided from one
		/// value.
		/// </summary>
		public PanelParts mapParts;
		public MapPanel mapPanel;
		public WallParts wallParts;
	};

	/// <summary>
	/// ダンジョン用エネミー配置情報構造体
	/// </summary>
	public struct GENERATE_ENEMY_INFO
	{
		public int enemyId;							//!< エネミーID
		public CharacterDefine.CHR_DIRECTION_TYPE dirType;	//!< 向き
		public int x;									//!< X座標
		public int y;									//!< Y座標
	}

	/// <summary>
	/// ダンジョン用牢獄オブジェクト配置情報構造体
	/// </summary>
	public struct GENERATE_JAIL_INFO
	{
		public int x;
		public int y;
		/// <summary>
		/// Character ID of the companion held in this jail; matches the jail_hero_id field of the
		/// response.
		/// </summary>
		public int jailHeroId;
	}

	/// <summary>
	/// ダンジョン用オブジェクト配置情報構造体
	/// </summary>
	public struct GENERATE_OBJECT_INFO
	{
		public int objectId;								//!< オブジェクトID
		public CharacterDefine.CHR_DIRECTION_TYPE dirType;	//!< 向き
		public int x;										//!< X座標
		public int y;										//!< Y座標
	}

	/// <summary>
	/// ダンジョン用PC配置情報構造体
	/// </summary>
	public struct GENERATE_PLAYER_INFO
	{	
		public CharacterDefine.PLAYER_TYPE playerType;		//!< プレイヤータイプ
		public CharacterDefine.HERO_TYPE heroType;			//!< HEROタイプ
		public CharacterDefine.CHR_DIRECTION_TYPE dirType;	//!< 向き
		public int x;										//!< X座標
		public int y;										//!< Y座標
	}

	/// <summary>
	/// ダンジョン用壁配置情報構造体
	/// </summary>
	public struct GENERATE_WALL_INFO
	{
		public int wallId;									//!< 壁ID
		public int x;										//!< X座標
		public int y;										//!< Y座標
	}

	/// <summary>
	/// ダンジョン用ヒーロー開始情報構造体
	/// </summary>
	public struct HERO_START_INFO
	{
		public CharacterDefine.PLAYER_TYPE playerType;		//!< プレイヤータイプ
		public CharacterDefine.HERO_TYPE heroType;			//!< HEROタイプ
		public int x;										//!< X座標
		public int y;										//!< Y座標
		public CharacterDefine.CHR_DIRECTION_TYPE dirType;	//!< 向き
	}

	/// <summary>
	/// テレポートパネル移動処理用構造体
	/// </summary>
	public struct PANEL_CALC_INFO
	{
		public int x;										//!< X
		public int y;										//!< Y
		/// <summary>
		/// Panel ID at (x, y), used to detect teleport panels along the path.
		/// </summary>
		public int panelId;									//!< 座標パネルId
		/// <summary>
		/// The enemy passed on the way and its facing, kept so it can be restored after the move.
		/// </summary>
		public int enemyId;									//!< 通過した敵ID
		public CharacterDefine.CHR_DIRECTION_TYPE enemyDirType;	//!< 通過した敵の向き
	};

	/// <summary>
	/// 指し示す対象物のタイプ
	/// * 色は適当
	/// </summary>
	public enum POINT_TARGET_TYPE
	{
		//----------------------
		// 色がついている系
		[EnumMeta(0,       0,       0,		0)]	POINT_TARGET_TYPE_NONE = 0,			//!< マーカー概念無効(透明)
		/// <summary>
		/// EnumMeta arguments are marker colour components from 0 to 1, with the last one as alpha;
		/// NONE is fully transparent.
		/// </summary>
		[EnumMeta(0,       0.215f,  1f,		0.5f)]	POINT_TARGET_TYPE_MOVE,		//!< 移動
		[EnumMeta(1f,      0,       0,		0.627f)]	POINT_TARGET_TYPE_ATTACK,	//!< 攻撃
		[EnumMeta(0,       1f,      0,		0.627f)]	POINT_TARGET_TYPE_RECOVERY,	//!< 回復
		[EnumMeta(0,       0,       1f,		0.627f)]	POINT_TARGET_TYPE_ASSIST,	//!< 援護
		[EnumMeta(0,       1f,      1f,		0.627f)]	POINT_TARGET_TYPE_PLAYER,	//!< 使用ヒーロー
		[EnumMeta(1f,      0,       1f,		0.627f)]	POINT_TARGET_TYPE_CHARGE,	//!< 準備
		/// <summary>
		/// SPECIAL has the same colour as CHARGE, so the two cannot be told apart by marker colour.
		/// </summary>
		[EnumMeta(1f,      0,       1f,		0.627f)]	POINT_TARGET_TYPE_SPECIAL,	//!< スペシャル
		[EnumMeta(1f,      0.74f,   0,		0.5f)]	POINT_TARGET_TYPE_INPUT,		//!< 入力
		[EnumMeta(1f,      0.545f,  0.2f,	0.627f)]	POINT_TARGET_TYPE_ORANGE,				//!< 範囲
		[EnumMeta(1f,      1f,      1f,		0.627f)]	POINT_TARGET_TYPE_WHITE,				//!< 範囲
	};

	/// <summary>
	/// トレジャーボックスのアイテムタイプ
	/// </summary>
	public enum TREASURE_ITEM_TYPE
	{
		TREASURE_ITEM_TYPE_NONE = 0,//!< 設定無し
		TREASURE_ITEM_TYPE_ITEM = 1,		//!< 一般系アイテム
		TREASURE_ITEM_TYPE_WEAPON = 2,		//!< 武器
		TREASURE_ITEM_TYPE_ARMOR = 3,		//!< 防具
		TREASURE_ITEM_TYPE_STONE = 4,		//!< 魔石
		TREASURE_ITEM_TYPE_MONEY = 5,	//!< お金
		/// <summary>
		/// There is no value 6, so code must not assume the values run without gaps.
		/// </summary>
		TREASURE_ITEM_TYPE_RECIPE = 7,		//!< 錬金レシピ
	};

	/// <summary>
	/// トレジャーボックスのタイプ
	/// </summary>
	public enum TREASURE_TYPE
	{
		TREASURE_TYPE_WOOD = 1,		//!< 木箱
		TREASURE_TYPE_SILVER = 2,	//!< 銀箱
		TREASURE_TYPE_GOLD = 3,		//!< 金箱
		TREASURE_TYPE_RAINBOW = 4,		//!< 虹箱
	};

	/// <summary>
	/// 壁タイプ
	/// </summary>
	public enum WALL_TYPE
	{
		WALL_TYPE_NONE = -1,
		/// <summary>
		/// Numbers do not follow north, east, south, west order: north 0, south 1, west 2, east 3,
		/// and the diagonals are 20 to 23.
		/// </summary>
		WALL_TYPE_FRONT = 0 ,		//!< 北
		WALL_TYPE_RIGHT = 3 ,		//!< 東
		WALL_TYPE_LEFT = 2  ,		//!< 西
		WALL_TYPE_BACK = 1  ,		//!< 南
		WALL_TYPE_FRONT_LEFT = 22, //!< 北西
		WALL_TYPE_FRONT_RIGHT = 20,		//!< 北東
		WALL_TYPE_BACK_RIGHT = 23,		//!< 南東
		WALL_TYPE_BACK_LEFT = 21,		//!< 南西
		/// <summary>
		/// For debugging only; places walls on all four sides.
		/// </summary>
		WALL_TYPE_ALL = 90 ,		//!< 東西南北　*デバッグ用
	};

	/// <summary>
	/// アイテムルーレットの状態
	/// </summary>
	public enum ITEM_ROULETTE_STATE
	{
		ITEM_ROULETTE_STATE_NONE = 0,				//!< ルーレットなし
		ITEM_ROULETTE_STATE_START = 1,           //!< ルーレット始まっている
		/// <summary>
		/// Implicitly 2.
		/// </summary>
		ITEM_ROULETTE_STATE_FINISH,  //!< ルーレット終わり
	};

	/// <summary>
	/// オブジェクトルーレット吹っ飛ばしステート
	/// </summary>
	public enum OBJECT_KNOCK_BACK_STATE
	{
		OBJECT_KNOCK_BACK_STATE_NONE = 0,			//!< なし
		OBJECT_KNOCK_BACK_STATE_WAIT = 1,           //!< 演出待機状態
		/// <summary>
		/// Implicitly 2.
		/// </summary>
		OBJECT_KNOCK_BACK_STATE_FINISH,  //!< ルーレット終わり
	};
}
