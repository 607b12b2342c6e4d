/*
 * Tracks one character's battle status: current and maximum HP, an SP gauge held between 0 and
 * 100, a discard-card remaining-turn counter, and a cooldown counter for each skill. Initialize
 * must run first, because it stores the owner that SetHpValue, ResetMaxValue and skill creation
 * read, and it builds the skill list that every skill lookup searches. Skill cooldowns count down
 * to 0 through DecrementSkillCtCount, are restarted by SetSkillCtCount, and are read by
 * IsCantUseSkill. While the remaining-turn counter is 0 or above, non-SP skills report true and
 * cooldowns are not restarted.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChrStatus
{
	private CharacterCtrl m_owner;

	/// <summary>
	/// Holds current and maximum HP, which are written separately, so current HP is not clamped to
	/// the maximum here.
	/// </summary>
	private CharacterDefine.CHR_STATUS_PARAM m_hp;
	/// <summary>
	/// SP gauge, kept between 0 and 100 by SetSpValue and emptied by UseSp.
	/// </summary>
	private int	m_sp;
	/// <summary>
	/// When false, AddSpValue is ignored; Initialize turns it on.
	/// </summary>
	private bool m_isSpAddFlag;

	/// <summary>
	/// -1 means no discard-card countdown is active; 0 or more blocks cooldown restarts and makes
	/// non-SP skills report true.
	/// </summary>
	private int m_remainTurn;

	public class ChrSkillParam
	{
		/// <summary>
		/// Turns left before the skill is ready; 0 means ready, and DecrementSkillCtCount never
		/// takes it below 0.
		/// </summary>
		public int value;
		/// <summary>
		/// Cooldown length in turns after reductions, never negative.
		/// </summary>
		public int ctValue;
		public CharacterDefine.SKILL_TYPE skillType;
	}

	/// <summary>
	/// Types the owner has no skill parameter for have no entry, so lookups on them return null.
	/// </summary>
	private List<ChrSkillParam> m_skill = new List<ChrSkillParam>();

	/*------------------------------------------------------------------------*/
	/*!
	 @brief Constructor
	*/
	public ChrStatus()
	{

	}

	/*------------------------------------------------------------------------*/
	/*!
	 @brief Destructor
	*/
	~ChrStatus()
	{

	}

	/*------------------------------------------------------------------------*/
	/*!
	 @brief マスター初期化
	 @param owner 持ち主
	*/
	public void Initialize( CharacterCtrl owner )
	{
		// Stored first because SetHpValue and _AdSkillParam read the owner.
		m_owner = owner;

		// ステータス初期化
		ChrActionProperties actionProperty = owner.GetActionProperties();

		// 最大HPの初期化
		int maxHpValue = Mathf.Max(1, m_owner.GetMaxHp() + actionProperty.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_HP_FIX ));
		// Maximum is the base HP plus the HP_FIX property, floored at 1: 100 with -30 gives 70,
		// and 100 with -150 gives 1.
		SetMaxHpValue( maxHpValue );

		// 現在HPの初期化
		SetHpValue( maxHpValue );
		
		// 捨てカード時残りターンの初期化
		SetRemainTurn( -1 );
		
		// SKILLパラメータリストの作成
		_AdSkillParam( CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK );
		_AdSkillParam( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1 );
		_AdSkillParam( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2 );
		_AdSkillParam( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3 );
		_AdSkillParam( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4 );
		_AdSkillParam( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_SP );
		
		// CTを半分経過させる
		_SetHalfSkillCount( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1 );
		// Only skills 1 to 4 start half cooled, while normal attack and the SP skill start ready
		// at 0; this must follow list creation because it searches the list.
		_SetHalfSkillCount( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2 );
		_SetHalfSkillCount( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3 );
		_SetHalfSkillCount( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4 );

		m_isSpAddFlag = true;
	}

	/*------------------------------------------------------------------------*/
	/*!
	 @brief 装備品が変更された時に、ヘッダなどのパラメータを再設定します。
	*/
	public void ResetMaxValue()
	{
		ChrActionProperties actionProperty = m_owner.GetActionProperties();

		// 最大HPの初期化
		int maxHpValue = Mathf.Max(1, m_owner.GetMaxHp() + actionProperty.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_HP_FIX ));
		SetMaxHpValue( maxHpValue );

		// 現在HPの初期化
		if(GetHpValue () > maxHpValue) {
			// Current HP is only lowered to fit the new maximum, never raised.
			SetHpValue( maxHpValue );
		}

		// Every listed skill becomes ready right after the recompute.
		ResetCtValue();
	}

	/*
	 * スキルCTをリセット
	 */
	public void ResetCtValue()
	{
		foreach( ChrSkillParam skillParam in m_skill ){
			if( skillParam.value != 0 ){
				skillParam.value = 0;
			}
		}
	}

	/*
	 * 捨てカード時残りターン
	 */
	public void SetRemainTurn( int remainTurn )
	{
		m_remainTurn = remainTurn;
	}

	public int GetRemainTurn()
	{
		return m_remainTurn;
	}

	/*------------------------------------------------------------------------*/
	/*!
	 @brief HPをセット
	 @param hp HP
	*/
	public void SetHpValue( int hp )
	{
		m_hp.value = hp;

		// イモータル有効
		if( m_owner.GetActionProperties().IsFlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_IMMORTAL ))
		{
			// With the immortal flag set, any HP at or below 0 becomes 1; without it, HP may go
			// negative and is never capped at the maximum.
			m_hp.value = Mathf.Max( 1, m_hp.value );
		}

		// HP更新
		ActionUtility.Calls( EventManager.GetInstance().onUpdateHpBar, m_owner );
	}

	/*------------------------------------------------------------------------*/
	/*!
		@brief 現在のHPの最大値をセット
		@param hp HP
	*/
	public void SetMaxHpValue( int hp )
	{
		m_hp.maxValue = hp;
	}

	/*------------------------------------------------------------------------*/
	/*!
		@brief SPをセット
		@param sp SP
	*/
	public void SetSpValue( int sp )
	{
		// Clamps to 0..100, so 130 becomes 100 and -5 becomes 0.
		m_sp = Mathf.Max( 0, sp );
		m_sp = m_sp > 100 ? 100 : m_sp;
	}

	/*------------------------------------------------------------------------*/
	/*!
	 @brief SPを増加
	 @param sp SP増加分
	*/
	public void AddSpValue( int sp )
	{
		// Gains are dropped while the flag is off, but SetSpValue and UseSp still change SP.
		if (!m_isSpAddFlag) {
			return;
		}

		SetSpValue( m_sp + sp );
	}

	/// <summary>
	/// 使用SP
	/// フラグがOFF時は加算しない
	/// </summary>
	public void SetSpFlag(bool flag)
	{
		m_isSpAddFlag = flag;
	}

	/*------------------------------------------------------------------------*/
	/*!
	 @brief SPを消費
	*/
	public void UseSp()
	{
		m_sp = 0;
	}

	/*------------------------------------------------------------------------*/
	/*!
	 @brief HPの取得
	 @return 現在のHP
	*/
	public int GetHpValue()
	{
		return m_hp.value;
	}

	/*------------------------------------------------------------------------*/
	/*!
		@brief 現在のHPの最大値を取得
		@return 現在のHPの最大値
	*/
	public int GetMaxHpValue()
	{
		return m_hp.maxValue;
	}

	/*------------------------------------------------------------------------*/
	/*!
		@brief SPの取得
		@return 現在のSP
	*/
	public int GetSpValue()
	{
		return m_sp;
	}

	/*------------------------------------------------------------------------*/
	/*!
	 @brief キャラクター制御の取得
	 @return キャラクター制御
	*/
	public CharacterCtrl GetCharacterCtrl()
	{
		return m_owner;
	}

	/*------------------------------------------------------------------------*/
	/*!
		@brief スキルCTの操作.
		カウントを1 へらす
	*/
	public void DecrementSkillCtCount()
	{
		foreach( ChrSkillParam skillParam in m_skill ){
			if( skillParam.value != 0 ){
				// Stops at 0 so ready skills stay ready; a value of 3 becomes ready after three
				// calls.
				skillParam.value--;
			}
		}
	}

	/*------------------------------------------------------------------------*/
	/*!
		@brief 捨てカード時残りターンの操作.
		カウントを1 へらす
	*/
	public void DecrementSkillRemainTurn()
	{
		if( m_remainTurn >= 0 )
		{
			// Counts down to -1 and then stops, which ends the discard-card state: from 2 it takes
			// three calls.
			m_remainTurn--;
		}
	}

	/*------------------------------------------------------------------------*/
	/*!
		@brief スキル使用可能か.
		@param type スキルタイプ
		@return true:使用可能
	*/
	public bool IsCantUseSkill( CharacterDefine.SKILL_TYPE type )
	{
		// スペシャルスキル消費SPを満タンしている場合
		if( type == CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_SP )
		{
			// The SP skill is judged only by a full gauge, ignoring cooldown and the
			// remaining-turn counter.
			if( GetSpValue() >= 100  )
			{
				return true;
			}
			return false;
		}
		// 捨てカードの残りターンがセットされている場合
		if( GetRemainTurn() >= 0 )
		{
			// Every non-SP type, listed or not, reports true while the countdown is 0 or above,
			// without checking cooldown.
			return true;
		}

		// リストから、スキルパラメータ検索
		ChrSkillParam skillParam = m_skill.Find(x => x.skillType == type);
		if( skillParam == null )
		{
			return false;
		}
		
		if( skillParam.value != 0)
		{
			return false;
		}
		return true;
	}

	/*------------------------------------------------------------------------*/
	/*!
		@brief スキルCTカウントを取得する.
		@param type スキルタイプ
		@return スキルCTカウント
	*/
	public int GetSkillCtCount( CharacterDefine.SKILL_TYPE type )
	{
		ChrSkillParam skillParam = m_skill.Find(x => x.skillType == type);
		if( skillParam == null )
		{
			return -1;
		}
		return skillParam.value;
	}

	/*------------------------------------------------------------------------*/
	/*!
		@brief スキルパラメータを取得する.
		@param type スキルタイプ
		@return スキルパラメータ
	*/
	public ChrSkillParam GetChrSkill( CharacterDefine.SKILL_TYPE type )
	{
		return m_skill.Find(x => x.skillType == type);
	}

	/*------------------------------------------------------------------------*/
	/*!
		@brief スキルCTカウントのセット
		カウントをskillに設定すると、次のスキルターンにスキルが使えるようになる
	*/
	public void SetSkillCtCount( CharacterDefine.SKILL_TYPE type )
	{
		// 捨てカードの残りターンがセットされている場合
		if( GetRemainTurn() >= 0 )
		{
			// Cooldowns are not restarted during the discard-card countdown.
			return;
		}
		// リストから、スキルパラメータ検索
		ChrSkillParam skillParam = m_skill.Find(x => x.skillType == type);
		
		if( skillParam != null )
		{
			// Adds one turn: ctValue 2 sets 3, so the skill is ready again after three
			// DecrementSkillCtCount calls.
			skillParam.value = skillParam.ctValue + 1;
		}
	}
	
	/*------------------------------------------------------------------------*/
	/*!
		@brief スキルCTカウントのセット、半分経過
		カウントをskillの2分の1に設定する
	*/
	private void _SetHalfSkillCount( CharacterDefine.SKILL_TYPE type )
	{
		// リストから、スキルパラメータ検索
		ChrSkillParam skillParam = m_skill.Find(x => x.skillType == type);
		
		if( skillParam != null )
		{
			// Starts the cooldown halfway, rounding up: ctValue 4 gives ceil(5/2)=3, and ctValue 0
			// gives 1.
			skillParam.value = Mathf.CeilToInt( (skillParam.ctValue + 1) / 2.0f );
		}
	}
	
	/*------------------------------------------------------------------------*/
	/*!
		@brief スキルパラメータの作成
		@param type スキルタイプ
	*/
	private void _AdSkillParam( CharacterDefine.SKILL_TYPE type )
	{
		ActionSkillParam skillParam = m_owner.GetSkillParam( type );
		if( skillParam == null )
		{
			return;
		}
		
		ChrSkillParam newParam = new ChrSkillParam();
		
		newParam.value = 0;
		// Base cool_turn minus the owner's CT decrease and the USE_SP_RATE property value: 5 minus
		// 1 minus 1 gives 3.
		newParam.ctValue = skillParam.cool_turn - m_owner.GetCtDecrease() - m_owner.GetActionProperties().GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_USE_SP_RATE );
		// Floored at 0 so large reductions cannot give a negative cooldown.
		if(newParam.ctValue <0) newParam.ctValue = 0;

		newParam.skillType = type;
		
		m_skill.Add( newParam ); 
	}
}
