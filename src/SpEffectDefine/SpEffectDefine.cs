using UnityEngine;
using SpEffectDefine;

namespace SpEffectDefine
{
	// 定数定義
	internal static class Constants
	{
		/// <summary>
		/// These are effect IDs, which are a different number space from SP_EFFECT_TYPE below. For
		/// example, this ID 1500 is unrelated to SP_EFFECT_TYPE_CHICKEN 1500.
		/// </summary>
		public const int SP_EFFECT_ID_WALL_DISSABLE = 1500;		// 壁生成不可パネル、壁生成無効
		/// <summary>
		/// Chicken effect IDs step by 100 from 15100 to 15600.
		/// </summary>
		public const int SP_EFFECT_ID_5_TURN_ACT	= 15100;	// チキン、5ターン後にガリにしてやんよ
		public const int SP_EFFECT_ID_NO_DAMAGE		= 15200;		// チキン、乙女の守護紋章で被ダメージ無効
		public const int SP_EFFECT_ID_MAKE_EGG_WHEN_DAMAGE = 15300;	// チキン、フェルス、燃えちまった時に玉子を生成
		public const int SP_EFFECT_ID_TO_RAINBOW_CHICKEN = 15400;		// チキン、レインボーチキンに変身します
		public const int SP_EFFECT_ID_EXIT_CHICKEN	= 15500;		// チキン、超エリート（チキン）状態になるとガリがいなくなります
		public const int SP_EFFECT_ID_GRILL_CHICKEN	= 15600;		// チキン、レインボーになればガリになります
		public const int SP_EFFECT_ID_3_TURN_EXIT	= 3000;		// ターン用寄生用効果
		/// <summary>
		/// Panel and event effect IDs. The values are placeholders chosen here and must match the
		/// speffect table's IDs.
		/// </summary>
		public const int SP_EFFECT_ID_POWER_UP		= 1400;		// 魔方陣パネル、パワーアップ
		public const int SP_EFFECT_ID_POWER_UP_LOW	= 1401;		// 逆境克服パネル、パワーアップ（小）
		public const int SP_EFFECT_ID_POWER_DOWN	= 1410;		// パワーダウンパネル
		public const int SP_EFFECT_ID_DMG_DOWN		= 1420;		// 魔方陣パネル、被ダメージダウン
		public const int SP_EFFECT_ID_DEF_UP		= 1430;		// 魔方陣パネル、防御アップ
		public const int SP_EFFECT_ID_BULGING_POWER_UP_ACT_INTERRUPT = 1200;		// 膨らみパネル、パワーアップ（行動で解除）
		public const int SP_EFFECT_ID_DEPRESSION_POWER_DOWN_ACT_INTERRUPT = 1100;	// 窪みパネル、パワーダウン（行動で解除）
		public const int SP_EFFECT_ID_GREAT_MAN_ALLPHA_DARKER = 15700;	// 大統領参戦、キャラをやや暗くする

		// ログ用フォーマット
		public const string LOG_FORMAT_BEGIN_SPEFFECT = "{0}に特殊効果[{1}]を付与";
		/// <summary>
		/// These are string.Format templates, where {0} is the subject and {1} the effect. With "A"
		/// and "B" this gives "Aの特殊効果[B]が終了".
		/// </summary>
		public const string LOG_FORMAT_END_SPEFFECT = "{0}の特殊効果[{1}]が終了";
		
		/// <summary>
		/// Same two-argument layout as the special-effect formats, used for armour passives.
		/// </summary>
		public const string LOG_FORMAT_BEGIN = "{0}に防具パッシブ[{1}]を付与";
		public const string LOG_FORMAT_END = "{0}の防具パッシブ[{1}]を破棄";
	}


	/// <summary>
	/// 特殊効果の種類を表します
	/// </summary>
	public enum SP_EFFECT_TYPE
	{
		/// <summary>
		/// 0 is what an unset field or a default struct holds, so it never names a real effect.
		/// </summary>
		SP_EFFECT_TYPE_NONE							=  0,	// もし0が来たらおかしい
		SP_EFFECT_TYPE_POISON                       =  100, // 毒(ポイズン)（毒攻撃・ポイズンブレス・毒の沼をつくる起動）
		SP_EFFECT_TYPE_KUBOMI						=  110,	// クボミ（クボミS）
		SP_EFFECT_TYPE_HUKURAMI						=  120, // フクラミ（フクラミS）
		SP_EFFECT_TYPE_WARP							=  130,	// ワープ状態
		SP_EFFECT_TYPE_POWER_UP						=  140, // パワーアップ（パワーアップS）
		SP_EFFECT_TYPE_POWER_DOWN					=  150, // パワーダウン
		SP_EFFECT_TYPE_MAGIC_POWER_DOWN				=  151, // 魔法パワーダウン
		SP_EFFECT_TYPE_MAGIC_SQUARE					=  160,	// ゴッドハンドパネルにより弱体化
		SP_EFFECT_TYPE_SWAMP						=  170,	// ゴッドハンドパネルにより倍速
		SP_EFFECT_TYPE_CONDITION_DISSABLE			=  180,	// 耐性能力などを無効化
		SP_EFFECT_TYPE_WALL_DISSABLE				=  190,	// 壁パネル生成無効
		SP_EFFECT_TYPE_WALL_BREAK					=  200,	// 壁を破壊できる
		SP_EFFECT_TYPE_RECOVERY_POWER_UP			=  210, // 回復力アップ
		SP_EFFECT_TYPE_COUNTER						=  220,	// (反射によって)反撃
		SP_EFFECT_TYPE_SP_USE_RATE					=  230, // SPスキルの使用率をアップさせる
		SP_EFFECT_TYPE_REBORN						=  240, // 蘇生する
		SP_EFFECT_TYPE_STUN_POWER					=  250, // スタン確率増加
		SP_EFFECT_TYPE_MOVE							=  260, // とりあえず動かすよ
		SP_EFFECT_TYPE_PASSIVE_ATTACK_RATE			=  270, // 通常攻撃確率変動
		/// <summary>
		/// Value 300 marks the parasitic state, which is separate from effect ID
		/// SP_EFFECT_ID_3_TURN_EXIT (3000).
		/// </summary>
		SP_EFFECT_TYPE_N_TURN_EXIT					=  300, //寄生状態
		/// <summary>
		/// Values from 1000 are grouped in tens by kind, and related variants take the next unit.
		/// For example, MAKE_EGG is 1531, next to 1530.
		/// </summary>
		SP_EFFECT_TYPE_QUICK						= 1000,	// クイック
		SP_EFFECT_TYPE_DEF_POWER_UP                 = 1010,	// 防御力アップ
		SP_EFFECT_TYPE_ATK_POWER_UP                 = 1020,	// 攻撃力アップ
		SP_EFFECT_TYPE_CURE                         = 1030,	// 一定確率で毒などを回復
		SP_EFFECT_TYPE_KING_OF_KINGS				= 1040, // 王者の風格
		SP_EFFECT_TYPE_HP_DOWN						= 1050, // HPが減少する
		SP_EFFECT_TYPE_PARTY_RAY_DOWN				= 1060,	// 射程が減少しまくる
		SP_EFFECT_TYPE_CHICKEN_SUMMON				= 1070,	// 乙女の召喚で使う奴
		SP_EFFECT_TYPE_LOVELY_ATTACK				= 1080,	// かわいい攻撃で使う奴
		SP_EFFECT_TYPE_CHICKEN						= 1500, // チキン状態
		SP_EFFECT_TYPE_N_TURN_ACT					= 1510, // 一定ターン後に行動を開始する
		SP_EFFECT_TYPE_NO_DAMAGE					= 1520, // 特定の状態下でダメージを受けない
		SP_EFFECT_TYPE_MAKE_EGG_WHEN_ATTACKED 		= 1530,	// 被ダメージ時に起動する卵生成処理
		SP_EFFECT_TYPE_MAKE_EGG 					= 1531, // 卵生成
		SP_EFFECT_TYPE_TO_RAINBOW_CHICKEN			= 1540, // レインボーチキンに変身する
		SP_EFFECT_TYPE_EXIT_CHICKEN					= 1550,	// エリートチキンになると消滅する
		SP_EFFECT_TYPE_GRILL_CHICKEN				= 1560,	// レインボーチキンの寄生攻撃
		SP_EFFECT_TYPE_SUMMON_ENEMY					= 1600,	// ランダムエネミー召喚攻撃
		SP_EFFECT_TYPE_GENERATE_THROW_OBJECT		= 1610,	// 投擲物A生成
		SP_EFFECT_TYPE_GENERATE_THROW_OBJECT_RANDOM	= 1620,	// 投擲物Bを指定回数分生成
		SP_EFFECT_TYPE_REGEN						= 1630,	// ガリが時間とともに自動で回復するように
		SP_EFFECT_TYPE_ATK_DEF_POWER_UP				= 1640,  // 愛のバスター
		/// <summary>
		/// Recovery and party effects use the 11000 range in steps of 10 (11000–11130).
		/// </summary>
		SP_EFFECT_TYPE_RECOVERY_POISON_CONDITION	= 11000,	// 毒系状態異常を回復
		SP_EFFECT_TYPE_RECOVERY_SLEEP_CONDITION		= 11010,	// 睡眠系状態異常を回復
		SP_EFFECT_TYPE_RECOVERY_BURSERKER_OR_CHARM_CONDITION = 11020,	// バーサーカーor魅了状態を回復
		SP_EFFECT_TYPE_RECOVERY_SP_RECOVERY			= 11030,	// SP回復（自分）
		SP_EFFECT_TYPE_RANDOM_SP_EFFECT				= 11040,	// ランダム火力増減特技群の１つ
		SP_EFFECT_TYPE_SUMMON_RARE_CHIKIN			= 11050,	// レアチキン召喚
        SP_EFFECT_TYPE_ALL_RECOVERY                 = 11060,	// 全状態異常（？）を回復
		SP_EFFECT_TYPE_PARTY_UP_ATK					= 11070,	// 味方のオフェンス力増大
		SP_EFFECT_TYPE_PARTY_UP_DEF					= 11080,	// 味方のディフェンス力増大
		SP_EFFECT_TYPE_PARTY_CURE					= 11110,	// 回復して状態異常無効化（復活・パーティ）
		SP_EFFECT_TYPE_PARTY_REBORN					= 11120,	// 蘇生させる
		SP_EFFECT_TYPE_PARTY_RECOVERY				= 11130,	// 通常の味方に自己回復能力を付与する
		/// <summary>
		/// 9999 is declared among the 11000-range values, but the order here does not affect the
		/// numbers.
		/// </summary>
		SP_EFFECT_TYPE_DUNGEON_ESCAPE				= 9999,	// ダンジョンから脱出　この特殊効果のみ特別に8888000000がつく

		// 個体値アップ特技
		SP_EFFECT_TYPE_ENCHANT_CONDITION			= 10000,	// エンチャント状態（暗い空間にて発光して目印になります）
		/// <summary>
		/// Provocation, damage transition, free instruction and hope voice use thousand-step values
		/// from 15000 to 18000.
		/// </summary>
		SP_EFFECT_TYPE_ALL_PROVOCATION				= 15000,	// 全キャラ引き付け用
		SP_EFFECT_TYPE_DAMAGE_TRANSITION				= 16000,	// ダンジョン世界で中間ダメージを与えるために使う
		SP_EFFECT_TYPE_FREE_INSTRUCTION				= 17000,	// ダンジョン世界でフリー指示を無視するために使う
		SP_EFFECT_TYPE_HOPE_VOICE					= 18000,	// 希望のボイス用

		// 冒険者向けモノ
		SP_EFFECT_TYPE_MARTIAL_ATTACK				= 20000,	// 武闘派気質オフェンス
		/// <summary>
		/// Adventurer traits step by 100 from 20000 to 21100.
		/// </summary>
		SP_EFFECT_TYPE_MARTIAL_DEFFENCE				= 20100,	// 武闘派気質ディフェンス
		SP_EFFECT_TYPE_GOD_OF_WAR					= 20200,	// 軍神
		SP_EFFECT_TYPE_WISDOM_ATTACK                = 20300,	// 知略派気質オフェンス
		SP_EFFECT_TYPE_WISDOM_DEFFENCE				= 20400,	// 知略派気質ディフェンス
		SP_EFFECT_TYPE_GOD_OF_INTELLIGENCE				= 20500,	// 戦略の神
		SP_EFFECT_TYPE_CRITICAL_ATTACK				= 20600,	// 会心の一撃
		SP_EFFECT_TYPE_DODGE_BODY					= 20700,	// 見切り身
		SP_EFFECT_TYPE_ACCURATE_ATTACK				= 20800,	// 正確多量
		SP_EFFECT_TYPE_GOD_OF_TECHNIQUE				= 20900,	// 技巧の神
		SP_EFFECT_TYPE_ENERGY_UP                    = 21000,	// DPエナジー増量
		SP_EFFECT_TYPE_SKILL_UP                     = 21100,	// スキル攻撃力増大
	}

	/// <summary>
	/// ステート初期化時にやり取りする情報
	/// </summary>
	public struct SP_EFFECT_INIT_PARAM
	{
		/// <summary>
		/// This is compared against effect IDs such as SP_EFFECT_ID_NO_DAMAGE, not against
		/// SP_EFFECT_TYPE values.
		/// </summary>
		public int spEffectId;
		/// <summary>
		/// Defaults to 0 in a new struct, the same as an unassigned handle.
		/// </summary>
		public int handle;
	}
}
