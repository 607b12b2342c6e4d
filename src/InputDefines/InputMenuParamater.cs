using UnityEngine;
using GameDefines;

//-------------------------------------------------
// 入力画面用構造体宣言

namespace InputDefines
{
	/// <summary>
	/// 入力ステート
	/// </summary>
	public enum INPUT_TYPE {
		INPUT_TYPE_NONE = 0,        //!< 入力しない
		INPUT_TYPE_IDLE,			//!< 待機
		/// <summary>
		/// Directions are declared in the order front, right, back, left, then the diagonals; this
		/// is not the WALL_TYPE numbering, so direct casts between them do not work.
		/// </summary>
		INPUT_TYPE_FRONT			,	//!< 上段入力
		INPUT_TYPE_RIGHT			,	//!< 右段入力
		INPUT_TYPE_BACK				,	//!< 下段入力
		INPUT_TYPE_LEFT				,	//!< 左段入力
		INPUT_TYPE_FRONT_RIGHT		,	//!< 上段右斜め入力
		INPUT_TYPE_BACK_RIGHT		,	//!< 下段右斜め入力
		INPUT_TYPE_BACK_LEFT		,	//!< 下段左斜め入力
		INPUT_TYPE_FRONT_LEFT		,	//!< 上段左斜め入力
		/// <summary>
		/// The values from here on are implicit and depend on the order of the directions above.
		/// </summary>
		INPUT_TYPE_NORMAL_ATTACK	,	//!< 通常攻撃入力
		INPUT_TYPE_SKILL_1			,	//!< スキル1
		INPUT_TYPE_SKILL_2			,	//!< スキル2
		INPUT_TYPE_SKILL_3			,	//!< スキル3
		INPUT_TYPE_SKILL_4          ,   //!< スキル4
		INPUT_TYPE_SKILL_SP			,	//!< SPスキル入力
        INPUT_TYPE_USE_ITEM         ,   //!< アイテム使用（ダンジョン)
        /// <summary>
        /// Each buddy has three commands, move, force target and wait, declared in that order.
        /// </summary>
        INPUT_TYPE_BUDDY_1_MOVE_MISSION,     //!< 仲間1ポイント移動ミッション
        INPUT_TYPE_BUDDY_1_FORCE_TARGET,     //!< 仲間1強制ターゲティング
        INPUT_TYPE_BUDDY_1_WAIT_MISSION,     //!< 仲間1待機
        INPUT_TYPE_BUDDY_2_MOVE_MISSION,     //!< 仲間2ポイント移動ミッション
        INPUT_TYPE_BUDDY_2_FORCE_TARGET,     //!< 仲間2強制ターゲティング
        INPUT_TYPE_BUDDY_2_WAIT_MISSION,     //!< 仲間2待機
	};

	/// <summary>
	/// オブジェクト使用時のステート
	/// </summary>
	public enum OBJECT_USE_STATE {
		/// <summary>
		/// The states run setup, input, action begin, action wait.
		/// </summary>
		OBJECT_USE_STATE_SETUP = 0,			//!< 初期化
		OBJECT_USE_STATE_INPUT,				//!< 入力待ち
		OBJECT_USE_STATE_ACTION_BEGIN,		//!< アクション開始
		OBJECT_USE_STATE_ACTION_WAIT		//!< 終了待ち
	};
}

namespace ItemEnumDefine
{
	/// <summary>
	/// アイテムenum定義
	/// </summary>
    public enum ITEM{

        /// <summary>
        /// Item ID of the gacha ticket.
        /// </summary>
        GACHA_TICKET = 12,//!< ガチャチケット

    }
}
