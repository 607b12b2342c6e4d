//--------------------------------------------
// キャラクター行動状態コントローラ
//--------------------------------------------

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BattleDefine;
using DungeonMapDefine;
using CharacterDefine;
using SfxDefines;
using SpEffectDefine;
using ConditionDefine;
using ChrUtilities;

/// <summary>
/// Runs one hero's turn as phase overrides on ChrStateCtrl, which pass the chosen action along
/// through shared fields. Start ticks skill cooldowns and lets the manipulator think; WaitInput
/// turns its input, or a reserved move node, into m_actionType; BeginAction starts the walk, item
/// use or skill that it names; WaitAction polls movement and motion until m_isEndAction is set;
/// FinishAction closes the action and grants SP. _SetupSkillAction records the skill and target,
/// and the effect methods later read them and emit one damage order group per call. A skill with
/// cant_count above zero enters CANT_WAIT and is replayed and counted down on later turns.
/// </summary>
public class HeroStateCtrl : ChrStateCtrl
{
	private CharacterCtrl m_owner						    = null;		//!< 保持しているキャラクター
	/// <summary>
	/// The action being carried out this turn. WaitInput or CallAction sets it, and BeginAction,
	/// WaitAction and FinishAction switch on it. Start, FinishAction and End put it back to NONE.
	/// </summary>
	private CHR_ACTION_TYPE m_actionType					= CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
	/// <summary>
	/// Copy of m_actionType taken in BeginAction. It is replaced there when a queued
	/// m_requestAction is consumed, and SetPrevAction can also write it.
	/// </summary>
	private CHR_ACTION_TYPE m_prevActionType				= CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
	/// <summary>
	/// CANT_WAIT while a skill with a positive cant_count is charging: Start returns early, and
	/// WaitInput replays m_skillActionType instead of reading input. _SetupSkillAction,
	/// TriggerPlayActionAnimation and CancelCant set it back to NONE.
	/// </summary>
	private CHR_CANT_STATE m_cantState						= CHR_CANT_STATE.CHR_CANT_STATE_NONE;
	private HeroCutInCtrl m_cutInCtrl						= null;
    private ActionSkillParam m_skillParam                   = null;         //!< 実行スキル
	/// <summary>
	/// Remaining charge count. _SetupSkillAction copies cant_count into it, and each later
	/// BeginAction for an attack or skill takes one off; the skill fires on the call that brings it
	/// to zero. With cant_count 2, the first turn sets 2, the next turn leaves 1, and the turn
	/// after that reaches 0 and fires.
	/// </summary>
	private int m_cantCount						            = 0;			//!< 待機数
	/// <summary>
	/// Skill action recorded by _SetupSkillAction. WaitInput replays it during CANT_WAIT and
	/// _IsSkillKindDecision checks it, while the effect methods and CancelCant clear it to NONE.
	/// </summary>
	private CHR_ACTION_TYPE m_skillActionType				= CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;	//!< 実行スキルアクション
	/// <summary>
	/// Target cell captured at skill setup; GetActionSkillPosList computes the affected cells from
	/// it together with m_skillParam.
	/// </summary>
	private int[] m_targetPos                               = null;			//!< 実行スキル位置
	/// <summary>
	/// Handle of the manipulator's target character at setup, or -1 when there was none;
	/// _SkillActionEffect looks the character up again by this handle.
	/// </summary>
	private int			m_targetChrHandle					= -1;			//!< ターゲットキャラハンドル
	/// <summary>
	/// Cleared by BeginAction and set by WaitAction or SetActionEnd; WaitAction and IsEndAction
	/// report it.
	/// </summary>
	private bool			m_isEndAction					= false;		//!< アクション完了
    private bool            m_isStateEnd                    = false;        //!< 状態終了
	/// <summary>
	/// Number of damage order groups already emitted for the current action. Each skill or item
	/// effect call uses the current value as its group index and then adds one. Initialize and
	/// BeginAction reset it to 0, and FinishAction runs an item effect itself only while it is
	/// still 0.
	/// </summary>
	private int			m_damageOrder					= 0;			//!< ダメージ順序
	/// <summary>
	/// WaitInput sets it when a non-enemy hero has produced no input yet, and clears it once input
	/// arrives.
	/// </summary>
	private bool			m_isBeginTurn					= false;		//!< ターン始めかどうか
	/// <summary>
	/// SP earned by the current action: 40 for moves, idle and non-SP attacks, and 0 for the SP
	/// skill. FinishAction adds it to the status and resets it to 0 once the multiple act is
	/// finished.
	/// </summary>
	private int			m_addSpValue					= 0;			//!< 加算SP値

	//第二波用
	private bool			m_isReservedAction				= false;        //!< ターン終了前に予約してあったかどうか
	private ChrActionNode	m_chrActionNode					= null;			//!< 今走行状態のAction

	// スキルカットイン用コールバック用
	public List<Action<HeroStateCtrl>>	onEndAction			= new List<Action<HeroStateCtrl>>();

	//--------------------------------------------
	// コンストラクタ
	//--------------------------------------------
	public HeroStateCtrl()
	{
	}

	//--------------------------------------------
	// 初期化
	//--------------------------------------------
	public override void Initialize( CharacterCtrl owner )
	{
		// The cut-in controller is created only here, bound to the same owner, so GetCutInCtrl and
		// End work with this hero's cut-ins.
		m_owner     = owner;
		m_cutInCtrl = new HeroCutInCtrl();
		if( m_cutInCtrl != null ) {
			m_cutInCtrl.Initialize( owner );
		}
		m_damageOrder = 0;
	}

	//--------------------------------------------
	// カットイン取得
	//--------------------------------------------
	public override HeroCutInCtrl GetCutInCtrl()
	{
		return m_cutInCtrl;
	}

	//--------------------------------------------
	// キャラクターコントローラの取得
	//--------------------------------------------
	public override CharacterCtrl GetCharacterCtrl()
	{
		return m_owner;
	}

	//--------------------------------------------
	// 更新
	//--------------------------------------------
	public override void Update()
	{
	}

	//--------------------------------------------
	// アクション終了セット
	//--------------------------------------------
	public override void SetActionEnd( bool actionEnd )
	{
		// Forces completion. WaitAction returns m_isEndAction, so a poll after this call ends the
		// action unless BeginAction has cleared the flag in between.
		m_isEndAction = true;
	}

	//--------------------------------------------
	// 開始
	//--------------------------------------------
	public override bool Start()
	{
		base.Start();
		CameraManager cameraManager         = GameManager.GetInstance().GetCameraManager();
		BattleStateManager battleState      = GameManager.GetInstance().GetBattleStateManager();
		GameBattleData battleData           = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		EventManager c_eventMgr             = EventManager.GetInstance();
		ChrStatus status                    = m_owner.GetStatus();
		DamageManager c_damageMgr           = GameManager.GetInstance().GetDamageManager();
		// カメラの行動キャラクタを設定
		cameraManager.SetTarget( m_owner.GetTargetCtrl() );

		// アクションの取得
		c_damageMgr.ClearHitInfo();
		// The skill cooldown and remaining-turn counters tick only when GetMultipleActCount() is
		// zero, so calls made while that count is non-zero do not decrement them again.
		if (GetMultipleActCount() == 0) {
			// SpecialAbilityCount
			status.DecrementSkillCtCount();
			status.DecrementSkillRemainTurn();
		}
		// ターン前イベント
		ActionUtility.Calls( c_eventMgr.onPostBeginTurn, m_owner.GetChrHandle() );
		// アクター
		if( battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON && IsFinishMultipleAct() ) {
			// In dungeon battles the camera focus event is queued only when IsFinishMultipleAct()
			// is true.
			EventNode_FocusCharacter focusCharacterNode	= new EventNode_FocusCharacter();
			focusCharacterNode.SetChrHandle( m_owner.GetChrHandle() );
			battleState.AddEvent( focusCharacterNode );
		}
		// ターン表示
		if (battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON) {
			// The turn-start banner is a one-shot. After EventNode_PlayerTurnStart is queued, the
			// battle state's flag is cleared, so later heroes starting in the same pass queue
			// nothing.
			if (battleState.IsStartTurnEffect()) {
				if (battleState.GetStartTurnEffect() == GameDefines.TURN_HAVE.TURN_HAVE_PLAYER) {
					EventNode_PlayerTurnStart node = new EventNode_PlayerTurnStart();
					battleState.AddEvent(node);
					battleState.SetIsStartTurnEffect(false);
				} else if (battleState.GetStartTurnEffect() == GameDefines.TURN_HAVE.TURN_HAVE_ENEMY) {
					EventNode_PlayerTurnStart node = new EventNode_PlayerTurnStart();
					battleState.AddEvent(node);
					battleState.SetIsStartTurnEffect(false);
				}
			}
		}

		// アクションタイプ
		m_actionType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
		// A charging skill skips thinking, the turn HUD and onPostHeroStart. m_actionType has just
		// been reset to NONE, and WaitInput restores it from m_skillActionType. m_isStateEnd is
		// left unchanged on this path.
		if (m_cantState == CHR_CANT_STATE.CHR_CANT_STATE_CANT_WAIT) {
			return true;
		}

		// 第二波予約ターンの場合 予約されているアクションがあるかどうか.
		m_isReservedAction = m_owner.HasInstruction();

		// 思考
		if( m_owner != null && m_owner.GetOperator() != null && m_owner.GetOperator().GetManipurator() != null ) {
			// Thinking runs only when the owner, operator and manipulator all exist. The target
			// position and input type that WaitObjectInput, WaitInput and the skill setup read
			// come from this same manipulator.
			m_owner.GetOperator().GetManipurator().Thinking();
		}
		// ターンHUD表示
		m_owner.GetActionCtrl().GetHpConditionCtrl().SetVisibleTurnHud(true);

		// Listeners of onPostHeroStart are called after the turn HUD is shown.
		ActionUtility.Calls( EventManager.GetInstance().onPostHeroStart );

		// Cleared only on the normal path; End sets it back to true and IsStateEnd reports it.
		m_isStateEnd = false;

		return true;
	}

	//--------------------------------------------
	// オブジェクト入力待ち
	//--------------------------------------------
	public override bool WaitObjectInput()
	{
		base.WaitObjectInput();
		// The flash is requested on every poll, not just the first.
		m_owner.GetActionCtrl().RequestFlash();

		CharacterOperator op = m_owner.GetOperator();
		if( op == null ) {
			return false;
		}

		ChrManipurator manip = op.GetManipurator();
		if( manip == null ) {
			return false;
		}

		// Ready once the manipulator has chosen a target position; a missing operator, manipulator
		// or target keeps this phase returning false.
		int[] targetPos = manip.GetTargetPos();
		if( targetPos != null ) {
			return true;
		}

		return false;
	}

	//--------------------------------------------
	// オブジェクトアクション開始
	//--------------------------------------------
	public override bool BeginObjectAction()
	{
		base.BeginObjectAction();
		CharacterOperator op = m_owner.GetOperator();
		if( op == null ) {
			return false;
		}

		ChrManipurator manip = op.GetManipurator();
		if( manip == null ) {
			return false;
		}

		int[] targetPos = manip.GetTargetPos();

		return false;
	}

	//--------------------------------------------
	// オブジェクトアクション完了待ち
	//--------------------------------------------
	public override bool WaitObjectAction()
	{
		base.WaitObjectAction();

		return true;
	}

	//--------------------------------------------
	// 入力待ち
	//--------------------------------------------
	public override bool WaitInput()
	{
		base.WaitInput();
		// While charging, no input is read. The stored skill action is put back into m_actionType
		// and true is returned, so BeginAction can count m_cantCount down. Turn statistics and
		// ProcessActCount are not touched on this path.
		if (m_cantState == CHR_CANT_STATE.CHR_CANT_STATE_CANT_WAIT) {
			// 実行キャンセル
			m_actionType = m_skillActionType;
			return true;
		}

		BattleStateManager battleState          = GameManager.GetInstance().GetBattleStateManager();
		DungeonMapCtrl map                      = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		ChrActionProperties actionProperties    = m_owner.GetActionProperties();
		CHR_ACTION_TYPE chrActionType           = CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
		GameBattleData battleData               = GameManager.GetInstance().GetGameDataManager().GetBattleData();

		// ポジション設定しなおし
		m_owner.SetPosition( m_owner.GetRegularPosition() );
		// ステップしたリストを初期化する
		map.ClearSteppedChrHandles();
		// The owner is snapped back to its regular position and the map's stepped list is cleared
		// before the new input is judged.
		m_owner.GetActionCtrl().RequestFlash();

		// 条件コントロール
		ChrConditionCtrl condition = m_owner.GetActionCtrl().GetConditionCtrl();
		// GetInputType gives a reserved move step priority over the manipulator's own input.
		InputDefines.INPUT_TYPE inputType = GetInputType();

		// 行動設定
		switch( inputType ) {
		// Input types not listed here, including INPUT_TYPE_NONE, leave chrActionType at NONE, so
		// the method returns false unless IsActionNot forces IDLE below.
		case InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT:
		case InputDefines.INPUT_TYPE.INPUT_TYPE_RIGHT:
		case InputDefines.INPUT_TYPE.INPUT_TYPE_BACK:
		case InputDefines.INPUT_TYPE.INPUT_TYPE_LEFT:
		case InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_RIGHT:
		case InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_RIGHT:
		case InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_LEFT:
		case InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_LEFT:
			// 移動可能
			{
				// A move needs two things: no immobility condition or FLAG_IS_IMMOBILITY flag, and
				// a walkable target cell. A blocked move becomes IDLE rather than NONE, so the
				// turn is still spent; for example, FRONT while the flag is set yields
				// CHR_ACTION_TYPE_IDLE.
				bool isMovable = true;
				if (condition.IsCondition(CONDITION_TYPE.CONDITION_TYPE_IMMOBILITY)
					|| actionProperties.IsFlagSet(FLAG_TYPE.FLAG_IS_IMMOBILITY)) {
					isMovable = false;
				}
				if (_IsAbleToMove(inputType) && isMovable) {
					chrActionType = _ConvertToInput(inputType);
				} else {
					chrActionType = _ConvertToInput(InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE);
				}
			}
			break;
		case InputDefines.INPUT_TYPE.INPUT_TYPE_USE_ITEM:
			chrActionType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_USE_ITEM;
			break;
		case InputDefines.INPUT_TYPE.INPUT_TYPE_NORMAL_ATTACK:
			chrActionType = _ConvertToInput(inputType);
			break;
		case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_1:
		case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_2:
		case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_3:
		case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_4:
		case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_SP:
			chrActionType = _ConvertToInput(inputType);
			break;
		case InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE:
			chrActionType = _ConvertToInput(inputType);
			break;
		case InputDefines.INPUT_TYPE.INPUT_TYPE_BUDDY_1_MOVE_MISSION:
		case InputDefines.INPUT_TYPE.INPUT_TYPE_BUDDY_2_MOVE_MISSION:
			chrActionType = _ConvertToInput(inputType);
			break;
		}

		// 戦闘ターン数登録
		if (InputDefines.INPUT_TYPE.INPUT_TYPE_NONE != inputType) {
			// For each accepted input, the player's action-turn count goes up by one and the
			// battle state's current action time is added to the total.
			battleData.AddActionTurnCount(m_owner.GetPlayerType());
			battleData.AddTotalActionTime(m_owner.GetPlayerType(), battleState.GetActionTime());
			m_isBeginTurn = false;
		}
		else if (m_owner.GetHeroType() != HERO_TYPE.HERO_TYPE_ENEMY && !m_isBeginTurn) {
			// Enemies never set this flag; other heroes set it while they wait without input.
			m_isBeginTurn = true;
		}

        // ウェイトのチェック
        if (m_owner.IsActionNot())
        {
            // IsActionNot overrides whatever was chosen, including NONE, so such a hero returns
            // true with an IDLE action.
            chrActionType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_IDLE;
        }

		m_actionType = chrActionType;
		bool ret = chrActionType != CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;

		// 行動するならアイドルに戻す
		if( chrActionType != CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE ) {
			// Before any action starts, the model is put back into Idle unless the idle motion
			// node is already active, so the walk or skill motion that BeginAction triggers starts
			// from idle.
			ChrMotionProperties motion_property = m_owner.GetMotionProperties();
			// アイドルアクティブ状態でないならアイドル設定
			if( !motion_property.IsActiveNode( NodeTypes.MOTION_NODE_TYPE_IDLE ) ) {
				ChrAnimatorCtrl animator = m_owner.GetModelCtrl().GetChrAnimator();
				animator.PlayAnime( "Idle" );
			}
		}

		// インプットしたかどうか
		if( m_actionType != CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE ) {
			int[] position = m_owner.GetMapPosition();
			// Act counting runs once per accepted action, after m_actionType is stored.
			ProcessActCount();
		}

		return ret;
	}

	//--------------------------------------------
	// アクション開始可能かどうか
	//--------------------------------------------
	public override bool BeginAction()
	{
		base.BeginAction();

		// 使用しているGUI情報.
		UserGUIComponent c_gui_com = GameManager.GetInstance().GetBattleUIManager().GetGUIComponent();
		// アクション開始イベント用
		c_gui_com.OnBeginChrAction(m_owner);

		// Only UI-driven heroes open the battle UI state.
		if (m_owner.GetOperator().GetManipurator() is ChrUIManipurator)
		{
			GameManager.GetInstance().GetBattleUIManager().BeginState();
		}

		// Recorded before a queued request can replace it below.
		m_prevActionType = m_actionType;

        // 状態の配信
        if (GameManager.GetInstance().GetNetworkSocketIO() != null)
        {
            // Sent only when a socket exists and a battle is running. The value sent is
            // m_actionType as chosen in WaitInput or CallAction, before any queued request
            // replaces it for this call.
            if( GameManager.GetInstance().GetBattleStateManager().IsBattle())
            {
                GameManager.GetInstance().GetNetworkSocketIO().RequestClientActionCallback(m_owner.GetOriginPlayerType(), m_owner.GetHeroType(), m_actionType);
            }
        }

		ChrAnimatorCtrl animator	            = m_owner.GetModelCtrl().GetChrAnimator();
		BattleStateManager battleState          = GameManager.GetInstance().GetBattleStateManager();
		CharacterManager characterMgr           = GameManager.GetInstance().GetCharacterManager();
		ParameterManager paramMgr               = GameManager.GetInstance().GetParamManager();
        SoundManager soundManager               = GameManager.GetInstance().GetSoundManager();
		CHR_ACTION_TYPE chrActionType           = m_actionType;

		m_isEndAction = false;

		// 移動以外だったらここで次のキューをたたく
		if ( m_requestAction != CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE ) {
			// A queued m_requestAction takes over this call once and is consumed. m_actionType is
			// left as it was, so WaitAction and FinishAction still switch on the original type.
			chrActionType               = m_requestAction;
			m_prevActionType            = m_requestAction;
			m_requestAction             = CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
		}

		GameBattleData battleData		= GameManager.GetInstance().GetGameDataManager().GetBattleData();
		PLAYER_TYPE playerType			= m_owner.GetPlayerType();

		switch( chrActionType ) {
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK:
				// Walkability is checked again by converting the walk back to its input direction.
				// If the cell is now blocked, no move, SP or action count is set up.
				if( _IsAbleToMove( _ConvertToAction( chrActionType ) ) ) {
					m_owner.GetStatus().SetSpFlag( true );
					// The 40 is only stored here; FinishAction adds it to the status.
					m_addSpValue = 40;
					m_owner.GetActionCtrl().GetMovementCtrl().SetupMove();
					// 移動スタート
					animator.SetBool( true, "Walk" );
					battleData.AddActionCount( m_owner.GetPlayerType(), ACTION_TYPE.ACTION_TYPE_MOVE );
				}
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_USE_ITEM:
			{
				// The item animation is chosen from the selected slot index. The item's effect is
				// not applied here but by _ItemActionEffect, through CallActionEffect or
				// FinishAction.
				animator.SetItemAnimClip( m_owner.GetOperator().GetManipurator().GetSlectItemSlotIndex() );
				EventNode_UseItem itemUseNode = new EventNode_UseItem();
				itemUseNode.SetChrHandle( m_owner.GetChrHandle() );
				battleState.AddEvent( itemUseNode );
			}
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BUDY_1_MOVE:
				// Buddy instructions count as mission actions, and WaitAction ends them on the
				// first poll.
				battleData.AddActionCount( playerType, ACTION_TYPE.ACTION_TYPE_MISSION );
				_MissionMove( HERO_TYPE.HERO_TYPE_BUDDY_1 );
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BUDY_2_MOVE:
				battleData.AddActionCount( playerType, ACTION_TYPE.ACTION_TYPE_MISSION );
				_MissionMove( HERO_TYPE.HERO_TYPE_BUDDY_2 );
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK:    
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_COUNTER_ATTACK:
			{
				// No charge is pending, so this is the first activation of the attack or skill,
				// which is counted and set up now.
				if (m_cantCount <= 0) {
					// 通常攻撃なら
					if (chrActionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK) {
						battleData.AddActionCount(playerType, ACTION_TYPE.ACTION_TYPE_ATTACK);
					} else {
						// スキル目的
						battleData.AddActionCount(playerType, ACTION_TYPE.ACTION_TYPE_SKILL);
					}

					// SPをアップ
					bool isCutin = false;

					// Every attack or skill sets the SP flag, but the SP skill earns 0 in
					// FinishAction instead of 40.
					if ( chrActionType != CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP ) {
						m_owner.GetStatus().SetSpFlag( true );
						m_addSpValue = 40;
					} else {
						m_owner.GetStatus().SetSpFlag( true );
						m_addSpValue = 0;
					}

					// アクション
					_SetupSkillAction( chrActionType, ref isCutin );

					// Without a charge, the animation is triggered only if setup queued no cut-in.
					// With a charge, it is triggered now and plays the named start or loop clip,
					// because m_cantCount is above zero.
					if( m_cantCount == 0 ) {
						if( !isCutin ) {
							_TriggerSkillAnimation( chrActionType );
						}
					} else {
						// 攻撃開始にトリガー
						_TriggerSkillAnimation( chrActionType );
					}
				} else {
					// Charging: each BeginAction for this action removes one count.
					m_cantCount--;

					// The count reached zero on this call, so the charged skill is counted and
					// fired now.
					if (m_cantCount <= 0) {
						// 通常攻撃なら
						if (chrActionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK) {
							battleData.AddActionCount(playerType, ACTION_TYPE.ACTION_TYPE_ATTACK);
						} else {
							// スキル目的
							battleData.AddActionCount(playerType, ACTION_TYPE.ACTION_TYPE_SKILL);
						}

						//ドラ物語の場合
						bool isCutin = _IsSkillKindDecision();

						// A charged SP skill gets a cut-in with good set false and chant set true,
						// and SP is spent here, at firing time, rather than at setup.
						if ( chrActionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP ) {
							// カットイン
							int charaHandle = m_owner.GetChrHandle();
							EventNode_SkillCutin node =  new EventNode_SkillCutin ();
							node.SetGood( false );
							node.SetChrHandle( charaHandle );
							node.SetActionType( m_skillActionType );
							node.SetIsChant( true );
							node.SetPosList( GetActionSkillPosList(m_skillParam) );

							// スキルカットインを登録.
							battleState.AddEvent( node );

							m_owner.GetStatus().UseSp();
						} else if ( isCutin &&
									(chrActionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1 ||
									 chrActionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2 ||
									 chrActionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3 ||
									 chrActionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4 )) {
							// カットイン
							int charaHandle = m_owner.GetChrHandle();
							// Skills 1 to 4 get a good cut-in only when _IsSkillKindDecision
							// passes.
							EventNode_SkillCutin node =  new EventNode_SkillCutin ();
							node.SetGood( true );
							node.SetChrHandle( charaHandle );
							node.SetActionType( m_skillActionType );
							node.SetIsChant( true );
							node.SetPosList( GetActionSkillPosList(m_skillParam) );

							// スキルカットインを登録.
							battleState.AddEvent( node );
						} else {
							// Otherwise the action clip plays directly, which also resets
							// m_cantState to NONE. The affected cells are marked, and a fixed
							// voice index plays when the hero parameter exists.
							TriggerPlayActionAnimation( chrActionType );

							m_owner.SkillSetNegativeParts( GetActionSkillPosList(m_skillParam) );

							//Voiceを鳴らす
							HeroParam heroParam = paramMgr.GetHeroParam(m_owner.GetHeroId());
							if( heroParam != null ) {
                                soundManager.GenerateVoice(heroParam.voice_group_id, 24);
							}
						}
					}
				}

				// 行動を終了させる場合には直接実行する
				ToFinishMultipleAct();
			}
			break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_IDLE:
				// Idle is counted and earns the same 40 SP as a move.
				battleData.AddActionCount( playerType, ACTION_TYPE.ACTION_TYPE_IDLE );
				m_owner.GetStatus().SetSpFlag( true );
				m_addSpValue = 40;

				// 行動を終了させる場合には直接実行する
				ToFinishMultipleAct();
				break;
		}
		// Both are reset after the switch, so every action, whichever branch ran, starts its
		// damage order groups from 0.
		m_isEndAction	= false;
		m_damageOrder	= 0;
		// 炎
		SpeffectParam honoParam						= paramMgr.GetSpEffectParamByType(SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_HUKURAMI);
		ChrConditionCtrl c_condtion					= m_owner.GetActionCtrl().GetConditionCtrl();
		// Counter attacks are not included; the rate HUD appears only for normal attacks and
		// skills while the HUKURAMI condition is on.
		if( (chrActionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK || chrActionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1
			|| chrActionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2 || chrActionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3
			|| chrActionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4 || chrActionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP)) {
			if( c_condtion.IsCondition( CONDITION_TYPE.CONDITION_TYPE_HUKURAMI ) ) {
				// The HUD rate is 1 plus the value as a percentage: a value_1 of 20 with a card
				// bonus of 10 gives 30 and a rate of 1.3.
				int value  = honoParam.value_1 + battleState.CalcCardRateOnlyFront( honoParam.value_1, BattleDefine.CARD_TYPE.CARD_TYPE_HUKURAMI );
				float rate = 1.0f + (value / 100.0f);
				int[] pos    = m_owner.GetMapPosition();
				EffectRateHudComponent.Generate( pos[0], pos[1], rate, EffectRateHudComponent.EFFECT_TYPE.ATTACK );
			}
		}

		// For the local player's own hero, the camera gets OnBeginAction. For anyone else, it
		// follows the first affected cell, in list order, that holds a character owned by the
		// local player, and the search stops there.
		if (battleData.GetPlayerType() == m_owner.GetOriginPlayerType() ) {
			// 自分の場合
			CameraManager cMgr  = GameManager.GetInstance().GetCameraManager();
			CameraCtrl cam      = cMgr.GetActiveCamera();
			if (cam is DungeonCamera) {
				DungeonCamera dunCam = cam as DungeonCamera;
				dunCam.OnBeginAction( m_owner );
			}
		} else {
			// 他人の場合
			CharacterOperator op = m_owner.GetOperator();
			if (op != null) {
				// 位置を取得する
				int[] pos = op.GetManipurator().GetTargetPos();
				// そして当たり判定から対象を算出する
				List<DamageDefines.DAMAGE_SEARCH_INFO> posList = DamageUtility.GetSkillDamagePosList(m_skillParam, m_owner, pos);
				foreach (DamageDefines.DAMAGE_SEARCH_INFO curInfo in posList) {
					int[] curPos = curInfo.pos;
					// 上から順番に相手プレイヤーがいる場合
					CharacterCtrl chr = characterMgr.GetCharacterByPosition(curPos[0], curPos[1]);
					if (chr != null && chr.GetOriginPlayerType() == battleData.GetPlayerType()) {
						CameraManager cMgr  = GameManager.GetInstance().GetCameraManager();
						CameraCtrl cam      = cMgr.GetActiveCamera();
						if (cam is DungeonCamera) {
							DungeonCamera dunCam = cam as DungeonCamera;
							dunCam.OnOneAction(chr);
						}
						break;
					}
				}
			}
		}

		return true;
	}


	//--------------------------------------------
	// アクション完了待ち
	//--------------------------------------------
	public override bool WaitAction()
	{
		base.WaitAction();
		ChrMotionProperties	motion      = m_owner.GetMotionProperties();
		ChrMovementCtrl movementCtrl    = m_owner.GetActionCtrl().GetMovementCtrl();
        DungeonMapCtrl map              = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

		switch( m_actionType ) {
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK:
				// A walk ends only when the movement controller reports the move finished.
				if (movementCtrl.IsMoveFinish()) {
					m_isEndAction = true;
				}
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BUDY_1_MOVE:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BUDY_2_MOVE:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_USE_ITEM:
				// These actions have no motion to wait on here, so they end on the first poll.
				m_isEndAction = true;
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_COUNTER_ATTACK:
				// スキル
				if( motion.IsPrevActiveNode( NodeTypes.MOTION_NODE_TYPE_SKILL ) && !motion.IsActiveNode( NodeTypes.MOTION_NODE_TYPE_SKILL ) ) {
					// Leaving the skill motion node ends the action, unless the skill has wait_sfx
					// set and the attack controller has not finished its attack yet.
					if( !m_skillParam.wait_sfx || m_owner.GetActionCtrl().GetAttackCtrl().IsFinishedAttack() ) {
						m_isEndAction = true;
					}
				}
				// ループに入ったらスキル完了
				if( motion.IsActiveNode( NodeTypes.MOTION_NODE_TYPE_SKILL_LOOP ) && !motion.IsPrevActiveNode( NodeTypes.MOTION_NODE_TYPE_SKILL_LOOP ) ) {
					// Entering the skill loop node ends the action at once, with no wait_sfx
					// check. A charging skill, for which the SkillLoop animator bool was set at
					// setup, ends its action here while the loop plays.
					m_isEndAction = true;
				}
				// アイドルに変わったら終了
				if( !motion.IsPrevActiveNode( NodeTypes.MOTION_NODE_TYPE_IDLE ) && motion.IsActiveNode( NodeTypes.MOTION_NODE_TYPE_IDLE ) ) {
					// Switching into idle ends the action under the same wait_sfx rule.
					if( !m_skillParam.wait_sfx || m_owner.GetActionCtrl().GetAttackCtrl().IsFinishedAttack() ) {
						m_isEndAction = true;
					}
				}
				// アイドルがアクティブになった場合
				if (motion.IsActiveNode(NodeTypes.MOTION_NODE_TYPE_IDLE)) {
					// Simply being in idle also ends it under the same rule, even without a
					// transition on this poll.
					if( !m_skillParam.wait_sfx || m_owner.GetActionCtrl().GetAttackCtrl().IsFinishedAttack() ) {
						m_isEndAction = true;
					}
				}
				// Animatorがない場合なら問答無用で終了
				if (m_owner.GetModelCtrl().GetChrAnimator().GetAnimator() == null) {
					// Without an Animator no motion node would ever change, so the action is ended
					// with a logged error instead of waiting on the checks above.
					DebugLog.LogError("Animatorがないのでアクション完了にしました。"
					                        + "名前:" + m_owner.GetName());
					m_isEndAction = true;
				}
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_IDLE:
				m_isEndAction = true;
				break;
		}

		if( m_isEndAction ) {
			// Only the SP skill restores the map, character and background colors; point flashing
			// stops for every action type once the action ends.
			if( m_actionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP ) {
				_SkillSetActiveParts();
			}

			// 着弾エフェクトを停止する.
			map.StopPointFlashing();
		}

		return m_isEndAction;
	}

	//--------------------------------------------
	// アクション完了終了処理
	//--------------------------------------------
	public override bool FinishAction()
	{
		base.FinishAction();

		ChrMovementCtrl movementCtrl            = m_owner.GetActionCtrl().GetMovementCtrl();

		switch( m_actionType ) {
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK:
				// Closes the walk that SetupMove started in BeginAction.
				movementCtrl.EndMove();
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK:    
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_COUNTER_ATTACK:
				// The animator's finish event fires only when no charge is pending; a charging
				// skill leaves it for the turn that fires.
				if( m_cantCount == 0 ) {
					// イベントで発生させる
					m_owner.GetModelCtrl().GetChrAnimator().FinishActionEvent( m_actionType );
				}
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_USE_ITEM:
				// 仕掛けは前のイベントタイミングで実行されてる.
				// なので他に仕掛けがあるかどうかを調べて実行する.
				if( m_damageOrder == 0 && m_cantCount == 0 ) {
					// The item effect runs here only if no damage group has been emitted for this
					// action yet and nothing is charging. This keeps an earlier _ItemActionEffect
					// call that emitted damage from being repeated.
					_ActionEffect( m_actionType );
				}
				break;
		}

		// カットインこーるばっく
		ActionUtility.Calls<HeroStateCtrl>( onEndAction, this );

		// アクションタイプ
		m_actionType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;

		// Once the multiple act is finished, the stored SP is granted and cleared, and the camera
		// is told the action ended.
		if (IsFinishMultipleAct()) {
			m_owner.GetStatus().AddSpValue(m_addSpValue);
			m_addSpValue = 0;
			// カメラ操作
			CameraManager cMgr  = GameManager.GetInstance().GetCameraManager();
			CameraCtrl cam      = cMgr.GetActiveCamera();
			if (cam is DungeonCamera) {
				DungeonCamera dunCam = cam as DungeonCamera;
				dunCam.OnFinishAction( m_owner );
			}
		} else {
			// ターン終了前に予約がされていないくて、かつ　指示があった
			// NPC第二波の行動でかつ 移動しているだけの場合スキルを発動しないようにするフラグを追加.
			if (m_owner.GetHeroType() != HERO_TYPE.HERO_TYPE_PLAYER &&
				!m_owner.HasInstruction() && m_isReservedAction) {
				// A non-player hero that had an instruction at Start but has none now is made
				// immobile, so WaitInput turns its next move input into IDLE. ConditionBegin
				// clears the flag once the multiple act finishes.
				m_owner.GetActionProperties().FlagSet(FLAG_TYPE.FLAG_IS_IMMOBILITY, true);
			}

			// カメラ操作
			GameBattleData battleData		        = GameManager.GetInstance().GetGameDataManager().GetBattleData();
			ChrActionProperties actionProperties    = m_owner.GetActionProperties();
			// Between acts, the camera follows only a local, manually played player hero outside
			// auto battles.
			if(	!actionProperties.IsFlagSet( FLAG_TYPE.FLAG_TYPE_IS_AUTOPLAY ) &&
				battleData.GetPlayerType() == m_owner.GetOriginPlayerType() &&
				battleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO &&
				m_owner.GetHeroType() == HERO_TYPE.HERO_TYPE_PLAYER) {
				CameraManager cMgr  = GameManager.GetInstance().GetCameraManager();
				CameraCtrl cam      = cMgr.GetActiveCamera();
				if (cam is DungeonCamera) {
					DungeonCamera dunCam = cam as DungeonCamera;
					dunCam.OnFinishAction( m_owner );
				}
			}
		}

		return true;
	}

	//--------------------------------------------
	// 条件開始前
	//--------------------------------------------
	public override bool ConditionBegin()
	{
		base.ConditionBegin();

		// Conditions tick and the immobility flag is released only after the final act.
		if (IsFinishMultipleAct()) {
			m_owner.GetActionCtrl().GetConditionCtrl().OnCondition();
			m_owner.GetActionProperties().FlagSet(FLAG_TYPE.FLAG_IS_IMMOBILITY, false);
		}
		return true;
	}

	//--------------------------------------------
	// スペシャルエフェクト開始
	//--------------------------------------------
	public override bool SpEffectBegin()
	{
		base.SpEffectBegin();

		// Special effects are likewise processed only after the final act.
		if (IsFinishMultipleAct()) {
			m_owner.GetSpEffectCtrl().OnSpEffect();
		}

		return true;
	}

	//--------------------------------------------
	// パネルエフェクト開始
	//--------------------------------------------
	public override bool PanelEffectBegin()
	{
		base.PanelEffectBegin();
		// Panel effects here, and object effects in the next phase, run on every call whatever the
		// multiple-act state.
		m_owner.GetActionCtrl().OnPanelEffect();
		return true;
	}

	//--------------------------------------------
	// オブジェクトエフェクト開始
	//--------------------------------------------
	public override bool ObjectEffectBegin()
	{
		base.ObjectEffectBegin();
		m_owner.GetActionCtrl().OnObjectEffect();
		return true;
	}

	//--------------------------------------------
	// 終了
	//--------------------------------------------
	public override bool End()
	{
		base.End();
        // Every End turns the cut-in skill off and restores the cells marked by
        // SkillSetNegativeParts, using the last recorded skill and target.
        m_cutInCtrl.SetCutInSkillActive( false );

		// 状態失効
		m_owner.SkillSetPositiveParts( GetActionSkillPosList(m_skillParam) );

		// Pairs with the RequestFlash calls made while waiting for input.
		m_owner.GetActionCtrl().UnRequestFlash();

		m_actionType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;

		m_owner.GetSpEffectCtrl().OnChangeCharacter();

		// ターンHUD非表示
		m_owner.GetActionCtrl().GetHpConditionCtrl().SetVisibleTurnHud(false);

        m_isStateEnd = true;
		return true;
	}

	//--------------------------------------------
	// ウェイト状態取得
	//--------------------------------------------
	public override CHR_CANT_STATE GetCantState()
	{
		return m_cantState;
	}

	//--------------------------------------------
	// アクション終了
	//--------------------------------------------
	public override bool IsEndAction()
	{
		return m_isEndAction;
	}

	//--------------------------------------------
	// キャントキャンセル
	//--------------------------------------------
	public override void CancelCant()
	{
		// Only a charging hero can be cancelled. The count, stored skill and state are cleared and
		// Idle plays, so the next WaitInput reads fresh input.
		if( m_cantState == CHR_CANT_STATE.CHR_CANT_STATE_CANT_WAIT ) {
			m_cantCount = 0;
			m_skillActionType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
			m_cantState = CHR_CANT_STATE.CHR_CANT_STATE_NONE;
			m_owner.GetModelCtrl().GetChrAnimator().PlayAnime( "Idle" );
		}
	}

	//--------------------------------------------
	// ミッション移動
	//--------------------------------------------
	private void _MissionMove( HERO_TYPE heroType )
	{
		CharacterManager characterMgr           = GameManager.GetInstance().GetCharacterManager();
		ParameterManager paramMgr               = GameManager.GetInstance().GetParamManager();
        SoundManager soundManager               = GameManager.GetInstance().GetSoundManager();

		CharacterOperator op                    = m_owner.GetOperator();
		if (op == null) {
			return;
		}

		// The buddy of the same player type is voiced and then sent to the manipulator's target
		// position. A missing operator or buddy ends the call silently, with the mission action
		// already counted by BeginAction.
		int[] pos               = op.GetManipurator().GetTargetPos();
		CharacterCtrl buddy     = characterMgr.GetHero(m_owner.GetPlayerType(), heroType);
		if( buddy == null ) {
			return;
		}

		{
			HeroParam heroParam = paramMgr.GetHeroParam(buddy.GetHeroId());
			if( heroParam != null ) {
                soundManager.GenerateVoice(heroParam.voice_group_id, (int)VOICE_TYPE.FEELING_YES);
			}
		}
		buddy.MoveInstruct( pos );
	}

	//--------------------------------------------
	// アクション
	//--------------------------------------------
	private bool _SetupSkillAction( CHR_ACTION_TYPE actionType, ref bool isCutin )
	{
		ChrStatus status            = m_owner.GetStatus();
		CharacterOperator op        = m_owner.GetOperator();
		SfxManager sfxMgr           = GameManager.GetInstance().GetSfxManager();
		ChrActionProperties prop    = m_owner.GetActionProperties();
		BattleStateManager battleState  = GameManager.GetInstance().GetBattleStateManager();
		SoundManager soundManager       = GameManager.GetInstance().GetSoundManager();

		// The target cell and character are captured before any check, so they are updated even
		// when setup returns false below.
		int[] targetPos             = op.GetManipurator().GetTargetPos();
		CharacterCtrl targetChr     = op.GetManipurator().GetTargetCharacter();
		ParameterManager paramMgr   = GameManager.GetInstance().GetParamManager();
		ActionSkillParam skillParam = null;
		m_targetPos = targetPos;
		m_targetChrHandle = targetChr != null? targetChr.GetChrHandle(): -1;

		SKILL_TYPE skillType        = SKILL_TYPE.SKILL_TYPE_NONE;
		// Counter attacks reuse the normal attack's skill data; any other action type leaves
		// skillParam null, and setup fails.
		switch (actionType)
		{
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_COUNTER_ATTACK:
				skillType = SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK;
				skillParam = m_owner.GetSkillParam(SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK);
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1:
				skillType = SKILL_TYPE.SKILL_TYPE_SKILL_1;
				skillParam = m_owner.GetSkillParam(SKILL_TYPE.SKILL_TYPE_SKILL_1);
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2:
				skillType = SKILL_TYPE.SKILL_TYPE_SKILL_2;
				skillParam = m_owner.GetSkillParam(SKILL_TYPE.SKILL_TYPE_SKILL_2);
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3:
				skillType = SKILL_TYPE.SKILL_TYPE_SKILL_3;
				skillParam = m_owner.GetSkillParam(SKILL_TYPE.SKILL_TYPE_SKILL_3);
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4:
				skillType = SKILL_TYPE.SKILL_TYPE_SKILL_4;
				skillParam = m_owner.GetSkillParam(SKILL_TYPE.SKILL_TYPE_SKILL_4);
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP:
				skillType = SKILL_TYPE.SKILL_TYPE_SKILL_SP;
				skillParam = m_owner.GetSkillParam(SKILL_TYPE.SKILL_TYPE_SKILL_SP);
				break;
		}
		if( skillParam == null ){
			return false;
		}

		// deck action cutin
		switch (actionType) {
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP:
				// The skill popup starts for skills and SP before the usability check, so it
				// appears even if that check then rejects the skill.
				bool isSp = actionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP;
				SkillPopupComponent.StartCutIn(null, skillParam, m_owner.GetPosition(), isSp);
				break;
		}

		// A rejection here leaves m_skillParam, m_skillActionType and m_cantState as the previous
		// action set them.
		if( status.IsCantUseSkill( skillType ) == false ){
			return false;
		}

		// アクションのタイプ
		m_cantState = CHR_CANT_STATE.CHR_CANT_STATE_NONE;

		// 受付modify
		m_owner.GetModelCtrl().GetChrAnimator().SetBool( skillParam.cant_count > 0, "SkillLoop" );
		// 待機
		if( skillParam.cant_count > 0 ) {
			// The SkillLoop animator bool was just set true exactly when cant_count is above zero.
			// A positive cant_count starts a charge: the count and CANT_WAIT state are stored, the
			// affected cells flash as not attackable, a chant voice plays, and an effect with a
			// fixed id is spawned at the owner.
			m_cantCount     = skillParam.cant_count;
			m_cantState     = CHR_CANT_STATE.CHR_CANT_STATE_CANT_WAIT;
			_SkillCantFlash( skillParam );
			{
				HeroParam heroParam = paramMgr.GetHeroParam(m_owner.GetHeroId());
				if( heroParam != null ) {
                    soundManager.GenerateVoice(heroParam.voice_group_id, (int)VOICE_TYPE.SKILL_CHANT);
				}
			}
			{
				int effectId = 36000;

				SFX_INIT_PARAM initParams;
				initParams              = new SFX_INIT_PARAM ();
				initParams.sfxId        = effectId;
				Vector3 effectPos       = m_owner.GetPosition();
				// Bosses get the effect raised by 2 units.
				if( m_owner.IsBoss() ) {
					effectPos += Vector3.up * 2;
				}
				initParams.pos          = effectPos;
				sfxMgr.GenerateSfx (initParams, null, null);
			}
		}

		// 対象位置
		if( targetPos != null && targetPos[0] >= 0 && targetPos[1] >= 0 ) {
			// ボスかつターゲットタイプ7の場合
			if( m_owner.IsBoss() && skillParam.target_type == 7 ) {
				// A boss with target_type 7 turns its body to one of four angles, judging the
				// target cell against the columns or rows myPos and myPos+1. From (3,5): (4,8)
				// gives 0, (6,5) gives 90, (3,2) gives 180 and (1,6) gives 270. Cells that fit
				// none keep the current rotation.
				int[] myPos = m_owner.GetMapPosition();

				if( ( targetPos[0] == myPos[0] || targetPos[0] == myPos[0] + 1 ) && targetPos[1] > myPos[1] + 1 ) {
					m_owner.GetModelCtrl().GetBody().transform.localRotation = Quaternion.Euler( 0, 0, 0 );
				} else if( ( targetPos[1] == myPos[1] || targetPos[1] == myPos[1] + 1 ) && targetPos[0] > myPos[0] + 1 ) {
					m_owner.GetModelCtrl().GetBody().transform.localRotation = Quaternion.Euler( 0, 90, 0 );
				} else if( ( targetPos[0] == myPos[0] || targetPos[0] == myPos[0] + 1 ) && targetPos[1] < myPos[1] ) {
					m_owner.GetModelCtrl().GetBody().transform.localRotation = Quaternion.Euler( 0, 180, 0 );
				} else if( ( targetPos[1] == myPos[1] || targetPos[1] == myPos[1] + 1 ) && targetPos[0] < myPos[0] ) {
					m_owner.GetModelCtrl().GetBody().transform.localRotation = Quaternion.Euler( 0, 270, 0 );
				}
			} else {
				// Other characters face the target through a direction type, and only when the
				// target cell differs from their own.
				int[] myPos = m_owner.GetMapPosition();
				if( myPos[0] != targetPos[0] || myPos[1] != targetPos[1] ) {
					CHR_DIRECTION_TYPE direction            = ChrUtility.ConvertToDirectionTypeFromPos( targetPos[0], targetPos[1], myPos[0], myPos[1] );
					Quaternion quaternion                   = ChrUtility.ConvertToQuaternion( direction );
					m_owner.SetQuaternion( quaternion );
				}
			}
		}

		// 記録
		m_skillActionType = actionType;
		// Recorded only after every early return, so a failed setup keeps the previous skill.
		m_skillParam = skillParam;

		if( actionType != CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK && actionType != CHR_ACTION_TYPE.CHR_ACTION_TYPE_COUNTER_ATTACK ) {
			GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
			// Normal and counter attacks are not counted as skill uses.
			battleData.AddUseSkillCount( m_owner.GetPlayerType(), (ACTION_SKILL_TYPE)skillParam.skill_type );
		}

		// クリティカルを計算
		int c_critValue	= m_owner.GetCritical();
		c_critValue		+= prop.GetValue( VALUE_TYPE.VALUE_TYPE_CRITICAL_RATE );
		// The critical chance is the owner's value plus the critical-rate property, compared with
		// FSRandom.Range(0, 100); with a total of 30, a roll of 30 or below is critical. The flag
		// must be set before _IsSkillKindDecision, which reads it next.
		bool isCritical = FSRandom.Range( 0, 100 ) <= c_critValue;
		prop.FlagSet( FLAG_TYPE.FLAG_TYPE_IS_CRITICAL, isCritical );

		//ドラ物語の場合
		bool isSkillKind = _IsSkillKindDecision();

		// A non-enemy hero with the BULGING flag gets a priority-100 dora cut-in when either dora
		// or uraDora matches its weapon's card type or is WILD. isCutin then suppresses the plain
		// cut-ins below.
		if(m_owner.GetHeroType() != HERO_TYPE.HERO_TYPE_ENEMY &&
			prop.IsFlagSet(FLAG_TYPE.FLAG_TYPE_BULGING)) {
			DestinyCardParam dora       = battleState.GetDora();
			DestinyCardParam uraDora    = battleState.GetUraDora();
			HeroCtrl heroCtrl;
			heroCtrl                    = m_owner as HeroCtrl;
			if (heroCtrl != null) {
				HeroParam heroParam     = heroCtrl.GetHeroParam();
				CARD_TYPE cardType      = ChrUtility.ToCardFromWeapon((WEAPON_TYPE)heroParam.weapon_type );
				bool dora_ura_flag = false;

				if (dora != null) {
					if (dora.destiny_type == (int)cardType
						|| dora.destiny_type == (int)CARD_TYPE.CARD_TYPE_WILD ) {
						dora_ura_flag = true;
					}
				}

				if (uraDora != null) {
					if (uraDora.destiny_type == (int)cardType
						|| uraDora.destiny_type == (int)CARD_TYPE.CARD_TYPE_WILD) {
						dora_ura_flag = true;
					}
				}

				if( dora_ura_flag ) {
					// ドラ物語演出.
					EventNode_DoraBulgingCutin node = new EventNode_DoraBulgingCutin();
					node.SetGood( isSkillKind );
					node.SetChrHandle( m_owner.GetChrHandle() );
					node.SetActionType( m_skillActionType );
					node.SetPosList( GetActionSkillPosList(m_skillParam) );
					node.SetPriority( 100 );
					// スキルカットインを登録.
					battleState.AddEvent( node );
					isCutin = true;
				}
			}
		}

		// An uncharged SP skill with no other cut-in queued gets a priority-99 cut-in and spends
		// SP here.
		if (actionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP && skillParam.cant_count == 0 && !isCutin) {
			// カットイン.
			int charaHandle = m_owner.GetChrHandle();
			EventNode_SkillCutin node =  new EventNode_SkillCutin ();
			node.SetGood( false );
			node.SetChrHandle( charaHandle );
			node.SetActionType( m_skillActionType );
			node.SetPosList( GetActionSkillPosList(m_skillParam) );
			node.SetPriority( 99 );

			// スキルカットインを登録.
			battleState.AddEvent( node );
			isCutin = true;

			m_owner.GetStatus().UseSp();
		} else if (skillParam.cant_count == 0 && !isCutin) {
			// An uncharged skill that passes _IsSkillKindDecision gets a good cut-in. Otherwise
			// skills 1 to 4 and the normal attack mark their affected cells at once, while counter
			// attacks mark nothing.
			if ( isSkillKind ) {
				  // カットイン
				int charaHandle                 = m_owner.GetChrHandle();
				EventNode_SkillCutin node       =  new EventNode_SkillCutin ();
				node.SetGood( isSkillKind );
				node.SetChrHandle( charaHandle );
				node.SetActionType( m_skillActionType );
				node.SetPosList( GetActionSkillPosList(m_skillParam) );
				node.SetPriority( 99 );

				// スキルカットインを登録.
				battleState.AddEvent( node );
				isCutin = true;
			} else if ( actionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1 ||
						actionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2 ||
						actionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3 ||
						actionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4 ||
						actionType == CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK ) {
				m_owner.SkillSetNegativeParts( GetActionSkillPosList(m_skillParam) );
			}
		}

		return true;
	}

	//--------------------------------------------
	// SKILLカットイン待ち
	//--------------------------------------------
	public bool SkillCutInWait()
	{
		return m_cutInCtrl.IsCutInPlay();
	}

    /// <summary>
    /// Returns the skill stored by the last successful _SetupSkillAction; no method here clears it.
    /// </summary>
    public ActionSkillParam GetActionSkillParam()
    {
        return m_skillParam;
    }

	//--------------------------------------------
	// キャラクターのアクション
	//--------------------------------------------
	private void _SkillActionEffect( CHR_ACTION_TYPE actionType )
	{
		ChrSpEffectCtrl ownerSpEffCtrl              = m_owner.GetSpEffectCtrl();
		ChrStatus status                            = m_owner.GetStatus();
		CharacterManager characterMgr               = GameManager.GetInstance().GetCharacterManager();
		ChrAttackCtrl attackCtrl                    = m_owner.GetActionCtrl().GetAttackCtrl();
		CharacterOperator op                        = m_owner.GetOperator();
		ChrManipurator manip                        = op.GetManipurator();
		SfxManager sfxMgr                           = GameManager.GetInstance().GetSfxManager();

		int[] targetPos                             = manip.GetTargetPos();
		// The target character is found again by the handle saved at setup, while the target cell
		// is read fresh from the manipulator.
		CharacterCtrl targetChr                     = characterMgr.GetCharacterByHandle( m_targetChrHandle );
		ParameterManager paramMgr                   = GameManager.GetInstance().GetParamManager();
		ActionSkillParam skillParam                 = m_skillParam;
		// Cleared on every call, before the null check.
		m_skillActionType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;

		if (skillParam == null) {
			return;
		}
		int attackCount = skillParam != null ? DamageUtility.GetDamageCount(skillParam.damage_group_id) : 1;
		// Each call handles one damage step; once m_damageOrder reaches the group's damage count,
		// nothing more happens. With a count of 3, the calls at orders 0, 1 and 2 act and the
		// fourth returns.
		if( attackCount <= m_damageOrder ) {
			return;
		}

		// The owner's condition is requested on every call that passes the step check.
		if( skillParam.condition_id > 0 ) {
			//状態引き出し
			ChrConditionCtrl conditionCtrl  = m_owner.GetActionCtrl().GetConditionCtrl();
			conditionCtrl.RequestCondition( skillParam.condition_id );
		}

		// With a target character, the effects go on that character and an sfx is spawned at its
		// map cell as (x, 0, y). The method then returns without emitting damage and without
		// advancing m_damageOrder.
		if( targetChr != null ) {
			targetChr.GetActionCtrl().ReservePos( targetPos );
			ChrSpEffectCtrl spEffCtrl = targetChr.GetSpEffectCtrl();
			spEffCtrl.GenerateSpEffect( skillParam.speffect_id, targetChr );
			status.SetSkillCtCount( _GetSkillTypeByAction(actionType) );
			if( skillParam.sfx_id > 0 ) {
				SFX_INIT_PARAM initParams;
				initParams              = new SFX_INIT_PARAM ();
				int[] myPos             = targetChr.GetMapPosition();
				initParams.pos          = new Vector3( myPos[0], 0, myPos[1] );
				initParams.sfxId        = skillParam.sfx_id;

				sfxMgr.GenerateSfx (initParams, null, null);
			}
			return;
		} else {
			// Without a target character, the skill's special effect goes on the owner instead.
			if( ownerSpEffCtrl != null && skillParam.speffect_id > 0 ) {
				ownerSpEffCtrl.GenerateSpEffect( skillParam.speffect_id, m_owner );
			}
		}

		// Same facing rules as setup, except that target_type 7 here turns any owner, not only a
		// boss.
		if( targetPos != null && targetPos[0] >= 0 && targetPos[1] >= 0 ) {
			// ターゲットタイプ7の場合
			if( skillParam.target_type == 7 ) {
				int[] myPos = m_owner.GetMapPosition();

				if( ( targetPos[0] == myPos[0] || targetPos[0] == myPos[0] + 1 ) && targetPos[1] > myPos[1] + 1 ) {
					m_owner.GetModelCtrl().GetBody().transform.localRotation = Quaternion.Euler( 0, 0, 0 );
				} else if( ( targetPos[1] == myPos[1] || targetPos[1] == myPos[1] + 1 ) && targetPos[0] > myPos[0] + 1 ) {
					m_owner.GetModelCtrl().GetBody().transform.localRotation = Quaternion.Euler( 0, 90, 0 );
				} else if( ( targetPos[0] == myPos[0] || targetPos[0] == myPos[0] + 1 ) && targetPos[1] < myPos[1] ) {
					m_owner.GetModelCtrl().GetBody().transform.localRotation = Quaternion.Euler( 0, 180, 0 );
				} else if( ( targetPos[1] == myPos[1] || targetPos[1] == myPos[1] + 1 ) && targetPos[0] < myPos[0] ) {
					m_owner.GetModelCtrl().GetBody().transform.localRotation = Quaternion.Euler( 0, 270, 0 );
				}
			} else {
				int[] myPos = m_owner.GetMapPosition();
				if( myPos[0] != targetPos[0] || myPos[1] != targetPos[1] ) {
					CHR_DIRECTION_TYPE direction            = ChrUtility.ConvertToDirectionTypeFromPos( targetPos[0], targetPos[1], myPos[0], myPos[1] );
					Quaternion quaternion                   = ChrUtility.ConvertToQuaternion( direction );
					m_owner.SetQuaternion( quaternion );
				}
			}
		}

		// 攻撃
		int c_order	 = m_damageOrder++;
		// c_order is the value before the increment, so the first call handles group 0.
		List<DamageDefines.DAMAGE_SEARCH_INFO> dmgInfoList = DamageUtility.GetSkillDamagePosList(skillParam, m_owner, targetPos);
		// Taken before sorting: the first entry whose damageParentId is 0 or less supplies the
		// position written into every attack info below.
		DamageDefines.DAMAGE_SEARCH_INFO parentInfo = dmgInfoList.Find(d => d.damageParentId <= 0);

		dmgInfoList.Sort((DamageDefines.DAMAGE_SEARCH_INFO a, DamageDefines.DAMAGE_SEARCH_INFO b) => {
			return a.order - b.order;
		});

		if (dmgInfoList.Count > 0) {
			// After sorting, entries are grouped by distinct order values. count is the index of
			// the current group, and only entries whose group index equals c_order emit damage.
			// With orders [1, 1, 3, 5] and c_order 1, count runs 0, 0, 1, 2, so only the order-3
			// entry fires; gaps between order numbers do not matter.
			int lastOrder = dmgInfoList[0].order;
			int count = 0;
			foreach (DamageDefines.DAMAGE_SEARCH_INFO curInfo in dmgInfoList) {
				// 処理順が違うなら処理しない
				if (curInfo.order > lastOrder) {
					lastOrder = curInfo.order;
					++count;
				}
				// 対象順が指定の順じゃないならダメージ処理しない
				if (count == c_order) {
					DamageDefines.ATTACK_INFO curAttInfo = new DamageDefines.ATTACK_INFO();
					// A damageId of 0 or less sends the attack with no damage parameter.
					curAttInfo.damageParam = curInfo.damageId > 0 ? paramMgr.GetDamageParam( curInfo.damageId ) : null;
					curAttInfo.sfxId = skillParam.sfx_id;
					curAttInfo.bulletId = skillParam.bullet_id;
					curAttInfo.damageGroupId = skillParam.damage_group_id;
					curAttInfo.pos = parentInfo.pos;
					// The attack carries m_actionType, not the actionType argument.
					curAttInfo.actionType = m_actionType;
					attackCtrl.GenerateDamage (curAttInfo);
				}
			}
		}

		// The skill's CT is set after the damage step.
		status.SetSkillCtCount( _GetSkillTypeByAction(actionType) );
	}

	//--------------------------------------------
	// アイテムアクション
	//--------------------------------------------
	private void _ItemActionEffect()
	{
		ChrSpEffectCtrl ownerSpEffCtrl              = m_owner.GetSpEffectCtrl();
		ChrAttackCtrl attackCtrl                    = m_owner.GetActionCtrl().GetAttackCtrl();
		CharacterOperator op                        = m_owner.GetOperator();
		ChrManipurator manip                        = op.GetManipurator();
		SfxManager sfxMgr                           = GameManager.GetInstance().GetSfxManager();
		int[] targetPos                             = manip.GetTargetPos();
		CharacterCtrl targetChr                     = op.GetManipurator().GetTargetCharacter();
		DungeonScene dungeonScene                   = GameManager.GetInstance().GetSceneManager().GetScene() as DungeonScene;
		List<UserDungeonItemParam> itemList         = dungeonScene.GetUserDungeonItemList();
		DungeonUIComponent battleUIMgr              = GameManager.GetInstance().GetBattleUIManager().GetGUIComponent() as DungeonUIComponent;
		ParameterManager paramMgr                   = GameManager.GetInstance().GetParamManager();
		int selectItem                              = m_owner.GetOperator().GetManipurator().GetSlectItemSlotIndex();
		// The item comes from the slot the manipulator selected, and its action data decides every
		// effect below.
		ItemParam item                              = paramMgr.GetItemParam( itemList[selectItem].item_id );
		SoundManager c_salMgr                       = GameManager.GetInstance().GetSoundManager();
		ItemActionParam skillParam                  = paramMgr.GetItemActionParam( item.item_action_id );
		m_skillActionType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
		if (skillParam == null) {
			return;
		}

		// Once a non-null action is found, the slot is emptied by setting item_id to 0 and the
		// item slots are reloaded before any effect is applied; a sound effect with a fixed id
		// then plays.
		itemList[selectItem].item_id                = 0;
		battleUIMgr.ReloadItemSlot();
		
		c_salMgr.GenerateSE( 218, 0, false );

		if( skillParam.condition_id > 0 ) {
			//状態引き出し
			ChrConditionCtrl conditionCtrl  = m_owner.GetActionCtrl().GetConditionCtrl();
			conditionCtrl.RequestCondition( skillParam.condition_id );
		}

		// Same target-character rule as for skills, with no CT update.
		if( targetChr != null ) {
			targetChr.GetActionCtrl().ReservePos( targetPos );
			ChrSpEffectCtrl spEffCtrl                   = targetChr.GetSpEffectCtrl();
			spEffCtrl.GenerateSpEffect( skillParam.speffect_id, targetChr );

			if( skillParam.sfx_id > 0 ) {
				SFX_INIT_PARAM initParams;
				initParams              = new SFX_INIT_PARAM ();
				int[] myPos             = targetChr.GetMapPosition();
				initParams.pos          = new Vector3( myPos[0], 0, myPos[1] );
				initParams.sfxId        = skillParam.sfx_id;

				sfxMgr.GenerateSfx (initParams, null, null);
			}
			return;
		} else {
			if( ownerSpEffCtrl != null && skillParam.speffect_id > 0 ) {
				ownerSpEffCtrl.GenerateSpEffect( skillParam.speffect_id, m_owner );
			}
		}

		// Items face the target without the target_type 7 case.
		if( targetPos != null && targetPos[0] >= 0 && targetPos[1] >= 0 ) {
			int[] myPos = m_owner.GetMapPosition();
			if( myPos[0] != targetPos[0] || myPos[1] != targetPos[1] ) {
				CHR_DIRECTION_TYPE direction            = ChrUtility.ConvertToDirectionTypeFromPos( targetPos[0], targetPos[1], myPos[0], myPos[1] );
				Quaternion quaternion                   = ChrUtility.ConvertToQuaternion( direction );
				m_owner.SetQuaternion( quaternion );
			}
		}

		// 攻撃
		int c_order	 = m_damageOrder++;
		// Damage grouping works as in _SkillActionEffect, but uses the item's damage list and puts
		// no cap on the number of calls.
		List<DamageDefines.DAMAGE_SEARCH_INFO> dmgInfoList = DamageUtility.GetItemDamagePosList(skillParam, m_owner, targetPos);
		DamageDefines.DAMAGE_SEARCH_INFO parentInfo = dmgInfoList.Find(d => d.damageParentId <= 0);
		dmgInfoList.Sort((DamageDefines.DAMAGE_SEARCH_INFO a, DamageDefines.DAMAGE_SEARCH_INFO b) => {
			return a.order - b.order;
		});

		if (dmgInfoList.Count > 0) {
			int lastOrder = dmgInfoList[0].order;
			int count = 0;
			foreach (DamageDefines.DAMAGE_SEARCH_INFO curInfo in dmgInfoList) {
				// 処理順が違うなら処理しない
				if (curInfo.order > lastOrder) {
					lastOrder = curInfo.order;
					++count;
				}
				// 対象順が指定の順じゃないならダメージ処理しない
				if (count == c_order) {
					DamageDefines.ATTACK_INFO curAttInfo = new DamageDefines.ATTACK_INFO();
					curAttInfo.damageParam = curInfo.damageId > 0 ? paramMgr.GetDamageParam( curInfo.damageId ) : null;
					curAttInfo.sfxId = skillParam.sfx_id;
					curAttInfo.bulletId = skillParam.bullet_id;
					curAttInfo.damageGroupId = skillParam.damage_group_id;
					curAttInfo.pos = parentInfo.pos;
					curAttInfo.actionType = m_actionType;
					attackCtrl.GenerateDamage (curAttInfo);
				}
			}
		}
	}

	//--------------------------------------------
	// アクションに対するエフェクト
	//--------------------------------------------
	private void _ActionEffect( CHR_ACTION_TYPE actionType )
	{
		// Only attack, skill and item actions have an effect step; any other type does nothing.
		switch( actionType ) {
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_COUNTER_ATTACK:
				_SkillActionEffect( actionType );
				break;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_USE_ITEM:
				_ItemActionEffect();
				break;
		}
	}

	//--------------------------------------------
	// アクションのエフェクトを呼ぶ
	//--------------------------------------------
	public override void CallActionEffect( CHR_ACTION_TYPE actionType )
	{
		// Public entry that other code uses to run one effect step for the given action.
		_ActionEffect( actionType );
	}

	//--------------------------------------------
	// アクション呼び出し
	//--------------------------------------------
	public override bool CallAction( CHR_ACTION_TYPE actionType )
	{
		// Sets the action and runs BeginAction directly, so WaitInput's turn statistics and
		// ProcessActCount are not applied.
		m_actionType	= actionType;
		return BeginAction();
	}

	//--------------------------------------------
	// Input型から相応のAction型の変換処理
	//--------------------------------------------
	private CHR_ACTION_TYPE _ConvertToInput( InputDefines.INPUT_TYPE inputType )
	{
		// Maps an input to its action; unlisted inputs give NONE. The direction pairs are the
		// reverse of _ConvertToAction.
		CHR_ACTION_TYPE resultType                  = CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;

		switch( inputType ) {
			case InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_RIGHT:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_RIGHT:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_RIGHT:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_BACK:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_LEFT:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_LEFT:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_LEFT:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_NORMAL_ATTACK:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_1:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_2:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_3:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_4:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_SP:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_IDLE;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_BUDDY_1_MOVE_MISSION:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_BUDY_1_MOVE;
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_BUDDY_2_MOVE_MISSION:
				resultType = CHR_ACTION_TYPE.CHR_ACTION_TYPE_BUDY_2_MOVE;
				break;
		}

		return resultType;
	}


	//--------------------------------------------
	// CHR_ACTION_TYPEから相応のInputType型の変換処理
	//--------------------------------------------
	InputDefines.INPUT_TYPE _ConvertToAction( CHR_ACTION_TYPE actionType )
	{
		// Maps walks back to their direction input and everything else to INPUT_TYPE_IDLE, for
		// which _IsAbleToMove returns false.
		InputDefines.INPUT_TYPE resultType          = InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE;

		switch (actionType) {
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK :
			resultType = InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK:
			resultType = InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_RIGHT;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK:
			resultType = InputDefines.INPUT_TYPE.INPUT_TYPE_RIGHT;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK:
			resultType = InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_RIGHT;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK:
			resultType = InputDefines.INPUT_TYPE.INPUT_TYPE_BACK;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK:
			resultType = InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_LEFT;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK:
			resultType = InputDefines.INPUT_TYPE.INPUT_TYPE_LEFT;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK:
			resultType = InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_LEFT;
			break;
		}

		return resultType;
	}

	//--------------------------------------------
	// 移動可能かどうか
	//--------------------------------------------
	private bool _IsAbleToMove( InputDefines.INPUT_TYPE inputType )
	{
		bool ret                                = false;
		DungeonMapCtrl map                      = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

		// Front is +y and right is +x on the map grid: at (2,3), FRONT_RIGHT asks whether (3,4)
		// can be walked to from (2,3). Inputs that are not directions return false.
		int[] currentChrPos                     = m_owner.GetMapPosition();

		int[] desPos                            = m_owner.GetMapPosition();
		int desX                                = desPos[0];
		int desY                                = desPos[1];

		switch (inputType) {
			case InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT:
				ret = map.IsAbleToWalk( currentChrPos[0], currentChrPos[1], desX, desY + 1, m_owner );
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_RIGHT:
				ret = map.IsAbleToWalk( currentChrPos[0], currentChrPos[1], desX + 1, desY + 1, m_owner );
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_RIGHT:
				ret = map.IsAbleToWalk( currentChrPos[0], currentChrPos[1], desX + 1, desY, m_owner );
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_RIGHT:
				ret = map.IsAbleToWalk( currentChrPos[0], currentChrPos[1], desX + 1, desY - 1, m_owner );
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_BACK:
				ret = map.IsAbleToWalk( currentChrPos[0], currentChrPos[1], desX, desY - 1, m_owner );
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_LEFT:
				ret = map.IsAbleToWalk( currentChrPos[0], currentChrPos[1], desX - 1, desY - 1, m_owner );
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_LEFT:
				ret = map.IsAbleToWalk( currentChrPos[0], currentChrPos[1], desX - 1, desY, m_owner );
				break;
			case InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_LEFT:
				ret = map.IsAbleToWalk( currentChrPos[0], currentChrPos[1], desX - 1, desY + 1, m_owner );
				break;
		}

		return ret;
	}

	//--------------------------------------------
    // スキルアニメーションのトリガーを引く
    //--------------------------------------------
	public override void TriggerSkillAnimation( CHR_ACTION_TYPE actionType ) {
		_TriggerSkillAnimation (actionType);
	}

	/// <summary>
	/// Starts the skill motion for an action. Normal and counter attacks use SkillIndex 4, skills 1
	/// to 4 use 0 to 3, SP uses 5, and other types fall back to 0. While charging it plays a named
	/// clip directly, otherwise it fires the Skill trigger. It then flashes the target cells and
	/// plays a voice chosen from m_skillParam.
	/// </summary>
	private void _TriggerSkillAnimation( CHR_ACTION_TYPE actionType )
	{
		ChrAnimatorCtrl animator        = m_owner.GetModelCtrl().GetChrAnimator();
		int index                       = 0;

		switch (actionType) {
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK:
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_COUNTER_ATTACK:
			index = 4;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1:
			index = 0;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2:
			index = 1;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3:
			index = 2;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4:
			index = 3;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP:
			index = 5;
			break;
		}
		animator.SetValue( index, "SkillIndex" );
		// Enemies use the loop clip and other heroes the start clip; a charging hero's skill 3
		// plays "SkillStart_2".
		string prefix = m_owner.GetHeroType() == HERO_TYPE.HERO_TYPE_ENEMY ? "SkillLoop_" : "SkillStart_";
		if (m_cantCount > 0) {
			animator.PlayAnime( prefix + index );
		} else {
			animator.SetTrigger( "Skill" );
		}

		// Attack cells flash here only when there is no charge; a charge already flashed them as
		// not attackable during setup.
		if( m_cantCount == 0 ) {
			// スキルの仕掛け 撃ち込みのみ予兆対応
			_SkillFlash( m_skillParam );
		}

		{
			ParameterManager paramMgr               = GameManager.GetInstance().GetParamManager();
            SoundManager soundManager               = GameManager.GetInstance().GetSoundManager();
			SKILL_EFFECT_TYPE skillType             = (SKILL_EFFECT_TYPE)m_skillParam.type;

			// Voices play only for non-enemy heroes using skills, not for normal or counter
			// attacks; an attack skill with a condition uses the debuff voice.
			if( m_owner.GetHeroType() != HERO_TYPE.HERO_TYPE_ENEMY ) {
				HeroParam heroParam = paramMgr.GetHeroParam(m_owner.GetHeroId());
				if (actionType != CHR_ACTION_TYPE.CHR_ACTION_TYPE_COUNTER_ATTACK 
				    && actionType != CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK && heroParam != null) {
					if (SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_ATTACK == skillType ) {
						if( m_skillParam.condition_id != 0 ) {
                            soundManager.GenerateVoice(heroParam.voice_group_id, (int)VOICE_TYPE.SKILL_DEBUFF);
						} else {
                            soundManager.GenerateVoice(heroParam.voice_group_id, (int)VOICE_TYPE.SKILL_ATTACK);
						}
					} else if ( SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_BUFF == skillType ) {
                        soundManager.GenerateVoice(heroParam.voice_group_id, (int)VOICE_TYPE.SKILL_BUFF);
					} else if ( SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_RECOVERY == skillType ) {
                        soundManager.GenerateVoice(heroParam.voice_group_id, (int)VOICE_TYPE.SKILL_RECOVERY);
					}
				}
			}
		}
	}

	//--------------------------------------------
    // アクションアニメーションを再生する
    //--------------------------------------------
	public override void TriggerPlayActionAnimation( CHR_ACTION_TYPE actionType )
	{
		ChrAnimatorCtrl animator                = m_owner.GetModelCtrl().GetChrAnimator();
		// Playing the action clip ends any charge state. The index mapping matches
		// _TriggerSkillAnimation, so SP plays "SkillAction_5".
		m_cantState                             = CHR_CANT_STATE.CHR_CANT_STATE_NONE;
		int index                               = 0;
		switch (actionType) {
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK:
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_COUNTER_ATTACK:
			index = 4;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1:
			index = 0;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2:
			index = 1;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3:
			index = 2;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4:
			index = 3;
			break;
		case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP:
			index = 5;
			break;
		}
		animator.SetValue( index, "SkillIndex" );

		animator.PlayAnime( "SkillAction_" + index );
	}

	//--------------------------------------------
	// アクションタイプ取得
	//--------------------------------------------
	public override CHR_ACTION_TYPE GetActionType()
	{
		return m_actionType;
	}

	//--------------------------------------------
	// 前回のアクションタイプを取得
	//--------------------------------------------
	public override CHR_ACTION_TYPE GetPrevActionType()
	{
		return m_prevActionType;
	}

	//--------------------------------------------
	// 前回のアクションタイプを設定
	//--------------------------------------------
	public override void SetPrevAction( CHR_ACTION_TYPE actionType )
	{
		m_prevActionType	= actionType;
	}

	//--------------------------------------------
	// アクションタイプからスキルタイプ変換
	//--------------------------------------------
	private SKILL_TYPE _GetSkillTypeByAction( CHR_ACTION_TYPE actionType )
	{
		// Same mapping that _SetupSkillAction uses to pick the skill data; other types give NONE.
		switch( actionType ) {
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK:
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_COUNTER_ATTACK:
				return SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1:
				return SKILL_TYPE.SKILL_TYPE_SKILL_1;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2:
				return SKILL_TYPE.SKILL_TYPE_SKILL_2;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3:
				return SKILL_TYPE.SKILL_TYPE_SKILL_3;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4:
				return SKILL_TYPE.SKILL_TYPE_SKILL_4;
			case CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_SP:
				return SKILL_TYPE.SKILL_TYPE_SKILL_SP;
		}
		return SKILL_TYPE.SKILL_TYPE_NONE;
	}

	//---------------------------------------------
	// 敵先頭キャラ撃ち込み時に予告に対応している
	//---------------------------------------------
	private void _SkillFlash( ActionSkillParam actionSkill )
	{
		// Each affected cell is flashed with a point type derived from the skill's effect type.
		DungeonMapCtrl map						= GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		List<DamageDefines.DAMAGE_SEARCH_INFO> posList = GetActionSkillPosList(actionSkill);
		DungeonMapDefine.POINT_TARGET_TYPE pointType    = _GetPointTargetType(actionSkill);

		foreach (DamageDefines.DAMAGE_SEARCH_INFO curPos in posList) {
			map.OnEffect(pointType, curPos.pos );
		}
	}

	//----------------------------------------------
	// 待機時に対応している
	//----------------------------------------------
	private void _SkillCantFlash( ActionSkillParam actionSkill )
	{
		// Charge version: the affected cells get the cannot-attack flash, with no point type.
		DungeonMapCtrl map						= GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		List<DamageDefines.DAMAGE_SEARCH_INFO> posList = GetActionSkillPosList(actionSkill);

		foreach (DamageDefines.DAMAGE_SEARCH_INFO curPos in posList) {
			map.OnEffectCantAttack (curPos.pos );
		}
	}

	//--------------------------------------------
	// 行動対象の位置リストを取得
	//--------------------------------------------
	public List<DamageDefines.DAMAGE_SEARCH_INFO> GetActionSkillPosList( ActionSkillParam actionSkill )
	{
		// Built from the stored m_skillParam and m_targetPos, so the cells follow the last skill
		// setup.
		return DamageUtility.GetSkillDamagePosList(m_skillParam, m_owner, m_targetPos);
	}

	/// <summary>
	/// Attack and recovery map to their own point types. Buff and condition recovery share assist,
	/// reborn and move share charge, and any other type gives NONE.
	/// </summary>
	private DungeonMapDefine.POINT_TARGET_TYPE _GetPointTargetType( ActionSkillParam skillParam )
	{
		DungeonMapDefine.POINT_TARGET_TYPE pointType    = DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_NONE;

		switch ((SKILL_EFFECT_TYPE)skillParam.type) {
		case SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_ATTACK:
			pointType = DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK;
			break;
		case SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_RECOVERY:
			pointType = DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_RECOVERY;
			break;
		case SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_BUFF:
		case SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_CONDITION_RECOVERY:
			pointType = DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ASSIST;
			break;
		case SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_REBORN:
		case SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_MOVE:
			pointType = DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_CHARGE;
			break;
		}

		return pointType;
	}

	//--------------------------------------------
	// 全てを復元する
	//--------------------------------------------
	private void _SkillSetActiveParts()
	{
		DungeonMapCtrl map              = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		CharacterManager characterMgr   = GameManager.GetInstance().GetCharacterManager();
		DungeonMapObjectManager objectMgr = GameManager.GetInstance().GetDungeonMapObjectManager();
		// An alpha of 1 makes the color plain white. It is applied to panels, walls, map objects,
		// living enemies and heroes, and light walls, and also sets the background texture's
		// alpha.
		float alpha = 1.0f;
		Color color     = new Color( alpha, alpha, alpha );

		// パネル
		foreach (PanelParts panel in map.GetPartsList()) {
			Renderer[] r = panel.GetMapObject().GetComponentsInChildren<Renderer>();
			foreach (Renderer rendererTemp in r) {
				// 分からないので色だけを変更する
				rendererTemp.material.color = color;
			}
		}

		// 壁
		foreach (WallParts wall in map.GetWallList()) {
			wall.SetColor( color );
		}

		// オブジェクト
		foreach (DungeonMapObjectCtrl obj in objectMgr.GetObjectList()) {
			obj.SetColor( color );
		}

		// 敵リスト
		List<CharacterCtrl> enemyList = characterMgr.GetEnemyCtrlList();
		foreach (CharacterCtrl enemyChr in enemyList) {
			if( !enemyChr.IsDead() ) {
				enemyChr.GetModelCtrl().SetColor( color );
			}
		}

		// 味方リスト
		List<CharacterCtrl> myList = characterMgr.GetAllHeroList();
		foreach (CharacterCtrl myChr in myList) {
			if( !myChr.IsDead() ) {
				myChr.GetModelCtrl().SetColor( color );
			}
		}

        // 透明な光の壁
        foreach(DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO light_wall_info in map.GetLightWallInfoList())
        {
            light_wall_info.lightWallMapParts.SetColor( color );
        }

		// The background is looked up by name each time, and any step of the lookup may be missing
		// without error.
		GameObject bgObj                = GameObject.Find( "BackGround" );
		if (bgObj != null) {
			GameObject texObj           = bgObj.FindDeep( "Texture" );
			if (texObj != null) {
				UITexture tex           = texObj.GetComponent<UITexture>();
				if (tex != null) {
					tex.alpha           = alpha;
				}
			}
		}
	}

	//--------------------------------------------
	// 入力タイプ取得
	//--------------------------------------------
	private InputDefines.INPUT_TYPE GetInputType()
	{
		// With no operator or manipulator, the input is NONE.
		InputDefines.INPUT_TYPE ret = InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;
		CharacterOperator op = m_owner.GetOperator();
		if (op == null) {
			return ret;
		}

		ChrManipurator manip = op.GetManipurator();
		if (manip == null) {
			return ret;
		}
		// A reserved move step, when present, is written into the manipulator first, so the value
		// read back below is the reserved one; otherwise the manipulator's own input is returned.
		CHR_ACTION_TYPE type = GetReservedActionType();
		ret = ChrUtility.ConvertToInputType( type );
		if( ret != InputDefines.INPUT_TYPE.INPUT_TYPE_NONE ) {
			manip.SetInputType( ret );
		}
		ret = manip.GetInputType();

		return ret;
	}

	//--------------------------------------------
    // NextAction を元にActionTypeを導き出す
    //--------------------------------------------
	public CHR_ACTION_TYPE GetReservedActionType() {
		// A queued move node is split into single steps toward its destination. The node is added
		// back Count - 1 times and the first step is returned, so a destination three steps away
		// yields the first step now and adds the same node twice more for the steps that follow.
		// Other nodes yield NONE.
		ChrActionNode actionNode        = GetNextAction();
		if (actionNode is ChrActionNode_Move) {
			ChrActionNode_Move moveNode = actionNode as ChrActionNode_Move;
			List<CHR_ACTION_TYPE> curList = ChrUtility.ConvertToInputTypeListFromPos (m_owner, moveNode.GetDestination () );
			for (int i = 0; i < curList.Count - 1; ++i) {
				AddAction( moveNode );
			}

			// 一番最初
			return curList.First();
		}
		return CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
	}


	/// <summary>
	/// 行動回数カウント
	/// </summary>
	void ProcessActCount() {
		// Each act advances the counters of the FreeInstruction and HopeVoice special effects when
		// the owner has them, and then the act count itself.
		ChrSpEffectCtrl spEffectCtrl = m_owner.GetSpEffectCtrl();
		// 自由な指示があるなら消費を行う
		SpEffect_FreeInstruction freeInstruction = spEffectCtrl.GetSpEffect(typeof(SpEffect_FreeInstruction)) as SpEffect_FreeInstruction;
		if (freeInstruction != null) {
			freeInstruction.UpdateCount();
		}
		// ほしい声がかかる
		SpEffect_HopeVoice hopeVoice = spEffectCtrl.GetSpEffect(typeof(SpEffect_HopeVoice)) as SpEffect_HopeVoice;
		if (hopeVoice != null) {
			hopeVoice.UpdateCount();
		}
		IncreaseActCount();
	}

	/// <summary>
	/// ドラ物語の処理お互いがクリティカルなら 3rank下か（仮）ドラに合わせたタイプとしたか
	/// </summary>
	private bool _IsSkillKindDecision() {

		// 通常攻撃の場合は処理しない
		if (m_skillActionType != CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1 &&
			m_skillActionType != CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2 &&
			m_skillActionType != CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3 &&
			m_skillActionType != CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_4) {
			// Only skills 1 to 4 can qualify.
			return false;
		}

		// 空白の場合は処理しない
		if (m_skillParam == null ||
			m_skillParam.rarity < 3) {
			// The skill must have a rarity of 3 or more.
			return false;
		}

		ChrActionProperties prop = m_owner.GetActionProperties();
		BattleStateManager battleState = GameManager.GetInstance().GetBattleStateManager();
		DestinyCardParam dora = battleState.GetDora();
		DestinyCardParam uraDora = battleState.GetUraDora();

		// 共通
		if (dora == null || uraDora == null) {
			// Both dora and uraDora must be set.
			return false;
		}

		HeroCtrl heroCtrl;
		heroCtrl = m_owner as HeroCtrl;
		if (heroCtrl == null) {
			return false;
		}

		// The critical flag rolled in _SetupSkillAction must be on.
		if (!prop.IsFlagSet(FLAG_TYPE.FLAG_TYPE_IS_CRITICAL)) {
			return false;
		}

		// ランク4未満の場合
		HeroParam heroParam = heroCtrl.GetHeroParam();
		// The hero must have a rarity of 4 or more.
		if (heroParam == null || heroParam.rarity < 4) {
			return false;
		}

		CARD_TYPE cardType = ChrUtility.ToCardFromWeapon((WEAPON_TYPE)heroParam.weapon_type);

		// 膨張ドラの場合
		if (dora.destiny_type == (int)BattleDefine.CARD_TYPE.CARD_TYPE_HUKURAMI) {
			// Each of dora and uraDora must match. A HUKURAMI card needs the BULGING flag, a
			// KUBOMI card needs the DEPRESSION flag, and any other card must equal the hero's
			// weapon card type. For example, dora equal to the weapon card plus uraDora HUKURAMI
			// with BULGING set passes.
			if(!prop.IsFlagSet(FLAG_TYPE.FLAG_TYPE_BULGING)) {
				return false;
			}
		}
		// 恐慌ドラの場合
		else if (dora.destiny_type == (int)BattleDefine.CARD_TYPE.CARD_TYPE_KUBOMI) {
			if(!prop.IsFlagSet(FLAG_TYPE.FLAG_TYPE_DEPRESSION)) {
				return false;
			}
		} else if (dora.destiny_type != (int)cardType) {
			// 非該当
			return false;
		}

		// 膨張ドラの場合
		if (uraDora.destiny_type == (int)BattleDefine.CARD_TYPE.CARD_TYPE_HUKURAMI) {
			if(!prop.IsFlagSet(FLAG_TYPE.FLAG_TYPE_BULGING)) {
				return false;
			}
		}
		// 恐慌ドラの場合
		else if (uraDora.destiny_type == (int)BattleDefine.CARD_TYPE.CARD_TYPE_KUBOMI) {
			if(!prop.IsFlagSet(FLAG_TYPE.FLAG_TYPE_DEPRESSION)) {
				return false;
			}
		} else if (uraDora.destiny_type != (int)cardType) {
			// 非該当
			return false;
		}

		return true;
	}

    //--------------------------------------------
    // Stateの終了を行ったかどうかを判定する
    //--------------------------------------------
    public bool IsStateEnd()
    {
        // True from End until the next Start completes its normal path; a Start that returns early
        // for a charging skill leaves it true.
        return m_isStateEnd;
    }
}
