/*
 * Defines the phases a state passes through, the data handed to an action state when it is set up,
 * the numeric IDs of action types, and engine-wide constants. Action types are int-backed enum
 * values, mostly grouped by hundreds, but their declaration order does not follow value order.
 * Casting an int that matches no member still gives a value without any error, so unlisted IDs
 * pass through.
 */
using System.Collections.Generic;
using UnityEngine;

namespace StateDefine
{
    /// <summary>
    /// イベントの種類
    /// </summary>
    public enum EVENT_STATE
	{
		/// <summary>現在遷移中のステートかどうか</summary>
		EVENT_STATE_BEGIN,
		/// <summary>更新中のステートかどうか</summary>
		EVENT_STATE_UPDATE,
		/// <summary>ステート終了かどうか</summary>
		EVENT_STATE_END
	}

    /// <summary>
    /// ステートの初期化時に使う情報
    /// </summary>
    public struct ACTION_INIT_PARAM
    {
        /// <summary>
        /// 行動ステートのID
        /// </summary>
        public int actionId;
        /// <summary>
        /// 行動ステートのハンドル
        /// </summary>
        public int handle;
        /// <summary>
        /// 行動ステートの情報リスト
        /// </summary>
        public List<string> values;
    }

	/// <summary>
	/// 行動ステートのタイプ
	/// </summary>
	public enum ACTION_TYPE_ENUM
	{
		/// <summary>
		/// NONE is -1 so that ATTACK can be 0. As a result, default(ACTION_TYPE_ENUM), as in an
		/// unset field, is ATTACK rather than NONE.
		/// </summary>
		SM_ACTION_TYPE_NONE = -1,
		SM_ACTION_TYPE_ATTACK       =    0,	//通常攻撃
		/// <summary>
		/// Skill patterns 1 to 4 are 100 to 103, and the special move follows at 104.
		/// </summary>
		SM_ACTION_TYPE_SKILL_1		=  100,	//ボイパターン1のスキル
		SM_ACTION_TYPE_SKILL_2		=  101, //ボイパターン2のスキル
		SM_ACTION_TYPE_SKILL_3		=  102, //ボイパターン3のスキル
		SM_ACTION_TYPE_SKILL_4		=  103, //ボイパターン4のスキル
		SM_ACTION_TYPE_SKILL_SP     =  104, //必殺技
        /// <summary>
        /// The eight directions run clockwise from the front, 200 to 207, one value per 45-degree
        /// step.
        /// </summary>
        SM_ACTION_TYPE_FRONT_MOVE = 200, // 正面移動
        SM_ACTION_TYPE_FRONT_RIGHT_MOVE = 201, // 右斜め前移動
        SM_ACTION_TYPE_RIGHT_MOVE = 202, // 右移動
        SM_ACTION_TYPE_BACK_RIGHT_MOVE = 203, // 右斜め後ろ移動
        SM_ACTION_TYPE_BACK_MOVE = 204, // 後ろ移動
        SM_ACTION_TYPE_LEFT_BACK_MOVE = 205, // 左斜め後ろ移動
        SM_ACTION_TYPE_LEFT_MOVE = 206, // 左移動
        SM_ACTION_TYPE_FRONT_LEFT_MOVE = 207, // 左斜め前移動
        SM_ACTION_TYPE_IDLE			=  300,	//待機
		SM_ACTION_TYPE_SKILL_SETTING      = 401,	//スキル選択
		SM_ACTION_TYPE_NEXT_SKILL         = 402,  //次のスキル
		SM_ACTION_TYPE_SKILL_INDEX_SETTING = 403,	//行動第n番目の技を決める
		SM_ACTION_TYPE_SKILL_SETTING_RANDOM = 404,	//スキルランダム選択
		SM_ACTION_TYPE_NEXT_SKILL_RANDOM = 405,	//次のスキルをランダム
		SM_ACTION_TYPE_TARGET_RECOVERY_SETTING = 410,	//回復するターゲット設定
		SM_ACTION_TYPE_SETTING_AREA_SKILL_ENEMY	= 420,	// 範囲攻撃が期待できるスキルをセットする（敵）
		SM_ACTION_TYPE_SETTING_AREA_SKILL_ALISA	= 421,	// 範囲攻撃が期待できるスキルをセットする（味方）
		SM_ACTION_TYPE_TARGET_LEADER		= 429,	//リーダーのキャラをターゲットにする
		SM_ACTION_TYPE_LOW_HP_ENEMY_TARGET  = 430,	//最もHPの低い敵をターゲット
		SM_ACTION_TYPE_NEAR_ENEMY_TARGET	= 431,	//最も近い敵をターゲット
		SM_ACTION_TYPE_NEAR_HP_ENEMY_TARGET	= 432,	//最も近い敵で最もHPの低い
		SM_ACTION_TYPE_PLAYER_NEAR_HP_LOW_ENEMY_TARGET = 433,	//プレイヤーに近い敵で最もHPの低い者
		SM_ACTION_TYPE_EVAL_SKILL_AREA_LOW_HP_ENEMY_TARGET = 434,	//範囲スキルが有効でHPが最も低い敵
		SM_ACTION_TYPE_EVAL_SKILL_AREA_HERO_TARGET = 435,	//範囲スキルが最も有効な味方
		SM_ACTION_TYPE_EVAL_SKILL_AREA_LOW_HP_HERO_TARGET	= 436,	//範囲スキルが最も有効で、HPが最も低い味方
		SM_ACTION_TYPE_PLAYER_TARGET = 437,	//プレイヤーをターゲット
        SM_ACTION_TYPE_BUDDY_TARGET = 438,  //チキンをターゲット
		SM_ACTION_TYPE_EVAL_SKILL_AREA_HP_HIGH_ENEMY_TARGET	= 439,	//範囲スキルが最も有効でHPが最も高い敵
		SM_ACTION_TYPE_NEXT_TARGET	= 440,	//対象を変更
		SM_ACTION_TYPE_OBJECT_TARGET = 441,	//レバーをターゲットにする
		SM_ACTION_TYPE_EVAL_SKILL_AREA_NEAR_ENEMY_TARGET	= 442,	//範囲スキルが最も有効で、距離が最も近い敵
		SM_ACTION_TYPE_TARGET_FOLLOW		= 450,	//対象を追いかける
		SM_ACTION_TYPE_TARGET_FOLLOW_AXIS_NON_FIX	= 451,	//軸を選定しないで対象を追いかける
		SM_ACTION_TYPE_EVAL_SKILL			= 460,	//使用スキルの評価算出
		/// <summary>
		/// The enemy lists use 470 and 480 and the ally lists use 471 and 481, so the last digit
		/// separates enemy from ally. The declarations interleave them out of value order.
		/// </summary>
		SM_ACTION_TYPE_LOW_HP_ENEMY_TARGET_LIST		= 470,	//HPが少ない敵リスト
        SM_ACTION_TYPE_HIGH_HP_ENEMY_TARGET_LIST    = 480,  //HPが多い敵リスト
        SM_ACTION_TYPE_LOW_HP_ALLY_TARGET_LIST      = 471,  //HPが少ない味方リスト
        SM_ACTION_TYPE_HIGH_HP_ALLY_TARGET_LIST     = 481, //HPが多い味方リスト
		/// <summary>
		/// 473 and 474 follow the list values after 471, while 490 and 491 form a separate group.
		/// </summary>
		SM_ACTION_TYPE_EVAL_SKILL_RANGE_ACTUAL_HP_LOW_ENEMY_TARGET = 473,	//範囲攻撃で実HPを一番沢山引ける敵
		SM_ACTION_TYPE_EVAL_SKILL_RANGE_ACTUAL_HP_HIGH_ENEMY_TARGET = 474,	//範囲攻撃で実HPを一番沢山敵
		SM_ACTION_TYPE_EVAL_SKILL_RANGE_LOW_PHY_DEF_ENEMY_TARGET = 490, //範囲攻撃で物理防御低下が効く一番近い敵
		SM_ACTION_TYPE_EVAL_SKILL_RANGE_LOW_MAG_DEF_ENEMY_TARGET = 491, //範囲攻撃で魔法防御低下が効く一番近い敵
		SM_ACTION_TYPE_CHICKEN_EXIT_TURN = 500,	//チキン終了までのターン数		
		SM_ACTION_TYPE_LOW_HP_ALLY_TARGET			= 510,	//もっともHPが少ない味方
		SM_ACTION_TYPE_NEAR_ALLY_TARGET		= 511,	//距離が一番近い味方
		SM_ACTION_TYPE_TARGET_LEAVE		= 550,	//対象から離れる
		SM_ACTION_TYPE_SURPRISE_RESULT = 700,				// サプライズルーレットのくじの結果
		SM_ACTION_TYPE_NEAR_TREASURE_BOX_TARGET = 800,		// 距離が近い宝箱
		/// <summary>
		/// 802 is declared before 801, so the values here are out of order.
		/// </summary>
		SM_ACTION_TYPE_FLOOR_ENEMY_COUNT = 802,				// 今いるフロアの敵の数
		SM_ACTION_TYPE_ADJACENT_TREASURE_BOX = 801,			// 隣合っている宝箱
		SM_ACTION_TYPE_NEAR_PANEL_TARGET = 900,				// 距離が近いパネル
		/// <summary>
		/// BEGIN_SUB_STATE is 1000 but END_SUB_STATE is 600, so the pair is not adjacent in value.
		/// </summary>
		SM_ACTION_TYPE_BEGIN_SUB_STATE		= 1000,	//サブステート開始
		SM_ACTION_TYPE_END_SUB_STATE						= 600,	//サブステート終了
		SM_ACTION_TYPE_VARIABLE_SET                      =  1100,//変数値代入
		/// <summary>
		/// Subtraction also has its own value, 1120, on the next line.
		/// </summary>
		SM_ACTION_TYPE_VARIABLE_ADD                      =  1110,//変数値加算(減算）
		SM_ACTION_TYPE_VARIABLE_SUB                      =  1120,
		SM_ACTION_TYPE_RANDOM_VARIABLE_SET = 1200,	//ランダムに変数値代入
		SM_ACTION_TYPE_SELF_TARGET = 1300,	// 自分自身をターゲットにする
		SM_ACTION_TYPE_CHIKIN_RANDOM_MOVE = 1400,	// チキン召喚時のランダム座標に移動させる
	}
}

namespace StateDefine 
{
	// Engine内部で使用される定数
	internal static class Constants
	{
		/// <summary>
		/// APP_VERSION is a fixed string. The priority initial value after it, 100000000, is far
		/// below int.MaxValue (2147483647), which leaves room for about 2.04 billion of additions
		/// before an int overflows.
		/// </summary>
		public const string APP_VERSION = "1.0";
		//優先度初期値
		public const int STATE_PRIORITY_MAX					= 100000000;	

		/// <summary>
		/// Variable type IDs run consecutively from 51 to 55.
		/// </summary>
		public const int VARIABLE_TYPE_HP_RECOVERY_RATE = 51;	//HP回復率
		public const int VARIABLE_TYPE_AREA_SKILL_ENEMY = 52;	//範囲スキルが有効な敵
		public const int VARIABLE_TYPE_AREA_SKILL_PLAYER = 53;	//範囲スキルが有効な味方
		public const int VARIABLE_TYPE_EVAL_SKILL = 54;	//スキルの評価値
		public const int VARIABLE_TYPE_TARGET_INDEX = 55;	//ターゲットみたいなやつ
	}
}
