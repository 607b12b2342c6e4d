/*
 * Holds the shared state and sub-controllers of one character on the dungeon grid, and gives
 * virtual defaults that subclasses override for stats, models, eggs and chicken behaviour.
 * Initialize builds or takes each sub-controller and hands it this character, subscribes to the
 * character-end event and registers the target controller. Destroy removes that subscription and
 * tears down the model, manipulator and chicken sub-model. Update runs the operator only while the
 * character is alive, then runs the action, effect and chicken controllers. The two coroutine
 * pairs share the negative-panel flags and position list: one dims the scene around affected
 * panels, and the other fades it back and clears the flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CharacterDefine;

/// <summary>
/// Base character controller; most getters return fixed defaults (0, null, false, NONE) until a
/// subclass overrides them, so callers must cope with those values on a plain instance.
/// </summary>
public class CharacterCtrl
{
	// マップ内での向き
	Quaternion					m_mapRotation;
	// 自分のグループ
	DamageDefines.GROUP_TYPE	m_groupType;
	// ハンドル
	int							m_handle;
	// スケール
	float						m_scale;
	// マップ上での座標 ※HPと同じく、あえて int 型
	int[]						m_mapPosition = new int[2];
	// プレイヤータイプ
	PLAYER_TYPE					m_overridePlayerType;
	// 攻撃力defines.
	ChrActionProperties			m_actionProperties;
	//モーションパラメータ
	ChrMotionProperties			m_motionProperties;
	// ステータス
	ChrStatus					m_status = null;
	// アクション制御
	CharacterActionCtrl			m_actionCtrl;
	// 操作
	CharacterOperator			m_operator;
	// タクティカルエフェクトコントローラー
	ChrTacticalEffectCtrl		m_tacticalEffectCtrl;
	// SP効果コントローラー
	ChrSpEffectCtrl				m_spEffectCtrl;
	//チキンサブモデルコントロール
	ChickenSubModelCtrl			m_chickenSubModelCtrl;
	// 計算機
	ChrGameCalculator			m_chrGameCalculator;
	// ターゲット制御.
	CharacterTargetCtrl			m_targetCtrl;
	// 獲得した金の星数.
	int							m_acquiredGoldStarCount;
	// 獲得した銀の星リスト.
	List<PLAYER_TYPE>			m_acquiredSilverStars = new List<PLAYER_TYPE>();
	// 破棄リクエスト
	bool						m_isRequestDestroy;
	// 攻撃ボイスリクエストフラグ
	protected bool				m_isRequestAttackVoice;
	// イベントマネージャ
	EventManager				m_eventManager;
	// ダメージ遷移
	int m_damageTransition;

	/// <summary>
	/// Set while a negative-panel dimming is active; SkillSetPositiveParts does nothing unless this
	/// is true.
	/// </summary>
	bool						m_isNegativeParts;
	/// <summary>
	/// Set once a restore fade has started, so a second restore request during the fade is ignored;
	/// both flags are cleared only when that fade finishes.
	/// </summary>
	bool						m_isPositiveParts;
	/// <summary>
	/// Affected panels from the last SkillSetNegativeParts call; the parameterless
	/// SkillSetPositiveParts restores these, and it is reset to null after the restore fade.
	/// </summary>
	List<DamageDefines.DAMAGE_SEARCH_INFO>					m_negativePosition;

	//-----------------------------------------------.
	// 初期化.
	//-----------------------------------------------..
	public virtual void Initialize( CHR_INIT_PARAM initParam )
	{
		// -1 is the starting value until SetDamageTransition is called; GetDamageTransition
		// returns it unchanged.
		m_damageTransition = -1;
		
		// The scale is stored only here and read back through GetScale; nothing else in this class
		// changes it.
		m_scale = initParam.scale;

		// マップ座標
		m_mapPosition[0] = (int)initParam.position.x;
		m_mapPosition[1] = (int)initParam.position.z;

		// エフェクトコントローラー
		m_spEffectCtrl = new ChrSpEffectCtrl();
		if(m_spEffectCtrl != null)
		{
			m_spEffectCtrl.Initialize( this );
		}

		// 攻撃力パラメータ
		m_actionProperties = new ChrActionProperties();
		if (m_actionProperties != null)
		{
			m_actionProperties.Initialize();
		}

		// mosionパラメータ
		m_motionProperties = new ChrMotionProperties();
		if (m_motionProperties != null)
		{
			m_motionProperties.Initialize();
		}

		// ステータス
		m_status = new ChrStatus();
		if( m_status != null )
		{
			m_status.Initialize(this);
		}

		// アクション制御
		m_actionCtrl = initParam.chrAction;
		if(m_actionCtrl != null)
		{
			m_actionCtrl.Initialize( this );
		}

		// 操作
		m_operator = initParam.chrOperator;
		if( m_operator != null )
		{
			m_operator.Initialize( this );
		}

		// タクティカルエフェクトコントローラー
		m_tacticalEffectCtrl = new ChrTacticalEffectCtrl();
		if( m_tacticalEffectCtrl != null )
		{
			m_tacticalEffectCtrl.Initialize( this);
		}

		//チキンコントロール
		m_chickenSubModelCtrl = new ChickenSubModelCtrl();
		if(m_chickenSubModelCtrl != null)
		{
			// The chicken sub-model receives the raw initial world position and rotation, not the
			// truncated grid coordinates.
			m_chickenSubModelCtrl.Initialize(this,initParam.position,initParam.rotation);
		}

		// 計算機
		m_chrGameCalculator = new ChrGameCalculator();
		if( m_chrGameCalculator != null )
		{
			m_chrGameCalculator.Initialize( this );
		}

		// グループ
		m_groupType = initParam.groupType;
		// ハンドル.
		m_handle = initParam.handle;

		// ターゲット制御.
		m_targetCtrl = new CharacterTargetCtrl();
		// This must follow the assignment of m_handle, because the target controller is keyed by
		// the handle passed here.
		m_targetCtrl.Initialize( m_handle );

		// イベントマネージャ
		m_eventManager = EventManager.GetInstance();
		// This pairs with the Remove in Destroy; if Destroy is skipped, the event keeps a
		// reference to this character and still calls _OnCharaEnd.
		m_eventManager.onCharaEnd.Add( _OnCharaEnd );

		m_isNegativeParts = false;		// パネルのネガティブエフェクト開始
		m_isPositiveParts = false;		// パネルのネガティブエフェクト終了
		m_negativePosition = null;

		// ターゲットマネージャに登録
		GameManager.GetInstance().GetTargetManager().AddTarget( m_targetCtrl );
	}

	//-----------------------------------------------.
	// 破棄要請確認.
	//-----------------------------------------------.
	public bool IsRequestDestroy()
	{
		// Only reports the flag; this class never destroys itself in response, so whoever polls
		// this must call Destroy.
		return m_isRequestDestroy;
	}

	//-----------------------------------------------.
	// 破棄要請.
	//-----------------------------------------------.
	public void RequestDestroy()
	{
		// Sets a flag only and does no teardown; Disappear uses this after spawning its effect.
		m_isRequestDestroy = true;
	}

	//-----------------------------------------------.
	// 消滅.
	//-----------------------------------------------.
	public virtual void Destroy()
	{
		// イベントマネージャから削除
		m_eventManager.onCharaEnd.Remove( _OnCharaEnd );
		if(m_actionCtrl != null)
		{
			// HP-condition cleanup runs before the model is destroyed.
			m_actionCtrl.GetHpConditionCtrl().OnDestroy();
		}

		// On the base class GetModelCtrl returns null, so this step does nothing unless a subclass
		// supplies a model.
		ChrModelCtrl modelCtrl = GetModelCtrl();
		if(modelCtrl != null)
		{
			modelCtrl.Destroy();
		}

		// A unit created without chrOperator has no manipulator to destroy.
		CharacterOperator chrOperator = GetOperator();
		ChrManipurator chrManip = chrOperator != null ? chrOperator.GetManipurator() : null;
		if(chrManip != null)
		{
			chrManip.Destroy();
		}

		//チキンサブモデル消去
		if(m_chickenSubModelCtrl != null)
		{
			// The chicken sub-model is torn down last; no field is nulled here, so calling Update
			// after Destroy still reaches these controllers.
			m_chickenSubModelCtrl.Destroy();
		}
	}

	//-----------------------------------------------.
	// 更新.
	//-----------------------------------------------.
	public virtual void Update()
	{
		// 操作用の更新
		if(
			( m_operator != null ) &&
			( IsDead() == false )
			)
		{
			// The operator is skipped once the character is dead, while the action, effect and
			// chicken controllers below keep updating every frame. IsDead is only evaluated when
			// an operator exists.
			m_operator.Update();
		}
		// アクション制御
		if(m_actionCtrl != null)
		{
			m_actionCtrl.Update();
		}
		// エフェクトコントロール
		if(m_spEffectCtrl != null)
		{
			m_spEffectCtrl.Update();
		}
		//タクティカルエフェクトコントロール
		if(m_tacticalEffectCtrl != null)
		{
			m_tacticalEffectCtrl.Update();
		}
		//チキンサブモデルコントロール
		if(m_chickenSubModelCtrl != null)
		{
			m_chickenSubModelCtrl.Update();
		}
	}

	//----------------------------------------------------------.
	// ダメージされた.
	//----------------------------------------------------------.
	public virtual void OnDamage( DamageDefines.DAMAGE_INFO info, ref DamageDefines.DAMAGE_RESULT result )
	{
		if(m_actionCtrl != null)
		{
			// The result is passed by ref so the action controller can fill it in for the caller;
			// without an action controller, result is returned untouched.
			m_actionCtrl.OnDamage( info, ref result );
		}
	}

	//----------------------------------------------------------.
	// 敵に攻撃した.
	//----------------------------------------------------------.
	public virtual void OnHitAttack( DamageDefines.DAMAGE_RESULT result )
	{
		var actionCtrl = m_actionCtrl;

		if(actionCtrl != null)
		{
			actionCtrl.OnHitAttack(result);
		}
	}

	//-----------------------------------------------.
	// ボスかどうか.
	//-----------------------------------------------.
	public virtual bool IsBoss()
	{
		return false;
	}

	//////////////////// 共通ステータス(CharacterData に依存しないように) ////////////////////////

	public virtual int GetModelId()
	{
		return 0;
	}

	public float GetScale()
	{
		return m_scale;
	}

	// 3Dモデルがないので仮の高さで暫定対応
	public virtual int GetHeight()
	{
		// Fixed placeholder height used until a subclass supplies one.
		return 120;
	}

	//-------------------------------------------------------.
	// 金の星を獲得した.
	//-------------------------------------------------------.
	public virtual void OnAcquiredGoldStar()
	{
		m_acquiredGoldStarCount++;
	}

	//-------------------------------------------------------.
	// 銀の星を獲得した.
	//-------------------------------------------------------.
	public virtual void OnAcquiredSilverStar( PLAYER_TYPE starsPlayerType )
	{
		// Each star is appended with the player type it came from, and duplicates are kept, so two
		// stars of the same type count as two.
		m_acquiredSilverStars.Add( starsPlayerType );
	}

	//-------------------------------------------------------.
	// ヒーローIDの取得.
	//-------------------------------------------------------.
	public virtual int GetHeroId()
	{
		return 0;
	}

	//-------------------------------------------------------.
	// 敵IDの取得.
	//-------------------------------------------------------.
	public virtual int GetEnemyId()
	{
		return 0;
	}

	//-------------------------------------------------------.
	// ターゲット制御の取得.
	//-------------------------------------------------------.
	public TargetCtrl GetTargetCtrl()
	{
		return m_targetCtrl;
	}

	//-------------------------------------------------------.
	// ダメージに対する変動割合を取得.
	//-------------------------------------------------------.
	public virtual float GetDeflection()
	{
		// 1.0 is the neutral multiplier for the damage variation ratio.
		return 1.0f;
	}

	//-------------------------------------------------------.
	// 命中率の取得.
	//-------------------------------------------------------.
	public virtual int GetHit()
	{
		// The base hit rate is 100; subclasses override it.
		return 100;
	}

	//-------------------------------------------------------.
	// 急所率の取得.
	//-------------------------------------------------------.
	public virtual int GetCritical()
	{
		return 0;
	}

	//-------------------------------------------------------.
	// 回避率の取得.
	//-------------------------------------------------------.
	public virtual int GetAvoid()
	{
		return 0;
	}

	//-------------------------------------------------------.
	// 物理攻撃力の取得.
	//-------------------------------------------------------.
	public virtual int GetPhisicalPower()
	{
		return 0;
	}

	//-------------------------------------------------------.
	// 魔法攻撃力の取得.
	//-------------------------------------------------------.
	public virtual int GetMagicPower()
	{
		return 0;
	}

	//-------------------------------------------------------.
	// 物理防御力の取得.
	//-------------------------------------------------------.
	public virtual int GetPhisicalDefense()
	{
		return 0;
	}

	//-------------------------------------------------------.
	// 魔法防御力の取得.
	//-------------------------------------------------------.
	public virtual int GetMagicDefense()
	{
		return 0;
	}

	//-------------------------------------------------------.
	// 最大HPの取得.
	//-------------------------------------------------------.
	public virtual int GetMaxHp()
	{
		return 0;
	}

	//-------------------------------------------------------.
	// CT軽減値の取得.
	//-------------------------------------------------------.
	public virtual int GetCtDecrease()
	{
		return 0;
	}

	//-------------------------------------------------------.
	// グループタイプの取得.
	//-------------------------------------------------------.
	public DamageDefines.GROUP_TYPE GetGroupType()
	{
		return m_groupType;
	}

	//-------------------------------------------------------.
	// ハンドルの取得.
	//-------------------------------------------------------.
	public int GetChrHandle()
	{
		return m_handle;
	}

	//-------------------------------------------------------.
	// 名前の取得.
	//-------------------------------------------------------.
	public virtual string GetName()
	{
		return string.Empty;
	}

	//-------------------------------------------------------.
	// マップ座標の取得.
	//-------------------------------------------------------.
	public int[] GetMapPosition()
	{
		// A new two-element copy is returned, so callers can change it without moving the
		// character.
		int[] array = new int[] { m_mapPosition[0], m_mapPosition[1] };
		return array;
	}

	//-------------------------------------------------------.
	// マップ座標の設定.
	//-------------------------------------------------------.
	public void SetMapPosition( int[] pos )
	{
		// Stores the caller's array itself rather than a copy, so the array passed in becomes this
		// character's position; it must hold at least two elements (x, y).
		m_mapPosition = pos;
		// 赤くなっているパネルの能力を無効化
		GetActionCtrl().EndPanelEffect();
	}

	//-------------------------------------------------------.
	// アクションコントローラーの取得.
	//-------------------------------------------------------.
	public virtual CharacterActionCtrl GetActionCtrl()
	{
		return m_actionCtrl;
	}

	//-------------------------------------------------------.
	// 操作するオブジェクトの取得
	//-------------------------------------------------------.
	public virtual CharacterOperator GetOperator()
	{
		return m_operator;
	}

	//-------------------------------------------------------.
	// タクティカルエフェクトコントローラーの取得.
	//-------------------------------------------------------.
	public virtual ChrTacticalEffectCtrl GetTacticalEffectCtrl()
	{
		return m_tacticalEffectCtrl;
	}

	//-------------------------------------------------------.
	// 3Dモデルコントローラの取得
	//-------------------------------------------------------.
	public virtual ChrModelCtrl GetModelCtrl()
	{
		return null;
	}

	//-------------------------------------------------------.
	// アニメーションパラメータの取得
	//-------------------------------------------------------.
	public virtual ChrAnimParam GetAnimParam()
	{
		return null;
	}

	//-------------------------------------------------------.
	// ステータスマネージメントの取得.
	//-------------------------------------------------------.
	public virtual ChrStatus GetStatus()
	{
		return m_status;
	}

	//-------------------------------------------------------.
	// SP効果コントロールの取得.
	//-------------------------------------------------------.
	public ChrSpEffectCtrl GetSpEffectCtrl()
	{
		return m_spEffectCtrl;
	}

	//-------------------------------------------------------.
	// アクションのステータスの取得.
	//-------------------------------------------------------.
	public virtual ChrActionProperties GetActionProperties()
	{
		return m_actionProperties;
	}

	//-------------------------------------------------------.
	// モーションのステータスの取得.
	//-------------------------------------------------------.
	public virtual ChrMotionProperties GetMotionProperties()
	{
		return m_motionProperties;
	}

	//-------------------------------------------------------.
	// 計算機の取得.
	//-------------------------------------------------------.
	public virtual ChrGameCalculator GetGameCalculator()
	{
		return m_chrGameCalculator;
	}

	//-------------------------------------------------------.
	// プレイヤータイプの取得.
	//-------------------------------------------------------.
	public virtual PLAYER_TYPE GetPlayerType()
	{
		// NONE on the base class, which also makes IsCharm compare NONE with NONE.
		return PLAYER_TYPE.PLAYER_TYPE_NONE;
	}
	//-------------------------------------------------------.
	//本来のプレイヤータイプの取得.取得.
	//-------------------------------------------------------.
	public virtual PLAYER_TYPE GetOriginPlayerType()
	{
		return PLAYER_TYPE.PLAYER_TYPE_NONE;
	}

	//-------------------------------------------------------.
	// 設定.
	//-------------------------------------------------------.
	public void SetOverridePlayerType( PLAYER_TYPE type )
	{
		m_overridePlayerType = type;
	}

	//-------------------------------------------------------.
	// 取得.
	//-------------------------------------------------------.
	public PLAYER_TYPE GetOverridePlayerType()
	{
		return m_overridePlayerType;
	}

	//-------------------------------------------------------.
	// ヒーロータイプの取得.
	//-------------------------------------------------------.
	public virtual HERO_TYPE GetHeroType()
	{
		return HERO_TYPE.HERO_TYPE_NONE;
	}

	//-------------------------------------------------------.
	// ワールド座標の取得.
	//-------------------------------------------------------.
	public virtual Vector3 GetPosition()
	{
		return Vector3.zero;
	}
	public virtual void SetPosition(Vector3 pos)
	{
		// Position and rotation setters only move the chicken sub-model, while the getters above
		// return fixed defaults; a subclass must override both sides for a real model.
		m_chickenSubModelCtrl.SetPosition(pos);
	}
	
	//ワールド回転の取得
	public virtual Quaternion GetQuaternion()
	{
		return Quaternion.identity;
	}
	public virtual void SetQuaternion(Quaternion quat)
	{
		m_chickenSubModelCtrl.SetQuaternion(quat);
	}

	//-------------------------------------------------------.
	// スキルパラメータの取得.
	//-------------------------------------------------------.
	public virtual ActionSkillParam GetSkillParam( SKILL_TYPE type )
	{
		return null;
	}

	//-------------------------------------------------------.
	// 性格IDの取得.
	//-------------------------------------------------------.
	public virtual int GetPersonalityId()
	{
		return -1;
	}

	//-------------------------------------------------------.
	// ヒーロー攻撃不可メッセージ発声首率の取得.
	//-------------------------------------------------------.
	public virtual int GetHeroMissionDissableRate()
	{
		return 0;
	}

	//-------------------------------------------------------.
	// 死亡しているか.
	//-------------------------------------------------------.
	public virtual bool IsDead()
	{
		var deadActionCtrl = GetActionCtrl().GetDeadActionCtrl();
		// Death state lives in the dead-action controller; there is no HP check here.
		return deadActionCtrl.IsDead();
	}

	//-------------------------------------------------------.
	// 性別の取得.
	//-------------------------------------------------------.
	public virtual SEX_TYPE GetSex()
	{
		return SEX_TYPE.SEX_TYPE_MALE;
	}

	//-------------------------------------------------------.
	// 行動出来ない状態であるか?
	//-------------------------------------------------------.
	public bool IsActionNot()
	{
		// 条件.
		var conditionCtrl = GetActionCtrl().GetConditionCtrl();

		// スタン, 超スタン, 睡眠、ハリケーン、氷結のみ
		if(
			( conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_STUN )     != false ) ||
			( conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_STUN ) != false ) ||
			( conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SLEEP )    != false ) ||
			( conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_GUST )     != false ) ||
			( conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_FREEZE ) != false )
		  )
		{
			return true;
		}

		return false;
	}

	//-------------------------------------------------------.
	// 復活
	//-------------------------------------------------------.
	public virtual void Reborn( float hpRate = 1, bool effect = true)
	{
		var deadAction = GetActionCtrl().GetDeadActionCtrl();
		// hpRate defaults to 1 and effect to true; both are passed straight to the dead-action
		// controller.
		deadAction.Reborn(hpRate, effect);

		// 復活時のイベントを発火
		ActionUtility.Calls<CharacterCtrl>(EventManager.GetInstance().onRivived, this);
	}

	//-------------------------------------------------------.
	// オペレーターを変更する
	//-------------------------------------------------------.
	public void ChangeOperator( CharacterOperator chrOperator )
	{
		// The previous operator is dropped without any call on it, and the new one is initialized
		// with this character; passing null throws on the next line.
		m_operator = chrOperator;
		m_operator.Initialize( this );
	}

	/// <summary>
	/// Empty on the base class.
	/// </summary>
	public virtual void ReturnOperator()
	{

	}

	//-------------------------------------------------------.
	//オペレーターを変更する(チキン用)
	//-------------------------------------------------------.
	public virtual void ToggleChicken( bool isChangeChicken )
	{
		// Visibility is set before the chicken toggle itself, both with the same flag.
		m_chickenSubModelCtrl.SetVisibleOnlySkin(isChangeChicken);
		m_chickenSubModelCtrl.ToggleChicken(isChangeChicken);
	}
	//-------------------------------------------------------.
	// チキンサブモデルの取得
	//-------------------------------------------------------.
	public ChickenSubModelCtrl GetChickenSubModelCtrl()
	{
		return m_chickenSubModelCtrl;
	}


	//-------------------------------------------------------.
	// 獲得した金の星数を取得.
	//-------------------------------------------------------.
	public int GetAcquiredGoldStarCount()
	{
		return m_acquiredGoldStarCount;
	}

	//-------------------------------------------------------.
	// 獲得した銀の星数を取得.
	//-------------------------------------------------------.
	public int GetAcquiredSilverStarCount()
	{
		// Counts entries in the silver list, so each acquisition counts once.
		return GetAcquiredSilverStars().Count;
	}

	//-------------------------------------------------------.
	// 獲得した銀の星リストを取得.
	//-------------------------------------------------------.
	public List<PLAYER_TYPE> GetAcquiredSilverStars()
	{
		// Returns the live list, not a copy; adding to it changes the counts reported by this
		// class.
		return m_acquiredSilverStars;
	}

	//-------------------------------------------------------.
	// 獲得した星数を取得.
	//-------------------------------------------------------.
	public int GetAcquiredStarCount()
	{
		// Total equals gold plus silver; for example 2 gold and 3 silver stars give 5.
		return m_acquiredGoldStarCount + GetAcquiredSilverStarCount();
	}

	//-------------------------------------------------------.
	// 卵を産む.
	//-------------------------------------------------------.
	public virtual void MakeEgg( EGG_TYPE type, ChickenParam param )
	{

	}

	//-------------------------------------------------------.
	// 卵制御リストの取得.
	//-------------------------------------------------------.
	public virtual List<ChickenMakeEggCtrl> GetEggCtrlList()
	{
		// The base class has no eggs: the list is null, any handle gives null, and IsFinishAllEgg
		// reports true.
		return null;
	}

	//-------------------------------------------------------.
	// 卵制御の取得.
	//-------------------------------------------------------.
	public virtual ChickenMakeEggCtrl GetEggCtrl( int handle )
	{
		return null;
	}

	//-------------------------------------------------------.
	// すべての卵が完了したか.
	//-------------------------------------------------------.
	public virtual bool IsFinishAllEgg()
	{
		return true;
	}

	//-------------------------------------------------------.
	// 卵をすべて消費.
	//-------------------------------------------------------.
	public virtual void DestroyAllEgg()
	{

	}

	//-------------------------------------------------------.
	// チキン化リクエスト.
	//-------------------------------------------------------.
	public virtual void GrillChicken( int chrHandle )
	{

	}

	//-------------------------------------------------------.
	// 逃げる.
	//-------------------------------------------------------.
	public virtual void RunAway()
	{

	}

	//-------------------------------------------------------.
	// 逃げる状態であるか.
	//-------------------------------------------------------.
	public virtual bool IsRunAway()
	{
		return false;
	}

	//-------------------------------------------------------.
	// パッシブを有効にする.
	//-------------------------------------------------------.
	public virtual void EnablePassive()
	{

	}

	//-------------------------------------------------------.
	// パッシブを無効にする.
	//-------------------------------------------------------.
	public virtual void DisablePassive()
	{

	}

	//-------------------------------------------------------.
	// チキンが退出するまでのターンを取得.
	//-------------------------------------------------------.
	public virtual int GetChickenExitTurn()
	{
		// -1 is the base value for characters with no chicken exit turn.
		return -1;
	}

	//-------------------------------------------------------.
	// 敵のパラメータを取得.
	//-------------------------------------------------------.
	public virtual EnemyParam GetEnemyParam()
	{
		return null;
	}

	//-------------------------------------------------------.
	// 壊れたパーツIDを取得.
	//-------------------------------------------------------.
	public virtual int GetPartsId()
	{
		return 0;
	}
	//-------------------------------------------------------.
	// コライダーポジションを取得.
	//-------------------------------------------------------.
	public virtual List<Vector2> GetColliderPositionList()
	{
		// Returns a fresh empty list, not null, so callers can iterate it without a check.
		return new List<Vector2>();
	}
	//-------------------------------------------------------.
	// ダメージ時などのボイス再生リクエスト.
	//-------------------------------------------------------.
	public virtual void RequestAttackVoice( VOICE_TYPE voiceType )
	{

	}

	//-------------------------------------------------------.
	// チャラが終了した.
	//-------------------------------------------------------.
	protected virtual void _OnCharaEnd( ChrStateCtrl chrStateCtrl )
	{
		// Runs on each character-end event through the subscription made in Initialize, and clears
		// any pending attack-voice request.
		m_isRequestAttackVoice = false;
	}

	//死亡時の座標（回転は0固定）
	public virtual Vector3 GetRegularPosition()
	{
		// The grid x and y map to world x and z, with y taken from the active map's height at that
		// cell; for example cell (3,5) becomes (3, height, 5).
		DungeonMapManager	mapManager		=	GameManager.GetInstance().GetDungeonMapManager();
		DungeonMapCtrl		mapCtrl			=	mapManager.GetActiveMap();

		int[]	mapPosition		=	GetMapPosition();
		float	posHeight		=	mapCtrl.GetMapPostionHeight( mapPosition[0], mapPosition[1] );

		return new Vector3( (float)mapPosition[0], posHeight, (float)mapPosition[1] );
	}

	public virtual int GetDamageTransition()
	{
		return m_damageTransition;
	}

	public virtual void SetDamageTransition( int damageTransition )
	{
		m_damageTransition = damageTransition;
	}

	public bool HasInstruction()
	{
		// True only when the operator is a HeroOperator with an AI manipulator whose AI holds an
		// instruction; every other operator type gives false.
		var chrOpe = GetOperator() as HeroOperator;

		if(chrOpe != null)
		{
			var manip = chrOpe.GetManipurator() as ChrAiManipurator;

			if(manip != null)
			{
				var ai = manip.GetChrAI();

				return ai.HasInstruction();
			}
		}

		return false;
	}

	//移動はオート限定
	public void MoveInstruct(int[] destination)
	{
		int[] my = GetMapPosition();
		// Targeting the current cell sets the immobility flag instead of queuing a move; for
		// example, from (4,2) to (4,2) only the flag is set.
		if(destination[0] == my[0] && destination[1] == my[1])
		{
			GetActionProperties().FlagSet(CharacterDefine.FLAG_TYPE.FLAG_IS_IMMOBILITY, true);
			return;
		}
		// A move is queued only for a HeroOperator driven by an AI manipulator; otherwise the call
		// does nothing.
		var chrOpe = GetOperator() as HeroOperator;
		if(chrOpe != null)
		{
			var manip = chrOpe.GetManipurator() as ChrAiManipurator;

			if(manip != null)
			{
				var ai = manip.GetChrAI();

				ai.AddMoveInstruction(destination);
			}
		}
	}

	public void AddAction(ChrActionNode actionNode)
	{
		ChrStateCtrl chrStateCtrl = GetActionCtrl().GetStateCtrl();
		// Nothing is queued if the action controller has no state controller.
		if(chrStateCtrl != null)
		{
			chrStateCtrl.AddAction(actionNode);
		}
	}

	//追加入力があるか
	public bool HasReservedAction()
	{
		ChrStateCtrl chrStateCtrl = GetActionCtrl().GetStateCtrl();
		if(chrStateCtrl == null)
		{
			return false;
		}
		return chrStateCtrl.HasReservedAction();
	}

	/// <summary>
	/// true:スキル起因のパネル変化
	/// </summary>
	/// <returns></returns>
	public bool GetIsNegativeParts()
	{
		// True from SkillSetNegativeParts until the restore fade ends.
		return m_isNegativeParts;
	}

	/// <summary>
	/// 負のパネル呪縛開始
	/// </summary>
	public void SkillSetNegativeParts(List<DamageDefines.DAMAGE_SEARCH_INFO> pos)
	{
		// Positive is cleared so that a later restore request is accepted even if one ran before.
		m_isNegativeParts = true;
		m_isPositiveParts = false;
		m_negativePosition = pos;

		// コルーチン管理クラス
		var coroutineManager = GameManager.GetInstance().GetCoroutineManager();
		// The fade runs through the game's coroutine manager, because this class is not a
		// MonoBehaviour and cannot start coroutines itself.
		coroutineManager.Coroutine(_SkillSetNegativeParts(pos));
	}

	IEnumerator _SkillSetNegativeParts(List<DamageDefines.DAMAGE_SEARCH_INFO> pos)
	{
		// ダンジョン
		DungeonMapCtrl activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		// キャラマネージャ
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		// オブジェクトマネージャ
		DungeonMapObjectManager objectManager = GameManager.GetInstance().GetDungeonMapObjectManager();

		// 色を暗くして背景透過度を上げる	#3f3f3f
		var r_end = (float)(int.Parse("3f", System.Globalization.NumberStyles.HexNumber)) / 255f;
		var g_end = (float)(int.Parse("3f", System.Globalization.NumberStyles.HexNumber)) / 255f;
		var b_end = (float)(int.Parse("3f", System.Globalization.NumberStyles.HexNumber)) / 255f;
		Color colorVal = new Color(r_end, g_end, b_end);
		float bg_alpha = 1f;

		float duration =  0.3f;
		// val goes from 0 to 1 over duration seconds; for example, at deltaTime 1/60 it rises by
		// about 0.056 a frame and reaches 1 after about 18 frames. Mathf.Lerp clamps, so the
		// overshoot on the last frame lands exactly on the end colour.
		float val = duration > 0.0f ? 0.0f : 1.0f;
		while(val < 1f)
		{
			val += Time.deltaTime / duration;

			float r = Mathf.Lerp( 1f, r_end, val);
			float g = Mathf.Lerp( 1f, g_end, val);
			float b = Mathf.Lerp( 1f, b_end, val);
			// 受け取った値
			colorVal = new Color(r, g, b);
			bg_alpha = Mathf.Lerp(1f, 0.5f, val);

			// パネル
			foreach(var pp in activeMap.GetPartsList())
			{
				pp.ChangeColor(colorVal);
			}

			// 壁パネル
			foreach(var pp in activeMap.GetWallList())
			{
				pp.SetColor(colorVal);
			}

			// 開かずの扉
			foreach(var pp in activeMap.GetLightWallInfoList())
			{
				pp.lightWallMapParts.SetColor(colorVal);
			}

			// オブジェクト
			foreach(var pp in objectManager.GetObjectList())
			{
				pp.SetColor(colorVal);
			}

			// With an empty pos list, characters, affected panels and the background are left
			// unchanged; only the map and objects darken.
			if(pos.Count > 0)
			{
				// エネミー
				var enemy = chrManager.GetEnemyCtrlList();
				foreach(var chr in enemy)
				{
					// Dead characters and this character itself are excluded, so the caster keeps
					// its colour.
					if(!chr.IsDead() && chr.GetChrHandle() != GetChrHandle())
					{
						chr.GetModelCtrl().SetColor(colorVal);
					}
				}
				// ヒーロー
				var hero = chrManager.GetAllHeroList();
				foreach(var chr in hero)
				{
					if(!chr.IsDead() && chr.GetChrHandle() != GetChrHandle())
					{
						chr.GetModelCtrl().SetColor(colorVal);
					}
				}
				// 影響のあるパネルを一覧で表示
				foreach(var info in pos)
				{
					var p = info.pos;
					// パネル情報
					var panel = activeMap.GetMapParts(p[0], p[1]);
					if(panel == null)
						continue;

					// 色を戻す
					((Component)panel.GetComponent()).gameObject.GetComponent<Renderer>().material.color = Color.white;
					// 対象キャラ
					var chr = chrManager.GetCharacterByPosition(p[0], p[1]);
					if(chr != null)
					{
						// ALL restores any character on the cell, ENEMY only one whose origin
						// player type differs from this character's, and FRIENDLY only one whose
						// type matches; other hit types leave the character dimmed.
						switch (info.damageHitType)
						{
							case DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_ALL:
							chr.GetModelCtrl().SetColor(Color.white);
							break;
							case DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_ENEMY:
							if(chr.GetOriginPlayerType() != GetOriginPlayerType())
							{
								chr.GetModelCtrl().SetColor(Color.white);
							}
							break;
							case DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_FRIENDLY:
							if(chr.GetOriginPlayerType() == GetOriginPlayerType())
							{
								chr.GetModelCtrl().SetColor(Color.white);
							}
							break;
						}
					}
					// 対象オブジェクトがあれば色を戻す
					var obj = objectManager.GetObjectByPosition(p[0], p[1]);
					// Only treasure boxes on affected cells are restored; other objects stay
					// dimmed.
					if(obj != null && obj is TreasureBoxObjectCtrl)
					{
						obj.SetColor(Color.white);
					}
				}

				// 背景探す
				var backGroundObject = GameObject.Find("BackGround");
				if(backGroundObject != null)
				{
					// テクスチャ探す
					var bgTexObj = backGroundObject.FindDeep("Texture");
					if(bgTexObj != null)
					{
						var texture = bgTexObj.GetComponent<UITexture>();
						if(texture != null)
						{
							// The background texture alpha follows the same fade, from 1 down to
							// 0.5.
							texture.alpha = bg_alpha;
						}
					}
				}
			}
			// ここで抜ける
			if (val >= 1.0f)
				break;
			yield return null;
		}
	}

	/// <summary>
	/// 負のパネル呪縛終了
	/// RestSkillSetNegativeParts
	/// </summary>
	public void SkillSetPositiveParts()
	{
		// Restores the panels remembered from the last negative call.
		SkillSetPositiveParts(m_negativePosition);
	}

	public void SkillSetPositiveParts(List<DamageDefines.DAMAGE_SEARCH_INFO> pos)
	{
		// A restore only starts while a negative effect is active and no restore fade is already
		// running; extra calls during the fade return here.
		if(!m_isNegativeParts)
			return;

		if(m_isPositiveParts)
			return;

		m_isPositiveParts = true;

		// コルーチン管理クラス
		var coroutineManager = GameManager.GetInstance().GetCoroutineManager();
		coroutineManager.Coroutine(_SkillSetPositiveParts(pos));
	}
	public IEnumerator _SkillSetPositiveParts(List<DamageDefines.DAMAGE_SEARCH_INFO> pos)
	{
		// ダンジョン
		DungeonMapCtrl activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		// キャラマネージャ
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		// オブジェクトマネージャ
		DungeonMapObjectManager objectManager = GameManager.GetInstance().GetDungeonMapObjectManager();

		// The fade starts from the same 63/255 grey that the negative fade ends on.
		var r_st = (float)(int.Parse("3f", System.Globalization.NumberStyles.HexNumber)) / 255f;
		var g_st = (float)(int.Parse("3f", System.Globalization.NumberStyles.HexNumber)) / 255f;
		var b_st = (float)(int.Parse("3f", System.Globalization.NumberStyles.HexNumber)) / 255f;
		Color colorVal = new Color(r_st, g_st, b_st);
		float bg_alpha = 1f;

		float duration =  0.3f;
		float val = duration > 0.0f ? 0.0f : 1.0f;
		while(val < 1f)
		{
			val += Time.deltaTime / duration;

			float r = Mathf.Lerp(r_st, 1f, val);
			float g = Mathf.Lerp(g_st, 1f, val);
			float b = Mathf.Lerp(b_st, 1f, val);
			bg_alpha = Mathf.Lerp(0.5f, 1f, val);

			// 受け取った値
			colorVal = new Color(r, g, b);

			// パネル
			foreach(var pp in activeMap.GetPartsList())
			{
				var ppPos = pp.GetPosition();
				// Panels listed in pos are set to white on every frame, while the others fade from
				// grey toward white; both reach white at val 1.
				bool isPos = pos.Exists(a => a.pos[0].Equals(ppPos[0]) && a.pos[1].Equals(ppPos[1]));
				pp.ChangeColor(isPos ? Color.white : colorVal);
			}

			// 壁パネル
			foreach(var pp in activeMap.GetWallList())
			{
				pp.SetColor(colorVal);
			}

			// 開かずの扉
			foreach(var pp in activeMap.GetLightWallInfoList())
			{
				pp.lightWallMapParts.SetColor(colorVal);
			}

			// オブジェクト
			foreach(var pp in objectManager.GetObjectList())
			{
				pp.SetColor(colorVal);
			}

			// エネミー
			var enemy = chrManager.GetEnemyCtrlList();
			foreach(var chr in enemy)
			{
				var chrPos = chr.GetMapPosition();
				// Enemies standing on an affected cell are shown white at once; heroes below all
				// follow the fading colour.
				bool isPos = pos.Exists(a => a.pos[0].Equals(chrPos[0]) && a.pos[1].Equals(chrPos[1]));
				if(!chr.IsDead() && chr.GetChrHandle() != GetChrHandle())
				{
					chr.GetModelCtrl().SetColor(isPos ? Color.white : colorVal);
				}
			}
			// ヒーロー
			var hero = chrManager.GetAllHeroList();
			foreach(var chr in hero)
			{
				if(!chr.IsDead() && chr.GetChrHandle() != GetChrHandle())
				{
					// Unlike enemies, heroes are not checked against pos here; the per-cell loop
					// below then whitens any that the hit type selects.
					chr.GetModelCtrl().SetColor(colorVal);
				}
			}
			// 影響のあるパネルを一覧で表示
			foreach(var info in pos)
			{
				var p = info.pos;
				// パネル情報
				var panel = activeMap.GetMapParts(p[0], p[1]);
				if(panel == null)
					continue;

				// 色を戻す
				((Component)panel.GetComponent()).gameObject.GetComponent<Renderer>().material.color = Color.white;
				// 対象キャラ
				var chr = chrManager.GetCharacterByPosition(p[0], p[1]);
				if(chr != null)
				{
					switch (info.damageHitType)
					{
						case DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_ALL:
							chr.GetModelCtrl().SetColor(Color.white);
						break;
						case DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_ENEMY:
							if(chr.GetOriginPlayerType() != GetOriginPlayerType())
							{
								chr.GetModelCtrl().SetColor(Color.white);
							}
						break;
						case DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_FRIENDLY:
							if(chr.GetOriginPlayerType() == GetOriginPlayerType())
							{
								chr.GetModelCtrl().SetColor(Color.white);
							}
						break;
					}
				}
				// 対象オブジェクトがあれば色を戻す
				var obj = objectManager.GetObjectByPosition(p[0], p[1]);
				if(obj != null && obj is TreasureBoxObjectCtrl)
				{
					obj.SetColor(Color.white);
				}
			}

			// 背景探す
			var backGroundObject = GameObject.Find("BackGround");
			if(backGroundObject != null)
			{
				// テクスチャ探す
				var bgTexObj = backGroundObject.FindDeep("Texture");
				if(bgTexObj != null)
				{
					var texture = bgTexObj.GetComponent<UITexture>();
					if(texture != null)
					{
						texture.alpha = bg_alpha;
					}
				}
			}

			if (val >= 1.0f)
				break;
			yield return null;
		}
		// The state is reset only after the fade finishes, so a new negative call during the
		// restore is overwritten here.
		m_isNegativeParts = false;
		m_isPositiveParts = false;
		m_negativePosition = null;
	}

	//消滅エフェクト再生
	public void Disappear()
	{
		// Throws if no model controller exists, which is always the case on the base class, where
		// GetModelCtrl returns null.
		Vector3 position = GetModelCtrl().GetPosition();
		SfxDefines.SFX_INIT_PARAM sfxInitParam = new SfxDefines.SFX_INIT_PARAM();
		sfxInitParam.sfxId = 35140;
		sfxInitParam.pos = new Vector3(position[0],position[1],position[2]);
		SfxManager sfxManager = SfxManager.GetInstance();
		sfxManager.GenerateSfx(sfxInitParam);
		// Destruction is only requested; the model stays until Destroy is called by whoever polls
		// IsRequestDestroy.
		RequestDestroy();
	}

	//魅了のアイコン
	public bool IsCharm()
	{
		//敵味方判定ではない
		if(m_overridePlayerType != PLAYER_TYPE.PLAYER_TYPE_NONE)
		{
			return true;
		}
		
		//魅了フラグ
		if(GetPlayerType() != GetOriginPlayerType())
		{
			return true;
		}
		return false;
	}

	//指定IDリストのキャラのうち、引数の最も近い個体を返す
	public CharacterCtrl GetMinDistanceChara(params int[] handles)
	{
		CharacterManager manager = GameManager.GetInstance().GetCharacterManager();

		List<CharacterCtrl> chars = new List<CharacterCtrl>();
		// Handles with no matching character are skipped silently.
		foreach(int handle in handles)
		{
			var chr = manager.GetCharacterByHandle(handle);
			if(chr != null)
			{
				chars.Add(chr);
			}
		}
		// Characters are ordered by map distance from this character, and the nearest is returned,
		// with ties kept in the order of the handles passed. If no handle resolves, First throws
		// InvalidOperationException.
		return chars.OrderBy((c) =>
		                     {
			            return MapUtilities.MapUtility.GetDistance(GetMapPosition(), c.GetMapPosition());
		                     }).First();
	}
}
