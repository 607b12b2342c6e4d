using UnityEngine;
using CharacterDefine;

namespace DamageDefines
{
	/// <summary>
	/// Values start at 1, so a default of 0 does not match any member.
	/// </summary>
	public enum GROUP_TYPE
	{
		GROUP_TYPE_NONE			= 0,
		GROUP_TYPE_HERO			= 1,
		GROUP_TYPE_ENEMY		= 2,
		GROUP_TYPE_BOSS			= 3,
	}

	public enum DAMAGE_TRAP_TYPE
	{
		DAMAGE_TRAP_TYPE_NONE					= 0,		//何も仕掛け無し
		DAMAGE_TRAP_TYPE_ARROW					= 1,		//矢
		DAMAGE_TRAP_TYPE_BOM					= 2,		//爆弾
		DAMAGE_TRAP_TYPE_RANGE_BOM				= 3,		//範囲爆弾
	}

	public enum DAMAGE_TYPE
	{
		DAMAGE_TYPE_NORMAL			= 0,		//普通のダメージ
		DAMAGE_TYPE_CRITICAL		= 1,		//クリティカル
	}

	public enum DAMAGE_HIT_TYPE
	{
		DAMAGE_HIT_TYPE_ENEMY								= 0,	//敵
		DAMAGE_HIT_TYPE_FRIENDLY							= 1,	//味方
		DAMAGE_HIT_TYPE_ALL									= 2,	//両方
	}

	public enum DAMAGE_CALC_TYPE
	{
		DAMAGE_CALC_TYPE_NORMAL								= 0,	//通常ダメージ計算
		/// <summary>
		/// RATE is a share-of-value damage calculation and FIX is a set amount; NORMAL uses the
		/// full formula.
		/// </summary>
		DAMAGE_CALC_TYPE_RATE								= 1,	//割合ダメージ計算
		DAMAGE_CALC_TYPE_FIX								= 2,	//固定ダメージ計算
	}

	public enum DAMAGE_ELEMENT_TYPE
	{
		DAMAGE_ELEMENT_TYPE_NONE							= -1,	//なし
		DAMAGE_ELEMENT_TYPE_PHYSICS							= 0,	//物理攻撃
		DAMAGE_ELEMENT_TYPE_MAGIC							= 1,	//魔法攻撃
		DAMAGE_ELEMENT_TYPE_RECOVERY						= 2,	//回復
		/// <summary>
		/// This member counts the element types for array sizing and must stay last.
		/// </summary>
		DAMAGE_ELEMENT_TYPE_MAX								= 3,	//最大数
	}

	public enum DAMAGE_COLOR_TYPE
	{
		DAMAGE_COLOR_TYPE_NORMAL								= 0,	//通常
		DAMAGE_COLOR_TYPE_CRITICAL								= 1,	//クリティカル
		DAMAGE_COLOR_TYPE_RECOVERY								= 2,	//回復
		DAMAGE_COLOR_TYPE_POISON								= 3,	//毒
	}

	public struct ATTACK_INFO
	{
		public DamageParam						damageParam;					//ダメージ計算式に必要な各種数値のパラメータ
		public CHR_ACTION_TYPE					actionType;						//キャラクターのアクションタイプ
		public int								bulletId;						//弾丸モデルのid
		public int								sfxId;							//弾丸モデルの時で当たった時のモデルのid
		public int								damageGroupId;					//ダメージ発生グループid
		public int[]							pos;							//攻撃発生地点
		public bool								isChildDamage;					//子ダメージかどうか
	}

	public struct DAMAGE_INFO
	{
		//以下ダメージ計算式に必要な項目
		public int					chrHandle;						//攻撃者ハンドル
		public GROUP_TYPE			groupType;						//攻撃者のグルータイプ
		public PLAYER_TYPE			playerType;						//対象者のプレイヤータイプ
		public int 					value;							//ダメージ
		public int[]				mapPosition;					//マップ上での位置
		public DAMAGE_TYPE			damageType;						//ダメージ種類
		public int					hit;							//命中率
		public int					sfxId;							//被弾時のエフェクト
		public int					damageSfxId;					//ダメージモデル情報
		public int					spEffectId;						//SP演出id
		/// <summary>
		/// This field is stored as an int rather than DAMAGE_CALC_TYPE, so it can hold values
		/// outside that enum.
		/// </summary>
		public int					damageCalcType;					//ダメージ計算タイプを強制指定
		public int					stunRate;						//スタン確率
		/// <summary>
		/// deflection is the distance travelled while a character bounces straight back using the
		/// retreat skill.
		/// </summary>
		public int					deflection;						//後退スキルを使って直線的に跳ね返れている時の距離
		public int					attackRate;						//攻撃倍率
		public int					knockBackValue;					//ノックバック発生ターン数
		public int					overrideTileId;					//オーバーライドタイルid
		public int					conditionId;					//状態異常情報
		public int					conditionRate;					//状態異常発生率
		public bool					isMarkAttack;					//マーク攻撃
		public bool					isCritical;						//クリティカルダメージかどうか
		public bool					isElectricShock;				//ビリビリ演出するかどうか
		public bool					isKnockBackDamage;				//ノックバックしているかどうか
		public int					lastPhysicsPowerRate;			//物理大盛上時の倍率
		public int					lastMagicPowerRate;				//魔法大盛上時の倍率
		public int					lastPhysicsDefRate;				//物理大盛上時の防御倍率
		public int					lastMagicDefRate;				//魔法大盛上時の防御倍率
		public CHR_ACTION_TYPE		actionType;						//攻撃した時のアクションタイプ
		public DAMAGE_HIT_TYPE		damageHitType;					//ヒット対象
		public DAMAGE_ELEMENT_TYPE	damageElementType;				//エレメンタルタイプ
		/// <summary>
		/// The trap type is used to work out where ranged skills land.
		/// </summary>
		public DAMAGE_TRAP_TYPE 	trapType;						//罠 遠距離スキルの当たる地点判定で使用
		public DamageParam			damageParam;					//ダメージ計算式に必要な各種数値のパラメータ
	}

	public struct DAMAGE_SEARCH_INFO
	{
		public int[]							pos;						//効果発動地点
		public int								damageId;					//効果発動地点に存在するダメージ情報id
		public int								damageParentId;				//子を追跡していくための親id
		public int								order;						//発生順番
		public int[]							targetPos;					//引数地点
		public int[]							charaPos;					//キャラクター位置
		public DAMAGE_HIT_TYPE					damageHitType;				//ヒットする対象
		public bool								isFromBullet;				//弾から攻撃したかどうか
	}

	public struct DAMAGE_RESULT
	{
		/// <summary>
		/// value holds the numbers shown on screen and resultDamage holds the damage actually
		/// applied. The two can differ, for example when FLAG_TYPE_NO_DAMAGE hides the number.
		/// </summary>
		public int[]					value;						//それぞれの表示数値
		public int[]					resultDamage;				//結果ダメージ
		public bool						isMiss;						//外したかどうか
		public bool						isSleepingAttack;			//睡眠中の敵への攻撃かどうか
		public DAMAGE_TYPE				damageType;					//ダメージタイプ
		public DAMAGE_TRAP_TYPE 		trapType;					//罠の攻撃タイプ
		public bool						isFriendFire;				//味方を攻撃した
		public bool						isFinish;					//倒したかどうか
		public bool						isChikinAttack;				//チキンに攻撃したかどうか
		public bool						isDefPowerDownAttack;		//防御力減少に攻撃したかどうか
		/// <summary>
		/// The before and after points are recorded for both attacker and target so the change
		/// caused by one hit can be shown.
		/// </summary>
		public int						beforeAttackerPoint;		//攻撃前の攻撃者のブレイヴポイント
		public int						beforeTargetPoint;			//攻撃前の攻撃対象のブレイヴポイント
		public int						afterAttackerPoint;			//攻撃後の攻撃者のブレイヴポイント
		public int						afterTargetPoint;			//攻撃後の攻撃対象のブレイヴポイント
	}

	public struct DAMAGE_HUD_INFO
	{
		public int[]					pos;						//ダメージ発生地点
		public float					y;							//Y軸
		public int						value;						//値
		public DAMAGE_COLOR_TYPE		colorType;					//色
		public bool						isCritical;					//クリティカルかどうか
		/// <summary>
		/// depth sets the draw order so that overlapping damage numbers stack in a fixed order.
		/// </summary>
		public int						depth;						//描画順
	}
}
