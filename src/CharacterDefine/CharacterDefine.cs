using UnityEngine;
using DamageDefines;
using InputDefines;
namespace CharacterDefine
{
	// キャラクターの向き定義
	public enum CHR_DIRECTION_TYPE
	{
		/// <summary>
		/// The first eight members are the four sides and four diagonals; the remaining eight are
		/// the in-between directions. Values are implicit, so new directions should be added only
		/// at the end.
		/// </summary>
		CHR_DIRECTION_TYPE_FRONT = 0,				//前
		CHR_DIRECTION_TYPE_BACK,					//後
		CHR_DIRECTION_TYPE_LEFT,					//左
		CHR_DIRECTION_TYPE_RIGHT,					//右
		CHR_DIRECTION_TYPE_FRONT_RIGHT,				//前右
		CHR_DIRECTION_TYPE_FRONT_LEFT,				//前左
		CHR_DIRECTION_TYPE_BACK_RIGHT,				//後右
		CHR_DIRECTION_TYPE_BACK_LEFT,				//後左
		CHR_DIRECTION_TYPE_FRONT_FRONT_LEFT,		//前前左
		CHR_DIRECTION_TYPE_FRONT_FRONT_RIGHT,		//前前右
		CHR_DIRECTION_TYPE_LEFT_LEFT_FRONT,			//左左前
		CHR_DIRECTION_TYPE_LEFT_LEFT_BACK,			//左左後
		CHR_DIRECTION_TYPE_BACK_BACK_LEFT,			//後後左
		CHR_DIRECTION_TYPE_BACK_BACK_RIGHT,			//後後右
		CHR_DIRECTION_TYPE_RIGHT_RIGHT_FRONT,		//右右前
		CHR_DIRECTION_TYPE_RIGHT_RIGHT_BACK,		//右右後
	}

	// キャラクターアクションタイプ
	public enum CHR_ACTION_TYPE
	{
		/// <summary>
		/// Values are explicit, so any stored or transmitted action type keeps its meaning if
		/// members are reordered.
		/// </summary>
		CHR_ACTION_TYPE_NONE					= 0,	//無し
		CHR_ACTION_TYPE_FRONT_WALK				= 1,	//前歩き
		CHR_ACTION_TYPE_BACK_WALK				= 2,	//後歩き
		CHR_ACTION_TYPE_RIGHT_WALK				= 3,	//右歩き
		CHR_ACTION_TYPE_LEFT_WALK				= 4,	//左歩き
		CHR_ACTION_TYPE_FRONT_RIGHT_WALK		= 5,	//前右歩き
		CHR_ACTION_TYPE_FRONT_LEFT_WALK			= 6,	//前左歩き
		CHR_ACTION_TYPE_BACK_RIGHT_WALK			= 7,	//後右歩き
		CHR_ACTION_TYPE_BACK_LEFT_WALK			= 8,	//後左歩き
		CHR_ACTION_TYPE_NORMAL_ATTACK			= 9,	//通常攻撃
		CHR_ACTION_TYPE_SKILL_1					= 10,	//スキル1
		CHR_ACTION_TYPE_SKILL_2					= 11,	//スキル2
		CHR_ACTION_TYPE_SKILL_3					= 12,	//スキル3
		CHR_ACTION_TYPE_SKILL_4					= 13,	//スキル4
		CHR_ACTION_TYPE_SKILL_SP				= 14,	//スキルSP
		CHR_ACTION_TYPE_BUDY_1_MOVE				= 15,	//仲間1歩き
		CHR_ACTION_TYPE_BUDY_2_MOVE				= 16,	//仲間2歩き
		CHR_ACTION_TYPE_USE_ITEM				= 17,	//アイテム使用
		CHR_ACTION_TYPE_COUNTER_ATTACK			= 18,	//カウンター攻撃
		CHR_ACTION_TYPE_IDLE					= 19,	//待機
		CHR_ACTION_TYPE_MOVE					= 20,	//移動中
	}

	// アニメーション終了検知情報
	public enum NodeTypes
	{
		MOTION_NODE_TYPE_NONE = 0,
		MOTION_NODE_TYPE_ATTACK,
		MOTION_NODE_TYPE_IDLE,
		MOTION_NODE_TYPE_WALK,
		MOTION_NODE_TYPE_DAMAGE,
		MOTION_NODE_TYPE_DEAD,
		MOTION_NODE_TYPE_USE_ITEM,
		MOTION_NODE_TYPE_SKILL,
		MOTION_NODE_TYPE_VICTORY,
		MOTION_NODE_TYPE_SKILL_LOOP,
		/// <summary>
		/// MOTION_NODE_MAX_NUM counts the members above it and can size arrays; it must stay last.
		/// </summary>
		MOTION_NODE_MAX_NUM,
	}

	// 待機種類
	public enum IDLE_TYPE
	{
		IDLE_TYPE_NORMAL = 0,		//通常待機
		IDLE_TYPE_CONDITION,		//状態異常待機（毒等）
		IDLE_TYPE_RAYDOWN,			//レイジダウン待機
	}

	public struct INPUT_INFO
	{
		public INPUT_TYPE	inputType;
		public int[]		targetPos;
	}

	// フラグタイプ
	public enum FLAG_TYPE
	{
		FLAG_TYPE_NONE = 0,					//なし
		FLAG_TYPE_IS_DEAD,					//死亡フラグ
		FLAG_TYPE_QUICK,					//先制攻撃
		FLAG_TYPE_IS_HERO_MISSION_FAILD,	//敵に倒されたフラグ
		FLAG_TYPE_QUICK_TURN,				//先制判定付きターンスキップ
		FLAG_TYPE_BULGING,					//盛り上がりフラグ
		FLAG_TYPE_DEPRESSION,				//不景気フラグ
		FLAG_TYPE_N_TURN_ACT_REMAIN,		//Nターン目アクション
		FLAG_TYPE_NO_DAMAGE,				//ダメージ数値見えない
		FLAG_TYPE_CHICKEN,					//チキンスキル発動
		FLAG_TYPE_GRILLED,					//焼き鳥フラグ
		FLAG_TYPE_EXIT_NEXT_TURN,			//次のターン終了
		FLAG_TYPE_RUN_AWAY,					//全滅したらランアウェイ化
		FLAG_TYPE_IS_CRITICAL,				//クリティカル発動
		FLAG_TYPE_IS_AUTOPLAY,				//オート戦闘
		FLAG_TYPE_DAMAGE_TRANSITION,		//HPゲージ遷移スキップ
		FLAG_TYPE_ABSOLUTE_HIT,				//相手がdodgeしようが攻撃ヒットさせる
		FLAG_TYPE_IMMORTAL,					//相手がなんのスキル使おうが死なない
		FLAG_IS_IMMOBILITY,					//動けない
		/// <summary>
		/// FLAG_TYPE_MAX_NUM counts the flags and can size a flag array; new flags must go before
		/// it.
		/// </summary>
		FLAG_TYPE_MAX_NUM,					//最大数
	}

	// 人型の男女区別タイプ
	public enum SEX_TYPE
	{
		/// <summary>
		/// Values start at 1, so a default of 0 does not match any member.
		/// </summary>
		SEX_TYPE_MALE = 1,
		SEX_TYPE_FEMALE = 2,
	}

	// キャラクターのステータス保存用構造体
	public struct CHR_STATUS_PARAM
	{
		/// <summary>
		/// A valid status should satisfy minValue &lt;= value &lt;= maxValue, but this struct
		/// itself does not enforce it.
		/// </summary>
		public int maxValue;								//ステータスの限界値
		public int minValue;								//ステータスの最低値
		public int value;									//ステータスの数値
	}

	public enum CHANGE_STATUS_TYPE
	{
		CHANGE_STATUS_TYPE_STR					= 0,	//力
		CHANGE_STATUS_TYPE_INT					= 1,	//知力
		CHANGE_STATUS_TYPE_VIT					= 2,	//体力
		CHANGE_STATUS_TYPE_AGI					= 3,	//素早さ
		CHANGE_STATUS_TYPE_DEX					= 4,	//器用さ
	}

	// プレイヤータイプ
	public enum PLAYER_TYPE
	{
		PLAYER_TYPE_NONE						= 0,	//なし
		PLAYER_TYPE_PLAYER_1					= 1,	//プレイヤー1
		PLAYER_TYPE_PLAYER_2					= 2,	//プレイヤー2
		PLAYER_TYPE_PLAYER_3					= 3,	//プレイヤー3
		PLAYER_TYPE_PLAYER_4					= 4,	//プレイヤー4
		PLAYER_TYPE_ENEMY						= 5,	//エネミー
	}

	public enum HERO_TYPE
	{
		HERO_TYPE_NONE						= 0,	//なし
		HERO_TYPE_PLAYER					= 1,	//プレイヤー
		HERO_TYPE_BUDDY_1					= 2,	//仲間1
		HERO_TYPE_BUDDY_2					= 3,	//仲間2
		HERO_TYPE_ENEMY						= 4,	//敵
	}

	// 幼女おばさん
	public enum HERO_AGE_TYPE
	{
		HERO_AGE_TYPE_NONE = 0,				//設定なし
		HERO_AGE_TYPE_NORMAL,				//幼女おばさんじゃない
		HERO_AGE_TYPE_CHILD,				//幼女
	}

	// スキルのターゲットタイプ
	public enum SKILL_TARGET_TYPE
	{
		SKILL_TARGET_TYPE_NONE					= 0,	//ターゲット決める必要なし
		SKILL_TARGET_TYPE_POS					= 1,	//ターゲット決める必要なし（座標だけ）
		SKILL_TARGET_TYPE_ENEMY					= 2,	//敵チームに指定可能
		SKILL_TARGET_TYPE_FRIEND				= 3,	//味方チームに指定可能
		SKILL_TARGET_TYPE_8DIRECTION			= 4,	//8方向射程
		SKILL_TARGET_TYPE_MOVE					= 5,	//移動
		SKILL_TARGET_TYPE_DEAD_FRIEND			= 6,	//死亡している味方チーム
		SKILL_TARGET_TYPE_4DIRECTION			= 7,	//4方向射程
		SKILL_TARGET_TYPE_ENEMY_STRAIGHT		= 8,	//敵チーム真っ直ぐ
		SKILL_TARGET_TYPE_SELF					= 9,	//自分
		SKILL_TARGET_TYPE_RHOMBUS				= 10,	//ひし形3
	}

	// 移動状態(エレベーター用)
	public enum CHR_MOVE_STATE
	{
		CHR_MOVE_STATE_NONE						= 0,	//何もなし
		CHR_MOVE_STATE_WAIT						= 1,	//移動中
		CHR_MOVE_STATE_FINISH					= 2,	//移動終了
	}

	// ノックバック状態
	public enum CHR_KNOCK_BACK_STATE
	{
		CHR_KNOCK_BACK_STATE_NONE				= 0,	//何もなし
		CHR_KNOCK_BACK_STATE_WAIT				= 1,	//ノックバック中
		CHR_KNOCK_BACK_STATE_FINISH				= 2,	//ノックバック終了
	}

	// 回避状態
	public enum CHR_AVOID_STATE
	{
		CHR_AVOID_STATE_NONE					= 0,	//何もなし
		CHR_AVOID_STATE_MOVING					= 1,	//移動中
		CHR_AVOID_STATE_FINISH					= 2,	//移動終了
	}

	// クリティカルの時に振動する
	public enum CHR_SHAKE_STATE
	{
		CHR_SHAKE_STATE_NONE					= 0,	//何もなし
		CHR_SHAKE_STATE_INIT					= 1,	//初期化
		CHR_SHAKE_STATE_BEGIN					= 2,	//始点へ移動
		CHR_SHAKE_STATE_WAIT					= 3,	//振動
		CHR_SHAKE_STATE_END						= 4,	//終了チェック
	}

	// 行動不能状態
	public enum CHR_CANT_STATE
	{
		CHR_CANT_STATE_NONE	= 0,	//何もなし
		CHR_CANT_STATE_CANT_WAIT,	//行動不能待機状態
	}

	// 体力状態
	public enum HP_CONDITION_TYPE
	{
		HP_CONDITION_TYPE_PERFECT				= 0,	//HPMAX
		HP_CONDITION_TYPE_GOOD					= 1,	//半分〜
		HP_CONDITION_TYPE_NORMAL				= 2,	//〜HP50%
		HP_CONDITION_TYPE_BAD					= 3,	//HP50%〜20%
		HP_CONDITION_TYPE_VERY_BAD				= 4,	//HP20%以下
	}

	// スキル記憶タイプ
	public enum SKILL_RECORD_TYPE
	{
		SKILL_RECORD_TYPE_NONE 					= 0,
		SKILL_RECORD_TYPE_ACTION 				= 1,
		SKILL_RECORD_TYPE_PASSIVE				= 2,
	}

	public enum SKILL_TYPE
	{
		/// <summary>
		/// NONE is -1, so 0 means the normal attack rather than no skill, and a default-initialised
		/// field already holds the normal attack.
		/// </summary>
		SKILL_TYPE_NONE							= -1,	//なし
		SKILL_TYPE_NORMAL_ATTACK				= 0,	//通常攻撃
		SKILL_TYPE_SKILL_1						= 1,	//スキル1
		SKILL_TYPE_SKILL_2						= 2,	//スキル2
		SKILL_TYPE_SKILL_3						= 3,	//スキル3
		SKILL_TYPE_SKILL_4						= 4,	//スキル4
		SKILL_TYPE_SKILL_SP						= 5,	//スキル
	}

	public enum SKILL_EFFECT_TYPE
	{
		/// <summary>
		/// Each attribute holds a text id used as the display label; several effect types share the
		/// same label id.
		/// </summary>
		[EnumMeta("IDC_TEXT_0001987")]
		SKILL_EFFECT_TYPE_ATTACK				= 0,	//攻撃
		[EnumMeta("IDC_TEXT_0001988")]
		SKILL_EFFECT_TYPE_RECOVERY				= 1,	//回復
		[EnumMeta("IDC_TEXT_0001989")]
		SKILL_EFFECT_TYPE_BUFF					= 2,	//バフ・デバフ
		[EnumMeta("IDC_TEXT_0001988")]
		SKILL_EFFECT_TYPE_CONDITION_RECOVERY	= 3,	//状態異常回復
		[EnumMeta("IDC_TEXT_0001988")]
		SKILL_EFFECT_TYPE_REBORN				= 4,	//蘇生
		[EnumMeta("IDC_TEXT_0001990")]
		SKILL_EFFECT_TYPE_MOVE					= 5,	//移動
	}

	// 数値の種類
	public enum VALUE_TYPE
	{
		VALUE_TYPE_NONE							= 0,	//なし
		VALUE_TYPE_PHYSICS_POWER_RATE			= 1,	//物理攻撃力倍率
		VALUE_TYPE_MAGIC_POWER_RATE				= 2,	//魔法攻撃力倍率
		VALUE_TYPE_PHYSICS_DEF_RATE				= 3,	//物理防御力倍率
		VALUE_TYPE_MAGIC_DEF_RATE				= 4,	//魔法防御力倍率
		VALUE_TYPE_PHYSICS_DAMAGE_SUBTRACTION_RATE		= 5,	//物理カット倍率
		VALUE_TYPE_MAGIC_DAMAGE_SUBTRACTION_RATE		= 6,	//魔法カット倍率
		VALUE_TYPE_PASSIVE_PHYSICS_POWER_RATE	= 7,	//物理攻撃力倍率パッシブ
		VALUE_TYPE_PASSIVE_MAGIC_POWER_RATE		= 8,	//魔法攻撃力倍率パッシブ
		VALUE_TYPE_RECOVERY_POWER_RATE			= 9,	//回復倍率
		VALUE_TYPE_HIT_FIX						= 10,	//ヒット率+
		VALUE_TYPE_HIT_RATE						= 11,	//hit*Nplus
		VALUE_TYPE_USE_SP_RATE					= 12,	//SP倍率
		VALUE_TYPE_STUN_RATE					= 13,	//StunRate
		VALUE_TYPE_CRITICAL_RATE				= 14,	//Critical*N
		VALUE_TYPE_AVOID_FIX					= 15,	//回避率+
		VALUE_TYPE_COMPLE_AVOID_RATE			= 16,	//回避率計算式バフ
		VALUE_TYPE_HP_FIX						= 17,	//最大Hp加算
		VALUE_TYPE_SP_FIX						= 18,	//最大Sp加算
		VALUE_TYPE_MULTI_CHR_POWERUP			= 19,	//指定のchrIdだけパワー加算
		VALUE_TYPE_SUB_CHR_POWERDOWN			= 20,	//指定のchrIdだけパワー加算
		VALUE_TYPE_COUNTER_SKILL_ID				= 21,	//激おこ時のスキルId
		VALUE_TYPE_LOOP_COUNT					= 22,	//連続攻撃回数
		VALUE_TYPE_CHICKEN_GROUP_ID				= 23,	//チキンPplを変換する対象にしないエネミーのGroupId
		VALUE_TYPE_CHICKEN_EXIT_TURN			= 24,	//戦闘から抜け出すまでのターン数
		VALUE_TYPE_N_TURN_ACT_COUNT				= 25,	//Nターン行動のためのカウント
		VALUE_TYPE_ATTACK_DAMAGE				= 26,	//攻撃ダメージ
		VALUE_TYPE_BATTLE_ALIVE					= 27,	//戦闘後に生きるか死にかけるか
		VALUE_TYPE_LAST_PHYSICS_POWER_RATE		= 28,	//物理攻撃力倍率大盛上
		VALUE_TYPE_LAST_MAGIC_POWER_RATE		= 29,	//魔法攻撃力倍率大盛上
		VALUE_TYPE_LAST_PHYSICS_DEF_RATE		= 30,	//物理防御力倍率大盛上
		VALUE_TYPE_LAST_MAGIC_DEF_RATE			= 31,	//魔法防御力倍率大盛上
		/// <summary>
		/// VALUE_TYPE_MAX_NUM comes out as 32, one past the last explicit value, and can size
		/// arrays; new types must be given the next number before it.
		/// </summary>
		VALUE_TYPE_MAX_NUM,
	}

	public enum EGG_COLOR_TYPE
	{
		EGG_COLOR_WHITE			= 0,	//SHINY!
		EGG_COLOR_SILVER		= 1,	//LEGENDARY!
		EGG_COLOR_GOLD			= 2,	//MYTHICAL!!
		EGG_COLOR_RAINBOW		= 3,
	}

	public enum SKILL_USE_STATE
	{
		SKILL_USE_STATE_NONE	= 0,	//なし
		SKILL_USE_STATE_SELECT_1= 1,	//ターゲット決定前
		SKILL_USE_STATE_SELECT_2= 2,	//ターゲット決定
	}

	// 敵に当たった時のリアクションタイプ
	public enum LOCK_TYPE
	{
		LOCK_TYPE_NONE						= 0,		//なし
		LOCK_TYPE_COUNTER					= 1,		//強制スキル発動(カウンター)
		LOCK_TYPE_LIGHT_WALL_DISSABLE		= 2,		//強制スキル発動(ライトウォールの無効魔法)
		LOCK_TYPE_LIGHT_WALL_BREAK			= 3,		//強制スキル発動(ライトウォールの消滅魔法)
		LOCK_TYPE_STUN_CONDITIOND_DISSABLE	= 4,		//強制スキル発動(スタン状態の無効魔法)
		LOCK_TYPE_MAKE_EGG_WHEN_DAMAGE		= 5,		//強制スキル発動(オブジェクトを出現させる魔法)
		/// <summary>
		/// LOCK_TYPE_MAX_NUM comes out as 6 and must stay last.
		/// </summary>
		LOCK_TYPE_MAX_NUM,
	}

	/// <summary>
	/// This struct mixes plain values with component references, so copying it copies the
	/// references, not the components.
	/// </summary>
	public struct CHR_INIT_PARAM
	{
		public int									handle;								//ハンドル
		public int									chrId;								//キャラクターid
		public int									animId;								//アニメーションid
		public WeaponData							weaponData;							//武器ステータス
		public ArmorData							bodyArmorData;						//胴体装備
		public ArmorData							headArmorData;						//頭装備
		public ArmorData							attachArmorData;					//アタッチメント
		public int									str;								//力
		public int									vit;								//体力
		public int									agi;								//素早さ
		/// <summary>
		/// This field is named inte because int is a C# keyword.
		/// </summary>
		public int									inte;								//知力
		public int									dex;								//器用さ
		public float								scale;								//モデルの大きさ
		public int									level;								//レべル
		public Vector3								position;							//位置
		public Quaternion							rotation;							//角度
		public string								name;								//名前
		public DamageDefines.GROUP_TYPE				groupType;							//敵味方定義
		public HERO_TYPE							heroType;							//キャラクタータイプ
		public PLAYER_TYPE							playerType;							//プレイヤータイプ
		public int									hairModelId;						//髪モデルのid
		public string								hairTextureId;						//髪テクスチャのid
		public int									faceModelId;						//顔モデルのid
		public string								faceTextureId;						//顔テクスチャのid
		public int									swimModelId;						//服モデルのid
		public string								swimTexture;						//泳ぎ服テクスチャのid
		public CharacterOperator					chrOperator;						//オペレーター
		public CharacterActionCtrl					chrAction;							//動作関数
		public int									personality_id;						//性格ID
		public ChrManipurator						manipurator;						//キャラクター操作用コンポーネント
		public HeroStatusCalculator					statusCalculator;					//ステータス計算用コンポーネント
	}

	//! エッグタイプ
	public enum EGG_TYPE
	{
		EGG_TYPE_NORMAL									= 0,	//魔法のエッグ
		EGG_TYPE_BOMB									= 1,	//危険なエッグ
	}
	
	public enum EGG_STATE
	{
		EGG_STATE_NONE		 					= 0,	//何もなし
		EGG_STATE_MOVE							= 1,	//移動
		EGG_STATE_GOAL 							= 2,	//ゴール
	}
}
