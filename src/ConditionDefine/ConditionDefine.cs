using CharacterDefine;
using DamageDefines;

namespace ConditionDefine
{
	public enum CONDITION_TYPE
	{
		/// <summary>
		/// NONE is -1, separate from INVALID at 0, so a default-initialised value reads as INVALID
		/// rather than NONE.
		/// </summary>
		CONDITION_TYPE_NONE						= -1,

		// 数値実体のある状態
		CONDITION_TYPE_INVALID					= 0,	//効果なし
		CONDITION_TYPE_DEADLY_POISON			= 1,	//猛毒(Hp減る)
		CONDITION_TYPE_STUN						= 2,	//スタン(一定ターンSkip)
		CONDITION_TYPE_BIG_STUN					= 3,	//強スタン(数ターンSkip)
		CONDITION_TYPE_SLEEP					= 4,	//睡眠(一定ターンSkip)
		CONDITION_TYPE_RAY_DOWN					= 5,	//レイジダウン(攻撃力下がり、状態異常数値の色が変化する)
		CONDITION_TYPE_BIG_RAY_DOWN				= 6,	//大レイジダウン(攻撃力かなり下がり、状態異常数値の色が変化する)
		CONDITION_TYPE_ATTACK_POWER_UP_1		= 7,	//攻撃力アップ1
		CONDITION_TYPE_ATTACK_POWER_UP_2		= 8,	//攻撃力アップ2
		CONDITION_TYPE_BIG_ATTACK_POWER_UP		= 9,	//攻撃力大アップ
		CONDITION_TYPE_ATTACK_POWER_DOWN		= 10,	//攻撃力ダウン
		CONDITION_TYPE_DEF_POWER_UP				= 11,	//防御力アップ
		CONDITION_TYPE_BIG_DEF_POWER_UP			= 12,	//防御力大アップ
		CONDITION_TYPE_DEF_POWER_DOWN			= 13,	//防御力ダウン
		CONDITION_TYPE_CHICKEN					= 14,	//逃走するかも
		CONDITION_TYPE_SWIMWEAR					= 15,	//移動速度アップ
		CONDITION_TYPE_BERSERKER				= 16,	//狂暴化(攻撃力アップ&反撃率アップ)
		/// <summary>
		/// Values are explicit and may be stored in data tables; existing numbers must not be
		/// reused or changed.
		/// </summary>
		CONDITION_TYPE_CHARM						= 17,	//禁断の果実(征服力)
		CONDITION_TYPE_BLINDNESS					= 18,	//盲目
		CONDITION_TYPE_SILENT					= 19,	//沈黙
		CONDITION_TYPE_PROVOCATION				= 20,	//挑発
		CONDITION_TYPE_FORCE_TARGET				= 21,	//強制
		CONDITION_TYPE_GOD_OF_DEATH				= 22,	//死神の樹(ターン終了時に即死するか1ターン猶予かは確率)
		CONDITION_TYPE_GUST						= 23,	//突風(Aviex低い味方ライン中に)
		CONDITION_TYPE_BIG_ATTACK_POWER_DOWN	= 24,	//大攻撃力ダウン
		CONDITION_TYPE_BIG_DEF_POWER_DOWN		= 25,	//防御力大ダウン
		CONDITION_TYPE_DEF_MAGIC_DOWN			= 26,	//防魔力ダウン
		CONDITION_TYPE_BIG_DEF_MAGIC_UP			= 27,	//大防魔力アップ
		CONDITION_TYPE_SPA						= 28,	//SPA
		CONDITION_TYPE_HIT_UP					= 29,	//hit率アップ
		CONDITION_PHYSICAL_ATTACK_INVAILD		= 30,	//物理無効
		CONDITION_MAGIC_ATTACK_INVAILD			= 31,	//魔法無効
		CONDITION_TYPE_POISON					= 32,	//重葉のススメ
		CONDITION_TYPE_FREEZE					= 33,	//凍える心
		CONDITION_TYPE_IMMOBILITY				= 34,	//行動不能
		CONDITION_TYPE_HUKURAMI					= 35,	//ふくらみ
		CONDITION_TYPE_KUBOMI					= 36,	//くぼみ
	}

	/// <summary>
	/// remainCount counts the uses or turns left on this condition.
	/// </summary>
	public struct CONDITION_INFO
	{
		public int					remainCount;			//残り回数
		public ConditionNode		node;					//データテーブル
		public ConditionsParam		param;					//スキル効果範囲が数字で変化する
	}
}
