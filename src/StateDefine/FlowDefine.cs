/*
 * Lists the flow condition codes for checks on skills, targets, the owner character's panel,
 * fallen allies and variables. It also declares two plain data structs: one holding an int handle
 * and one pairing a skill type with its skill parameters. The enum carries only numeric values and
 * no behaviour.
 */
namespace StateDefine
{
	public enum FLOW_TYPE_ENUM
	{
		SM_FLOW_TYPE_NONE = -1,
		/// <summary>
		/// Every other member is an offset from this zero base, so its numeric value equals the
		/// offset. For example, SM_FLOW_TYPE_EVAL_SKILL_ENABLE is 800, while SM_FLOW_TYPE_NONE at
		/// -1 sits below the base.
		/// </summary>
		SM_FLOW_TYPE_NONE_2 = 0,

		SM_FLOW_TYPE_OWNER_PANEL_TYPE = SM_FLOW_TYPE_NONE_2+750,			// オーナーキャラのいるパネルタイプ

		SM_FLOW_TYPE_EVAL_SKILL_ENABLE = SM_FLOW_TYPE_NONE_2+800,			// スキルが使えるかどうか
		SM_FLOW_TYPE_EVAL_SKILL_ATTACK_SKILL = SM_FLOW_TYPE_NONE_2+900,	// 攻撃スキルを使うかどうか
		SM_FLOW_TYPE_EVAL_SKILL_RECOVERY_SKILL = SM_FLOW_TYPE_NONE_2+1000,	// 回復スキルを使うかどうか
		SM_FLOW_TYPE_EVAL_SKILL_CONDITION_RECOVERY_SKILL = SM_FLOW_TYPE_NONE_2+1100,	// 状態異常回復スキル(バッドへの回復)
		SM_FLOW_TYPE_EVAL_SKILL_BUFF_SKIL = SM_FLOW_TYPE_NONE_2+1200,	// バフスキルを使うかどうか
		SN_FLOW_TYPE_EVAL_SKILL_SIMPLE_SKILL = SM_FLOW_TYPE_NONE_2+1300,	// シンプルスキルかどうか

		SM_FLOW_TYPE_TARGET_EXIST = SM_FLOW_TYPE_NONE_2+1400,				// ターゲットが存在しているかどうか
		SM_FLOW_TYPE_EVAL_SKILL_TARGET_RANGE = SM_FLOW_TYPE_NONE_2+1500,	// スキルのレンジにターゲットがいるかどうか
		SM_FLOW_TYPE_TARGET_HP_LOW = SM_FLOW_TYPE_NONE_2+1600,				// ターゲットのHPが低いかどうか
		/// <summary>
		/// Declaration order does not follow value order: 1810 here comes before 1800 and 1801, and
		/// SM_FLOW_TYPE_TARGET_BELONG (2020) is declared after 2300. Compare members by value, and
		/// check that a new offset is not already taken.
		/// </summary>
		SM_FLOW_TYPE_TARGET_CONDITION = SM_FLOW_TYPE_NONE_2+1810,			// ターゲットが攻撃、回復、バフ、デバフによる状態異常か
		SM_FLOW_TYPE_TARGET_IS_BAD_CONDITION = SM_FLOW_TYPE_NONE_2+1800,	// ターゲットが状態異常かどうか
		SM_FLOW_TYPE_TARGET_IS_PLAYER = SM_FLOW_TYPE_NONE_2+1801,			// ターゲットがプレイヤーかどうか
		SM_FLOW_TYPE_TARGET_CURRENT_PANEL = SM_FLOW_TYPE_NONE_2+1820,
		SM_FLOW_TYPE_TARGET_RANGE_LOW = SM_FLOW_TYPE_NONE_2+1900,			// ターゲットとの距離が近いかどうか
		SM_FLOW_TYPE_TARGET_IS_CONDITION_BY_SKILL = SM_FLOW_TYPE_NONE_2+2000,	// スキル分類による状態異常か?
		SM_FLOW_TYPE_TARGET_AROUND_ENEMY_NUM_HIGHER = SM_FLOW_TYPE_NONE_2+2010, // 周用の敵の人数が多い状態か?
		SM_FLOW_TYPE_EVAL_SKILL_AREA_RANGE_NOT_PLAYER = SM_FLOW_TYPE_NONE_2+2100, // バフや回復スキルの効果範囲が味方全員

		SM_FLOW_TYPE_EVAL_SKILL_AREA_ENEMY_COUNT = SM_FLOW_TYPE_NONE_2+2200, // 敵の数は? 
		SM_FLOW_TYPE_EVAL_SKILL_AREA_ALLY_COUNT = SM_FLOW_TYPE_NONE_2+2300, // 味方の数は? 

		SM_FLOW_TYPE_TARGET_BELONG = SM_FLOW_TYPE_NONE_2+2020,				// ターゲットが自分のグループかどうか

		SM_FLOW_TYPE_TARGET_LIGHT_WALL_ADJOIN = SM_FLOW_TYPE_NONE_2+2030, // 指定のパネルに隣接しているかどうか

		SM_FLOW_TYPE_SKILL_INDEX = SM_FLOW_TYPE_NONE_2+2400,	// スキルインデックスはいくつか
		SM_FLOW_TYPE_DEAD_FRIEND = SM_FLOW_TYPE_NONE_2+3000,	// 戦闘不能の味方がいるか?
		SM_FLOW_TYPE_VARIABLE_EQUALE = SM_FLOW_TYPE_NONE_2+5000,	// 変数が一致しているか?

	}

//__________________________________________________________
//__________________________________________________________
//__________________________________________________________
	public struct NODE_INIT_PARAM
	{
		public int handle;
	}

	//スキル設定情報
	public struct SKILL_SETTING_INFO
	{
		public CharacterDefine.SKILL_TYPE	skillType;		//	ターゲットにしたスキルタイプ
		public ActionSkillParam skillParam;					//  スキルパラメータ
	}

}
