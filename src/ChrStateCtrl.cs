/*
 * Base class for a character's battle state, whose virtual hooks are called through the turn
 * lifecycle and mostly return fixed defaults for subclasses to override. The base Start stores the
 * character's map position in its target controller and raises the start event. BeginAction and
 * FinishAction share the per-turn list of downed characters held by BattleStateManager. Movement
 * and counter calls all go through CallAction with fixed action types. It also counts actions in
 * the owner's turn against a limit built from game settings, character flags and passive bonuses,
 * and holds a first-in, first-out queue of reserved actions.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラの状態を管理する基底クラス
/// 「BattleStateManager」のステートそれぞれで作用するクラス
/// </summary>
public class ChrStateCtrl
{
	//----メンバ変数----

	// 次行うキャラクターのアクション
	protected CharacterDefine.CHR_ACTION_TYPE m_requestAction = CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
	// 複数アクションで使用するアクションリスト
	private Queue<ChrActionNode> m_actionQueue = new Queue<ChrActionNode>();
	// 所有者ターンでの行動回数
	private int m_actCount = 0;
	// 複数行動のとき行動を終えたか
	private bool m_isFinishMultipleAct = false;
	// パッシブスキルによって増加する行動回数
	private int m_passiveCount = 0;

	//----メンバ関数----

	// コンストラクタ
	public ChrStateCtrl(){}

	// 初期化
	public virtual void Initialize( CharacterCtrl owner ){}
	// 更新
	public virtual void Update(){}
	// カットインコントローラを取得
	public virtual HeroCutInCtrl GetCutInCtrl(){ return null; }
	
	// 現在のアクション状態を取得
	public virtual CharacterDefine.CHR_ACTION_TYPE
		GetActionType()
	{
		return CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
	}

	// 直前のアクション状態を取得
	public virtual CharacterDefine.CHR_ACTION_TYPE
		GetPrevActionType()
	{
		return CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
	}

	// アクションの終了を設定
	public virtual void SetActionEnd( bool actionEnd ){}

	// アクションのキャンセル
	public virtual void CancelCant(){}
	
	// スキルアニメーションを呼び出す
	public virtual void TriggerSkillAnimation( CharacterDefine.CHR_ACTION_TYPE actionType ){}
	// アクションのアニメーションを呼び出す
	public virtual void TriggerPlayActionAnimation( CharacterDefine.CHR_ACTION_TYPE actionType ){}
	// カウンター開始
	public virtual bool CounterBegin()
	{
		return CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_COUNTER_ATTACK );
	}
	// アクターのアクションが終了したか
	public virtual bool IsEndAction(){ return true; }
	
	// 行動設定
	public virtual void SetAction( CharacterDefine.CHR_ACTION_TYPE actionType )
	{
		// The base class only stores the request; the field is protected so subclasses can read
		// it.
		m_requestAction = actionType;
	}
	// 直前の行動の設定
	public virtual void SetPrevAction( CharacterDefine.CHR_ACTION_TYPE actionType ){}
	// 戦闘不能状態の取得
	public virtual CharacterDefine.CHR_CANT_STATE GetCantState()
	{
		return CharacterDefine.CHR_CANT_STATE.CHR_CANT_STATE_NONE;
	}

	// エフェクト生成
	public virtual void CallActionEffect( CharacterDefine.CHR_ACTION_TYPE actionType ){}

	//アクション呼び出し
	public virtual bool CallAction( CharacterDefine.CHR_ACTION_TYPE actionType )
	{
		// The base version does nothing and reports success, so every move and counter helper
		// above succeeds with no effect unless a subclass overrides this.
		return true;
	}

	// 前に移動
	public virtual bool CallFrontMoveAction()
	{
		return CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK );
	}

	// 右前に移動
	public virtual bool CallFrontRightMoveAction()
	{
		return CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK );
	}

	// 右に移動
	public virtual bool CallRightMoveAction()
	{
		return CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK );
	}

	// 右後ろに移動
	public virtual bool CallBackRightMoveAction()
	{
		return CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK );
	}

	// 後ろに移動
	public virtual bool CallBackMoveAction()
	{
		return CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK );
	}

	// 左後ろに移動
	public virtual bool CallBackLeftMoveAction()
	{
		return CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK );
	}

	// 左に移動
	public virtual bool CallLeftMoveAction()
	{
		return CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK );
	}

	// 左前に移動
	public virtual bool CallFrontLeftMoveAction()
	{
		return CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK );
	}

	//--------------------ライフサイクルイベント---------------------

	// ターン開始時のステートの最初に呼び出し
	public virtual bool Start()
	{
		CharacterCtrl charaCtrl = GetCharacterCtrl();
		if( charaCtrl != null )
		{
			TargetCtrl targetCtrl = charaCtrl.GetTargetCtrl();
			if( targetCtrl != null )
			{
				// This is skipped when there is no character or target controller; the base
				// GetCharacterCtrl returns null, so it runs only in subclasses.
				targetCtrl.SetStartPosition( charaCtrl.GetMapPosition() );
			}
		}

		ActionUtility.Calls( EventManager.GetInstance().onCharaStart, this );
		
		return true;
	}
	
	// オブジェクトのアクション待ち
	public virtual bool WaitObjectAction()
	{
		return true;
	}

	// オブジェクトの入力待ち
	public virtual bool WaitObjectInput()
	{
		return true;
	}
	
	// 入力待ち
	public virtual bool WaitInput()
	{
		return true;
	}

	public virtual bool BeginObjectAction()
	{
		return true;
	}

	// 行動選択後、アクション呼び出し前に呼ばれる
	public virtual bool BeginAction()
	{
        BattleStateManager stateManager = BattleStateManager.GetInstance();
        // Clearing here means that the list FinishAction reads holds only characters added after
        // the action began.
        stateManager.ClearTurnDeadChara();
        ActionUtility.Calls( EventManager.GetInstance().onCharaBeginAction, this );
		return true;
	}

	// アクション待ち
	public virtual bool WaitAction()
	{
		return true;
	}

	// ターン終了時
	public virtual bool End()
	{
		ActionUtility.Calls( EventManager.GetInstance().onCharaEnd, this );
		return true;
	}

	// アクション終了時に呼ばれる
	public virtual bool FinishAction()
	{
        BattleStateManager stateManager = BattleStateManager.GetInstance();
        List<CharacterCtrl> deadTurnList = stateManager.GetTurnDeadList();
        // 自身が生存していて、このターンに倒れたキャラクターがいれば死亡演出をまとめて登録する
        if( !GetCharacterCtrl().IsDead() && deadTurnList.Count > 0 )
        {
            // A single event carries all the characters downed this turn.
            EventNode_MultiDead multiDeadEvent = new EventNode_MultiDead();
            multiDeadEvent.SetDeadCharaList( deadTurnList );
            stateManager.AddEvent( multiDeadEvent );
        }
		// The list is cleared even when no event was added, such as when the owner itself is dead.
		// IsDead above needs a subclass whose GetCharacterCtrl returns a character.
		stateManager.ClearTurnDeadChara();

        return true;
	}

	// 条件判定
	public virtual bool ConditionBegin(){ return true; }
	
	// スペシャルエフェクト開始
	public virtual bool SpEffectBegin(){ return true; }

	// オブジェクトエフェクト開始
	public virtual bool ObjectEffectBegin(){ return true; }

	// パネルエフェクト開始
	public virtual bool PanelEffectBegin(){ return true; }

	// キャラクター取得
	public virtual CharacterCtrl GetCharacterCtrl(){ return null; }

	// 所有者ターンでの行動回数を１回増やす
	public void IncreaseActCount()
	{
		m_actCount++;

		// The limit is worked out again on every call. For example, with a limit of 1, the first
		// action makes the count 1, which is at least 1, so the flag is set.
		if( GetMultipleActCount() >= GetMultipleActLimit() )
		{
			m_isFinishMultipleAct = true;
		}
	}

    // 所有者ターンでの行動回数を１回減らす
    public void DecreaseActCount()
    {
        // This undoes one action; the finished flag is cleared once the count falls back below the
        // limit.
        m_actCount--;

        if (GetMultipleActCount() < GetMultipleActLimit())
        {
            m_isFinishMultipleAct = false;
        }
    }

	// ターン最初の状態に戻す(主にゲームのリスタートボタンで使用)
	public void ResetOwnerTurnProperty()
	{
		// Only the counters, the queue and the flag are reset; the other inputs to the limit come
		// from game and character properties.
		m_actCount = 0;
		m_passiveCount = 0;

		m_actionQueue.Clear();
 		m_isFinishMultipleAct = false;
	}

	// 所有者ターンでの行動回数
	public int GetMultipleActCount() { return m_actCount; }
	// パッシブ効果によって増減するターン行動回数
	public void AddCountByPassive()
	{
		m_passiveCount++;
	}

	// 所有者ターンでの行動可能な回数
	public int GetMultipleActLimit()
	{
		GameProperties gameProperty = GameManager.GetInstance().GetGameProperties();

		// The base limit is a game setting; character flags and passive bonuses are added on top.
		int limit = gameProperty.GetGameValue( GameDefines.GAME_VALUE_TYPE.GAME_VALUE_TYPE_MULTIPLE_ACT_LIMIT );

		// チキンをチェック
		CharacterCtrl chr = GetCharacterCtrl();
		if( chr.GetActionProperties().IsFlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_CHICKEN ) )
		{
			limit += 4;
		}

		// 素早い化をチェック
		if( chr.GetActionProperties().IsFlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_QUICK ) )
		{
			limit ++;
		}

		// n回行動する系のフラグ
		if ( chr != null )
		{
			limit += chr.GetActionProperties().GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_N_TURN_ACT_COUNT );
		}

		// For example, a base of 1 with QUICK, an N-turn value of 0 and two passive bonuses gives
		// 1+1+0+2 = 4.
		limit += m_passiveCount;
		
		return limit;
	}

	//　行動完了
	public void ToFinishMultipleAct() { m_isFinishMultipleAct = true; }
	//　行動完了のチェック
	public bool IsFinishMultipleAct() { return m_isFinishMultipleAct; }

	//　登録されたアクションリストに追加する
	public void AddAction( ChrActionNode actionNode )
	{
		m_actionQueue.Enqueue( actionNode );
	}

	//　保存したアクションがあったらそのアクションを返す
	public ChrActionNode GetNextAction()
	{
		// An empty queue returns null instead of letting Dequeue throw.
		if( 0 == m_actionQueue.Count )
		{
			return null;
		}

		// Actions come out in the order AddAction queued them.
		return m_actionQueue.Dequeue();
	}

	//　登録されているアクションがあるかチェック
	public bool HasReservedAction() { return 0 < m_actionQueue.Count; }
}
