/*
 * Turns touch input into a battle command for one hero. Each frame it waits until the battle state
 * asks this character for input, reads the tapped map cell, and sends it to item, skill, wait,
 * move or buddy handling depending on the battle UI state. The result is an input type and a
 * target position that callers read back through GetInputType and GetTargetPos. Skill and item
 * targeting is a small state machine in m_skillUseState: setup, then one or two selection stages,
 * where tapping the same target again confirms it. Initialize must run before Update, and Destroy
 * undoes its subscription.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CharacterDefine;
using ChrUtilities;
using ManipurateDefine;
using Constants = ManipurateDefine.Constants;

/// <summary>
/// Overrides the ChrManipurator input hooks (request, query, targets, ClearSelect, SetObjectUsePos
/// and the tap lookup). It keeps a marker object with an arrow, a move sprite and a selection
/// effect in sync with m_arrowPos and m_targetPos.
/// </summary>
public class ChrUIManipurator : ChrManipurator {

	//##############################################################################
	//
	//	メンバ変数
	//
	//##############################################################################

	/// <summary>
	/// 行動ボタンタップ後にパネルのタップを受け付けない時間
	/// </summary>
	private const float				TAP_LOCK_TIME = 0.5f;

	/// <summary>
	/// ターゲットオブジェクト
	/// </summary>
	GameObject						m_selectPosObj;

	/// <summary>
	/// 矢印の位置
	/// </summary>
	int[]							m_arrowPos;

	/// <summary>
	/// 選択キャラハンドル
	/// </summary>
	int								m_selectChrHandle;

	/// <summary>
	/// Each entry pairs a direction-UI object with its offset from the character.
	/// SetActiveDirectionUI looks entries up by that offset, and ClearSelect destroys every listed
	/// object and empties the list.
	/// </summary>
	List<DIRECTION_OBJ_INFO>		m_directionObjList = new List<DIRECTION_OBJ_INFO>();

	/// <summary>
	/// キャラクタ
	/// </summary>
	CharacterCtrl					m_owner;

	/// <summary>
	/// 入力タイプ
	/// </summary>
	InputDefines.INPUT_TYPE			m_inputType;

	/// <summary>
	/// 要求入力タイプ
	/// </summary>
	InputDefines.INPUT_TYPE			m_requestInputType;

	/// <summary>
	/// スキル入力タイプ
	/// </summary>
	InputDefines.INPUT_TYPE			m_skillInputType;

	/// <summary>
	/// スキル使用状況
	/// </summary>
	SKILL_USE_STATE					m_skillUseState;

	/// <summary>
	/// スキルターゲットタイプ
	/// </summary>
	SKILL_TARGET_TYPE				m_skillTargetType;

	/// <summary>
	/// スキル範囲
	/// </summary>
	int								m_skillRange;

	/// <summary>
	/// アイテムスロットIndex
	/// </summary>
	int								m_itemSlotIndex;

	/// <summary>
	/// ダメージグループID
	/// </summary>
	int								m_damageGroupId;

	/// <summary>
	/// スキルエフェクトタイプ
	/// </summary>
	SKILL_EFFECT_TYPE				m_skillEffectType;

	/// <summary>
	/// 矢印オブジェクト
	/// </summary>
	Transform						m_arrowObject;

	/// <summary>
	/// SFX制御オブジェクト
	/// </summary>
	SfxCtrl							m_sfxCtrl;

	/// <summary>
	/// 入力が完了したか否か
	/// </summary>
	bool							m_isInput = false;

	/// <summary>
	/// 方向UIルートオブジェクト
	/// </summary>
	GameObject						m_directionObjRoot;

	/// <summary>
	/// 行動を指示のタップ時間
	/// </summary>
	float							m_behaviourTapTime;

	/// <summary>
	/// ターゲットポジション
	/// </summary>
	int[]							m_targetPos = new int[2];

	/// <summary>
	/// ターゲットのハンドル
	/// </summary>
	int								m_targetHandle = -1;

	/// <summary>
	/// デフォルトターゲットポジション
	/// </summary>
	int[]							m_defaultTargetPos;

	/// <summary>
	/// イベントマネージャー
	/// </summary>
	EventManager					m_eventManager;

	/// <summary>
	/// 移動対象オブジェクト
	/// </summary>
	Transform						m_moveObj;
	/// <summary>
	/// マニピュレーションノード
	/// </summary>
	ManipulationNode				m_manipNode;

	/// <summary>
	/// 行動をさせるキャラクタ
	/// </summary>
	CharacterCtrl					m_actionChara;


	//##############################################################################
	//
	//	パブリックメソッド
	//
	//##############################################################################

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="owner">このマニピュレータの持ち主</param>
	public override void Initialize( CharacterCtrl owner )
	{
		// The target starts as {-1,-1} rather than null. RequestSkill rejects negative coordinates
		// and IsStandby reports not ready, so nothing can be confirmed before a real target is
		// chosen.
		m_targetPos = new int[]{ -1, -1 };
		m_owner = owner;
		
		// One marker prefab is created per manipulator. Its children "Arrow" and "SpriteMove" are
		// looked up below, so the prefab has to contain both of them.
		UnityEngine.Object obj = UnityEngine.Resources.Load( "TargetSymbol/TargetSymbol" );
		if( obj == null ){
			DebugLog.LogError( "ターゲットシンボルがないよ");
		}
		m_selectPosObj = UnityEngine.Object.Instantiate( obj, Vector3.zero, Quaternion.identity ) as GameObject;

		// When the model has a body, the marker starts one unit above the body's local position
		// with its forward axis pointing straight up. Otherwise it keeps the identity placement
		// given to Instantiate.
		GameObject body = m_owner.GetModelCtrl().GetBody();

		if( body != null ){
			m_selectPosObj.transform.localPosition = Vector3.zero;
			m_selectPosObj.transform.localRotation = Quaternion.identity;
			m_selectPosObj.transform.localScale = Vector3.one;
			m_selectPosObj.transform.position = body.transform.localPosition + Vector3.up;
			m_selectPosObj.transform.rotation = Quaternion.LookRotation( Vector3.up );
		}

		m_arrowObject = m_selectPosObj.transform.FindChild( "Arrow" );
		// A zero scale hides the arrow until GenerateArrow or Update gives it a pulsing scale.
		m_arrowObject.localScale = Vector3.zero;

		m_moveObj = m_selectPosObj.transform.FindChild( "SpriteMove" );
		m_moveObj.localScale = Vector3.one;
		// The move sprite stays hidden here; Update only shows it during the player-move and
		// buddy-move UI states.
		m_moveObj.gameObject.SetActive( false );
		m_isInput = false;

		m_eventManager = EventManager.GetInstance();
		// Destroy removes this same delegate, so Destroy has to be called to stop behaviour-button
		// callbacks reaching a discarded manipulator.
		m_eventManager.onTapBehaviourButton.Add( _OnTapBehaviourButton );
	}

	/// <summary>
	/// 矢印を生成する
	/// </summary>
	/// <param name="preX">1つ前のマップ位置X</param>
	/// <param name="preY">1つ前のマップ位置Y</param>
	/// <param name="tgtX">次のマップ位置X</param>
	/// <param name="tgtY">次のマップ位置Y</param>
	public void GenerateArrow( int preX, int preY, int tgtX, int tgtY )
	{
		// Draws the arrow from the previous cell (preX, preY) toward the next cell. If the next
		// cell belongs to a character spread over several cells, the far end moves to the average
		// of its collider cells. Example: pre (2,3) and a character on (4,3) and (5,3) give an end
		// of (4.5,3), a vector of (-2.5,0), and an arrow height of 900.
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		
		Vector3 pos = new Vector3( (float)tgtX, 0.3f, (float)tgtY );
		// The selection effect is placed at the raw target cell, 0.3 above the floor.
		// _SetSelectSfx then re-centres it on any character that occupies that cell.
		_SetSelectSfx( pos );
		
		int[] tgt = new int[2];
		tgt[0] = tgtX;
		tgt[1] = tgtY;
		
		// The Vector3 is converted to Vector2 here, which keeps x and y; its z is zero anyway.
		Vector2 preVec = new Vector3( preX, preY );
		// The target tile is used for the collider lookup. Arrow direction and
		// length are both computed from preVec toward this tile or averaged point.
		Vector2 tgtVec = new Vector3( tgtX, tgtY);
		
		CharacterCtrl targetChara = characterManager.GetCharacterByColliderPosition( (int)tgtVec.x, (int)tgtVec.y );
		if( targetChara != null ){
			Vector2 ave = VectorUtility.VectorEx.Average( targetChara.GetColliderPositionList() );
			tgtVec = new Vector3( ave.x, ave.y );
		}
		
		if( m_arrowObject != null ){
			Vector2 vec = new Vector2( preVec[0] - tgtVec[0],preVec[1] - tgtVec[1] );
			Vector2 dir = vec.normalized;
			// The vector runs from the far end to the marker's cell, and its x is mirrored before
			// the arrow's up axis is turned onto it. Example: pre (2,3) and target (4,3) give dir
			// (-1,0), so the arrow turns toward (1,0).
			m_arrowObject.localRotation = Quaternion.FromToRotation( Vector3.up, new Vector2( dir.x * -1.0f ,dir.y ) );
			// The arrow texture grows by 360 units for each tile of distance, so its length
			// matches the gap between the two cells.
			m_arrowObject.GetComponent<UITexture>().height = (int)( vec.magnitude * 360.0f );

			// Moving the marker to the previous cell anchors the arrow's base there, and the
			// rotation above points it toward the target.
			m_selectPosObj.transform.position = new Vector3( preVec[0] ,0.0f , preVec[1] );

			// |sin(5t)| runs from 0 to 1 and repeats about every 0.63 seconds. This makes the
			// arrow's height scale pulse between 0.8 and 1.0.
			float time = Mathf.Abs( Mathf.Sin( Time.time * 5.0f ) );
			Vector3 scale = Vector3.one;
			scale.y = 0.8f + time * 0.2f;
			m_arrowObject.transform.localScale = scale;
		}
		
		// The raw target tile is stored, not the averaged point, so later code that compares cells
		// sees whole grid coordinates.
		m_arrowPos = tgt;	
		
		// Asks the owner's HP/condition display to show the move-target effect for this arrow.
		m_owner.GetActionCtrl().GetHpConditionCtrl().RequestTargetSfx( DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_MOVE );
		
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		// The steps below run in a fixed order each frame: event gate, turn checks, death
		// handling, an early return once an input exists, deferred requests, arrow drawing, tap
		// handling, then per-UI-state input.
		BattleStateManager battleStateMgr = GameManager.GetInstance().GetBattleStateManager();
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

		ChrConditionCtrl conditionCtrl = m_owner.GetActionCtrl().GetConditionCtrl();
		
		BattleUIManager battleuiMgr = GameManager.GetInstance().GetBattleUIManager();
		BattleUIDefine.BATTLE_UI_STATE uiState = battleuiMgr.GetBattleUIState();
		CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
		ChrGameCalculator gameCalc = m_owner.GetGameCalculator();
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		int[] mapPos = m_owner.GetMapPosition();

		// While any battle event is queued, the frame does nothing at all, including the death
		// cleanup below.
		if( battleStateMgr.GetEventList().Count > 0 ){
			return;
		}
		
		// Whenever it is not this character's turn, or the turn is not waiting for input, the
		// chosen input is cleared every frame. An input therefore only survives while the battle
		// waits on this character.
		int handle = battleStateMgr.GetCurrentChrHandle();
		if( handle != m_owner.GetChrHandle() || battleStateMgr.GetChrBattleState() != GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT ){
			m_inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;
		}
		
		// At the start of this character's action, the random-input latch and the arrow are reset,
		// so the next input wait can pick again.
		if( handle == m_owner.GetChrHandle() && battleStateMgr.GetChrBattleState() == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_ACTION_BEGIN ){
			m_isInput = false;
			m_arrowPos = null;
		}

		if( m_manipNode == null ){
			dungeonMap.StopPointFlashing( DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_INPUT );
		}

		// A dead owner hides the marker, move sprite and effect and clears the selection. Because
		// ClearSelect also restarts the battle UI state, this repeats every frame while the owner
		// stays dead.
		if( m_owner.IsDead() ){
			m_selectPosObj.SetActive( false );
			m_moveObj.gameObject.SetActive( false );
			_CancelSelectSfx();
			ClearSelect();
			return ;
		}
		
		// Once an input type is set, the rest is skipped; the battle flow picks the input up
		// through GetInputType.
		if( m_inputType != InputDefines.INPUT_TYPE.INPUT_TYPE_NONE ){
			return;
		}
		
		if( handle == m_owner.GetChrHandle() && battleStateMgr.GetChrBattleState() == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT ){
			// Under the berserker or chicken condition, the input and target come from
			// CalcRandomInput instead of taps. m_isInput makes this happen once per turn until
			// ACTION_BEGIN resets it.
			if( conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BERSERKER ) || conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN ) ){
				if( !m_isInput ){
					INPUT_INFO inputInfo = gameCalc.CalcRandomInput( mapPos );
					m_inputType = inputInfo.inputType;
					m_targetPos = inputInfo.targetPos;
					m_isInput = true;
				}
			}
		}
		
		
		// Requests from RequestSkill, RequestUseItem and RequestInput only become the real input
		// here, on the next frame, and that frame then ends. Confirming therefore takes effect one
		// Update after the call.
		if( m_requestInputType != InputDefines.INPUT_TYPE.INPUT_TYPE_NONE ){
			m_inputType = m_requestInputType;
			m_requestInputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;
			return ;
		}
		
		
		m_selectPosObj.SetActive( true );
		
		// The character under the tap is only used by the default UI-state branch further down.
		CharacterCtrl owner = _GetTapCharacter();
		
		// With no arrow position, every selection visual is hidden, including the idle marker on
		// the acting character.
		if( m_arrowPos == null ){
			m_selectPosObj.SetActive( false );
			m_moveObj.gameObject.SetActive( false );
			if( m_actionChara != null ){
				m_actionChara.GetActionCtrl().GetHpConditionCtrl().SetVisibleIdle( false );
			}
			_CancelSelectSfx();
		} else {

			Vector3 pos = new Vector3( (float)m_arrowPos[0], 0.3f, (float)m_arrowPos[1] );

			_SetSelectSfx( pos );
			if( m_arrowObject != null ){
				
				int[] tgt = null;
				CharacterCtrl chara = null;
				// The arrow links the selected cell with the acting character, or with the tracked
				// target character if m_targetHandle is set and that character is alive. A missing
				// or dead tracked character clears the selection, which nulls m_arrowPos; that is
				// why the check just below tests it again.
				tgt = m_actionChara.GetMapPosition();
				
				if( m_targetHandle != -1 ){
					chara = charaMgr.GetCharacterByHandle( m_targetHandle );
					if( chara != null && !chara.IsDead() ){
						tgt = chara.GetMapPosition();
					} else {
						ClearSelect();
					}
				}
				
				
				if( tgt != null && m_arrowPos != null ){
					// The arrow's end is the selected cell, or the centre of a character spread
					// over several cells there. As in GenerateArrow, the vector runs from that end
					// to the marker, which sits on the acting character.
					float[] pre = new float[]{ m_arrowPos[0], m_arrowPos[1] };
				
					CharacterCtrl targetChara = charaMgr.GetCharacterByColliderPosition( (int)m_arrowPos[0], (int)m_arrowPos[1] );
					if( targetChara != null ){
						Vector2 ave = VectorUtility.VectorEx.Average( targetChara.GetColliderPositionList() );
						pre = new float[]{ ave.x, ave.y };
					}
					
					Vector2 vec = new Vector2( tgt[0] - pre[0],tgt[1] - pre[1] );
					Vector2 dir = vec.normalized;
					m_arrowObject.localRotation = Quaternion.FromToRotation( Vector3.up, new Vector2( dir.x * -1.0f ,dir.y ) );
					m_arrowObject.GetComponent<UITexture>().height = (int)( vec.magnitude * 360.0f );
				
					m_selectPosObj.transform.position = new Vector3( tgt[0] ,0.0f , tgt[1] );
					
					//ステートによって移動スプライトを表示する
					if( uiState == BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_MOVE ||
					    uiState == BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_BUDY_MOVE ){
					
						// During a move state the move sprite marks the selected cell. During a
						// buddy move, the acting character's idle display shows only while some
						// character stands on that cell.
						m_moveObj.gameObject.SetActive( true );
						m_moveObj.position = new Vector3( pre[0] ,0.0f , pre[1] );
						
						if( uiState == BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_BUDY_MOVE ){
							CharacterCtrl movedChara = charaMgr.GetCharacterByPosition( (int)pre[0], (int)pre[1] );
							m_actionChara.GetActionCtrl().GetHpConditionCtrl().SetVisibleIdle( movedChara != null );
						}

					}
				
				}
				
				
				
				// Same pulse as in GenerateArrow: the height scale cycles between 0.8 and 1.0.
				float time = Mathf.Abs( Mathf.Sin( Time.time * 5.0f ) );
				Vector3 scale = Vector3.one;
				scale.y = 0.8f + time * 0.2f;
				m_arrowObject.transform.localScale = scale;
			}
		}
		
		
		int[] tapPos = null;
		
		// A default target left by _SetupItem or _SetupSkill is used once in place of a tap, so
		// the nearest candidate is preselected just as if it had been tapped. It is then cleared.
		if( m_defaultTargetPos != null ){
			tapPos = m_defaultTargetPos;
			m_defaultTargetPos = null;
		} else {
			// Returns null during the tap lock after a behaviour button press, so the same touch
			// cannot also select a panel.
			tapPos = _GetTapPanelAddress();
		}
		
		if( tapPos != null ){
			// OnTapPanel handles move and buddy taps. The same tapPos is then also passed to the
			// state handler below, so one tap can reach both.
			OnTapPanel( tapPos );
		}
		
		switch( uiState ){
		case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_USE_ITEM:
			_UpdateItemInput( tapPos );
			break;
		case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_MOVE:
			break;
		case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_SKILL:
			{
				// Skill targeting only advances while the battle is waiting for this character's
				// input.
				if( battleStateMgr.GetChrBattleState() == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT ){
					_UpdateSkillInput( tapPos );
				}
				break;
			}
		case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_WAIT:
			_UpdateWaitInput();
			break;
		case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_BUDY_INSTRUCTION:
		case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_BUDY_MOVE:
			break;
		default:

			// In any other UI state, the direction UI is hidden. Tapping a PLAYER-type hero on the
			// local battle side opens behaviour selection.
			GameObjectUtility.SetActive( m_directionObjRoot, false );

			
			if( owner != null && owner.GetPlayerType() == battleData.GetPlayerType() ){
				HERO_TYPE heroType = owner.GetHeroType();
				if( heroType == HERO_TYPE.HERO_TYPE_PLAYER ){
					battleuiMgr.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
				}
			}
            	
			break;
		}
	}

	/// <summary>
	/// スキルの使用状態を取得する
	/// </summary>
	/// <returns>スキルの使用状態</returns>
	public SKILL_USE_STATE GetSkillUseState()
	{
		return m_skillUseState;
	}

	/// <summary>
	/// アイテムを入力要求する
	/// </summary>
	public bool RequestUseItem()
	{
		// Queues the item input for the next Update and resets the use state to NONE. It moves the
		// UI to the action state and reselects the current slot. It always returns true.
		m_requestInputType = InputDefines.INPUT_TYPE.INPUT_TYPE_USE_ITEM;
		m_skillUseState = SKILL_USE_STATE.SKILL_USE_STATE_NONE;
		BattleUIManager battleuiMgr = GameManager.GetInstance().GetBattleUIManager();
		battleuiMgr.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_ACTION );
		SelectItemSlotIndex( m_itemSlotIndex );
		return true;
	}

	/// <summary>
	/// スキルを入力要求する
	/// </summary>
	public bool RequestSkill()
	{
		
		// Stops the input-target flashing before deciding, so the flashing ends whether or not the
		// skill is accepted.
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		dungeonMap.StopPointFlashing( DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_INPUT );

		BattleUIDefine.BATTLE_UI_STATE battleUIState = GameManager.GetInstance().GetBattleUIManager().GetBattleUIState();

		// While a dead hero is being chosen, the skill is confirmed without checking the target
		// position.
		if( battleUIState == BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_DEAD_HERO_SELECT ){
			m_requestInputType = m_skillInputType;
			m_skillUseState = SKILL_USE_STATE.SKILL_USE_STATE_NONE;
			CharacterManager.GetInstance().HideAllTouchSprite();
			return true;
		}

		// A target is needed, and it must have non-negative coordinates. The initial {-1,-1} and a
		// null target both return false and queue nothing.
		if( m_targetPos != null ){
			if( m_targetPos[0] < 0 || m_targetPos[1] < 0 ){
				return false;
			}
			m_requestInputType = m_skillInputType;
			m_skillUseState = SKILL_USE_STATE.SKILL_USE_STATE_NONE;
			CharacterManager.GetInstance().HideAllTouchSprite();
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// ターゲットのハンドルを設定します.
	/// </summary>
	/// <param name="handle">ハンドル</param>
	public void SetTargetHandle( int handle )
	{
		m_targetHandle = handle;
	}
	
	/// <summary>
	/// ターゲットの位置を設定する
	/// </summary>
	/// <param name="pos">マップ位置</param>
	public override void SetTargetPos( int[] pos )
	{
		m_targetPos = pos;
	}

	//##############################################################################
	//
	//	プライベートメソッド
	//
	//##############################################################################
	
	/// <summary>
	/// アイテム入力を更新する
	/// </summary>
	private void _UpdateItemInput( int[] tapPosition )
	{
		// Maps ITEM_1 through ITEM_5 to slots 0 through 4. Any other behaviour type keeps the
		// previous slot index. m_skillInputType is forced to USE_ITEM so that _GetActionSkillParam
		// and GetDamageList look up the item's skill.
		BattleUIManager battleuiMgr = GameManager.GetInstance().GetBattleUIManager();
		BattleUIDefine.BEHAVIOUR_TYPE behaviourType = BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NONE;
		
		behaviourType = battleuiMgr.GetBehaviourType();
		
		m_skillInputType = InputDefines.INPUT_TYPE.INPUT_TYPE_USE_ITEM;
		
		switch( behaviourType ){
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_1:
			m_itemSlotIndex = 0;
			break;
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_2:
			m_itemSlotIndex = 1;
			break;
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_3:
			m_itemSlotIndex = 2;
			break;
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_4:
			m_itemSlotIndex = 3;
			break;
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_5:
			m_itemSlotIndex = 4;
			break;
		}
		
		SelectItemSlotIndex( m_itemSlotIndex );
		
		// NONE loads the item's targeting data. SELECT_1 and SELECT_2 pass the tap to the first or
		// second selection stage.
		switch( m_skillUseState ){
		case SKILL_USE_STATE.SKILL_USE_STATE_NONE:
			_SetupItem();
			break;
		case SKILL_USE_STATE.SKILL_USE_STATE_SELECT_1:
			_UpdateSelect( 0, tapPosition );
			break;
		case SKILL_USE_STATE.SKILL_USE_STATE_SELECT_2:
			_UpdateSelect( 1, tapPosition );
			break;
		}
	}

	
	/// <summary>
	/// 待機入力を更新する
	/// </summary>
	private void _UpdateWaitInput()
	{
		// Commits an idle input at once; the next Update then returns early because an input
		// exists.
		m_inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE;
	}
	
	/// <summary>
	/// スキル入力を更新する
	/// </summary>
	private void _UpdateSkillInput( int[] tapPosition )
	{
		BattleUIManager battleuiMgr = GameManager.GetInstance().GetBattleUIManager();
		BattleUIDefine.BEHAVIOUR_TYPE behaviourType = BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NONE;
		
		behaviourType = battleuiMgr.GetBehaviourType();
		
		// Behaviour types not listed stay NONE. _SetupSkill then finds no parameter and clears the
		// selection.
		InputDefines.INPUT_TYPE skillInputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;
		
		switch( behaviourType ){
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NORMAL_ATTACK:
			skillInputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NORMAL_ATTACK;
			break;
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_1:
			skillInputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_1;
			break;
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_2:
			skillInputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_2;
			break;
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_3:
			skillInputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_3;
			break;
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_4:
			skillInputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_4;
			break;
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_SP:
			skillInputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_SP;
			break;
		}
		
		switch( m_skillUseState ){
		case SKILL_USE_STATE.SKILL_USE_STATE_NONE:
			_SetupSkill( skillInputType );
			break;
		case SKILL_USE_STATE.SKILL_USE_STATE_SELECT_1:
			_UpdateSelect( 0, tapPosition );
			break;
		case SKILL_USE_STATE.SKILL_USE_STATE_SELECT_2:
			_UpdateSelect( 1, tapPosition );
			break;
		}
	}

	/// <summary>
	/// マップアドレスの選択を更新する
	/// </summary>
	private void _UpdateSelect( int index, int[] pos )
	{
		// Stage 0 chooses the main target. If the tap matches the current target (see
		// _IsFixTapPosition), it confirms the item or skill instead of reselecting. Otherwise the
		// tap is handled according to the target type, and FRIEND uses the POS rule of
		// _SelectSkillPos.
		BattleUIDefine.BATTLE_UI_STATE state = GameManager.GetInstance().GetBattleUIManager().GetBattleUIState();

		if( index == 0 ){
			if( _IsFixTapPosition( pos ) ){
				if( state == BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_USE_ITEM ){
					RequestUseItem();
				} else {
					RequestSkill();
				}
				return ;
			}

			switch( m_skillTargetType ){
			case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_NONE:			//起点がnullで指定範囲のキャラ
				_SelectSkillOwner( pos );
				break;
			case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_POS:			//起点が指定座標で指定範囲人
				_SelectSkillPos( pos, SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_POS );
				break;
			case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_ENEMY:			//起点が指定座標で指定範囲の敵
				_SelectSkillEnemy( pos, SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_ENEMY );
				break;
			case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_FRIEND:		//起点が指定座標で指定範囲の味方
				_SelectSkillPos( pos, SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_POS );
				break;
			case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_8DIRECTION:	//起点が指定座標で指定範囲の8方向
				_SelectSkillDirection( pos, SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_8DIRECTION );
				break;
			case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_DEAD_FRIEND:	//起点がnullで指定範囲の死んでる味方
				_SelectSkillDeadFriend();
				break;
			case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_MOVE:			//起点がnullで指定範囲内のターゲットキャラの近くへ移動する
				_SelectMoveSkillFriend( pos );
				break;
			case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_4DIRECTION:	//起点が指定座標で指定範囲の4方向
				_SelectSkillDirection( pos, SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_4DIRECTION );
				break;
			case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_ENEMY_STRAIGHT://起点が指定座標で指定範囲の一直線の先にいる敵
				_SelectSkillEnemy( pos, SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_ENEMY_STRAIGHT );
				break;
			case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_SELF:			//起点が指定座標でターゲットが自分
				_SelectSkillSelf( pos );
				break;
			case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_RHOMBUS:		//起点が指定座標で指定範囲のひし形指定
				_SelectSkillPos( pos, SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_RHOMBUS );
				break;
			}
		} else {
			// Stage 1 is only used by movement skills, where the second tap picks the destination
			// next to the chosen ally.
			switch( m_skillTargetType ){
			case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_MOVE:			//起点がnullで指定範囲内のターゲットキャラの近くへ移動する
				{
					_SelectMoveSkillSelectPos( pos );
					break;
				}
			}
		}
	}
	
	//##############################################################################
	//
	//	パブリックメソッド(入力クラス)
	//
	//##############################################################################

	/// <summary>
	/// 入力をリクエストする
	/// </summary>
	public override void RequestInput( InputDefines.INPUT_TYPE inputType )
	{
		// Takes effect on the next Update, which copies it into m_inputType and ends that frame.
		m_requestInputType = inputType;
	}
	
	/// <summary>
	/// 入力タイプを取得する
	/// </summary>
	/// <returns>入力タイプ</returns>
	public override InputDefines.INPUT_TYPE GetInputType()
	{
		return m_inputType;
	}

	/// <summary>
	/// <para>入力タイプを設定する</para>
	/// </summary>
	/// <param name="inputType">入力タイプ</param>
	public override void SetInputType( InputDefines.INPUT_TYPE inputType )
	{
		// Sets the input directly, with no one-frame delay; the next Update returns early while it
		// is not NONE.
		m_inputType = inputType;
	}

	/// <summary>
	/// ターゲット座標を取得する
	/// </summary>
	/// <returns>ターゲット</returns>
	public override int[] GetTargetPos()
	{
		return m_targetPos;
	}

	//##############################################################################
	//
	//	プライベートメソッド
	//
	//##############################################################################
	
	/// <summary>
	/// スキル(起点がキャラ自身で指定範囲)を選択する
	/// </summary>
	/// <param name="pos">座標</param>
	private void _SelectSkillOwner( int[] pos )
	{
		// The area centres on a hero: a buddy for the buddy wait-mission inputs, otherwise the
		// owner. If that buddy cannot be found, nothing is drawn. The centre becomes both the
		// target and the arrow position.
		CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

		CharacterCtrl owner = null;

		switch( m_skillInputType ){
		case InputDefines.INPUT_TYPE.INPUT_TYPE_BUDDY_1_WAIT_MISSION:
			owner = charaMgr.GetHero( m_owner.GetPlayerType(), HERO_TYPE.HERO_TYPE_BUDDY_1 );
			break;
		case InputDefines.INPUT_TYPE.INPUT_TYPE_BUDDY_2_WAIT_MISSION:
			owner = charaMgr.GetHero( m_owner.GetPlayerType(), HERO_TYPE.HERO_TYPE_BUDDY_2 );
			break;
		default:
			owner = m_owner;
			break;
		}
		
		if( owner == null ){
			return;
		}
		

		int[] tgtPos = owner.GetMapPosition();
		m_targetPos = tgtPos;
		DungeonMapDefine.POINT_TARGET_TYPE pointTargetType = _GetPointTargetType();
		m_arrowPos = tgtPos;
		
		List<DamageDefines.DAMAGE_SEARCH_INFO> damageList = GetDamageList( m_targetPos );
		
		foreach( DamageDefines.DAMAGE_SEARCH_INFO info in damageList ){
			dungeonMap.RequestPointFlashing( info.pos[0], info.pos[1], pointTargetType, false );
			
			List<CharacterCtrl> chrList = charaMgr.GetChrList();
			
			foreach( CharacterCtrl chara in chrList ){
				// A character matches if any of its collider cells lies on the damage cell, so a
				// character spread over several cells is caught by any cell it covers.
				if( chara.GetColliderPositionList().Exists( e => { return e.x == info.pos[0] && e.y == info.pos[1]; } ) ){
					if( IsCorrectTarget( chara ) ){
						chara.GetActionCtrl().GetHpConditionCtrl().SetVisibleTouchHud( true );
						ActionUtility.Calls( m_eventManager.onSelectBySkill, chara, pointTargetType );
					}
				}
			}
		}
		
		// The centre cell is flashed last with the PLAYER type, on top of the area flashing.
		dungeonMap.RequestPointFlashing( tgtPos[0], tgtPos[1], DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_PLAYER, false );
		
		return;
		
	}
	
	/// <summary>
	/// スキル(指定座標で指定範囲)を選択する
	/// </summary>
	/// <param name="pos">座標</param>
	private void _SelectSkillPos( int[] pos, SKILL_TARGET_TYPE type )
	{

		// Targets any cell within range, either a square (POS) or a diamond (RHOMBUS). Each frame
		// it reports every eligible cell, accepts a new tap that falls inside, then flashes the
		// damage area around the current target.
		CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		int width = dungeonMap.GetWidth();
		int height = dungeonMap.GetHeight();
		int[] mapPos = m_owner.GetMapPosition();

		List<int[]> posList = new List<int[]>();
		
		DungeonMapDefine.POINT_TARGET_TYPE pointTargetType = _GetPointTargetType();

		//攻撃で自分と同じ位置なら何もせずreturn
		if( pointTargetType == DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK && FsArrayUtility.IntEquals( pos, mapPos ) ){
			return;
		}
		
		// A cell is eligible when both axis distances are within range; a range of -1 means
		// unlimited. RHOMBUS also needs the summed distance within range. Example: with range 2
		// and the owner at (5,5), the cell (7,6) passes the square test, but 2+1=3 excludes it for
		// RHOMBUS.
		for( int x = 0 ; x < width ; x++ ){
			for( int y = 0 ; y < height; y++ ){
				int xLen = Mathf.Abs( x - m_owner.GetMapPosition()[0] );
				int yLen = Mathf.Abs( y - m_owner.GetMapPosition()[1] );

				if( m_skillRange != -1 && ( xLen > m_skillRange || yLen > m_skillRange ) ){
					continue;
				}
				
				if( type == SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_RHOMBUS &&
				    xLen + yLen > m_skillRange ){
					continue;
				}
				
				//攻撃スキルなら自分の位置は指定対象外
				if( pointTargetType == DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK &&
				   mapPos[0] == x && mapPos[1] == y ){
					continue;
				}

				int[] arr = new int[2];
				arr[0] = x;
				arr[1] = y;
				posList.Add( arr );

				OnIncludeAttackRange( x, y );
			}
		}

		// Captured before the target can change, so it tells whether this tap repeats the existing
		// target.
		bool equalsPos = FsArrayUtility.IntEquals( m_targetPos, pos );
		bool tappable = false;

		// This compares array references, not contents, so a new tap array with the same
		// coordinates still goes through the checks.
		if( pos != null && m_targetPos != pos ){

			int xLen = Mathf.Abs( pos[0] - m_owner.GetMapPosition()[0] );
			int yLen = Mathf.Abs( pos[1] - m_owner.GetMapPosition()[1] );
			
			
			bool hasPos = false;
			
			foreach( int[] arr in posList ){
				if( arr[0] == pos[0] && arr[1] == pos[1] ){
					hasPos = true;
					break;
				}
			}

			if( hasPos ){
				if( type == SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_POS ){
					if( m_skillRange == -1 ||
					    ( xLen <= m_skillRange &&
					      yLen <= m_skillRange ) )
					{
						m_targetPos = pos;

						m_arrowPos = pos;

						tappable = true;

					}
				} else if( type == SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_RHOMBUS ){
					if( xLen + yLen <= m_skillRange ){
						m_targetPos = pos;
						
						m_arrowPos = pos;
						
						tappable = true;
					}
				}
			}
			// Once a tap has arrived, flashing is stopped whether or not the tap was accepted; it
			// is redrawn below.
			dungeonMap.StopPointFlashing( pointTargetType );
		}

		if( m_targetPos != null ){
			
			List<DamageDefines.DAMAGE_SEARCH_INFO> damageList = GetDamageList( m_targetPos );
			
			foreach( DamageDefines.DAMAGE_SEARCH_INFO info in damageList ){
				if( pos != null ){
					dungeonMap.RequestPointFlashing( info.pos[0], info.pos[1], pointTargetType, false );
				}
				
				List<CharacterCtrl> chrList = charaMgr.GetChrList();
				
				foreach( CharacterCtrl chara in chrList ){
					List<Vector2> colPositionList = chara.GetColliderPositionList();
				
					if( colPositionList.Exists( e => { return e.x == info.pos[0] && e.y == info.pos[1]; } ) ){
						if( IsCorrectTarget( chara ) ){
							// The selection event fires only when a tap newly changed the target.
							// The touch HUD below appears only on characters standing on the
							// target cell itself.
							if( pos != null && tappable && !equalsPos ){
								ActionUtility.Calls( m_eventManager.onSelectBySkill, chara, pointTargetType );
							}
						}
					}

					if( colPositionList.Exists( e => { return e.x == m_targetPos[0] && e.y == m_targetPos[1]; } ) ){
						if( IsCorrectTarget( chara ) ){
							chara.GetActionCtrl().GetHpConditionCtrl().SetVisibleTouchHud( true );
						}
					}
				}
			}
		}
		
		return;
		
	}
	
	/// <summary>
	/// 近くのスキルターゲット位置を取得する（攻撃では距離０は対象外）
	/// </summary>
	private int[] _GetNearBySkillTargetPosition()
	{
		
		// Finds the nearest character by world distance as the default target. A friendly damage
		// filter looks for characters on the local battle side; any other filter looks for
		// characters on other sides. Returns null when there is no candidate.
		CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
		
		List<CharacterCtrl> chrList = charaMgr.GetChrList();

		CharacterCtrl target = null;
		float dist = 0.0f;
		
		
		DamageParam damageParam = DamageUtility.GetParentDamage( m_damageGroupId );

		DamageDefines.DAMAGE_HIT_TYPE damageHitFilter = (DamageDefines.DAMAGE_HIT_TYPE)damageParam.filter_group;
		
		bool isFriendly = damageHitFilter == DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_FRIENDLY;

		GameBattleData gameData = GameManager.GetInstance().GetGameDataManager().GetBattleData();

		PLAYER_TYPE playerType = gameData.GetPlayerType();

		foreach( CharacterCtrl chara in chrList ){

			//味方向けでなければ味方は候補外
			if( !isFriendly && chara.GetPlayerType() == playerType ){
				continue;
			}

			if( isFriendly && chara.GetPlayerType() != playerType ){
				continue;
			}
			
			float d = Vector3.Distance( m_owner.GetPosition(), chara.GetPosition() );
			
			//攻撃なら距離が0の候補は除外
			if( d == 0.0f && 
			    m_skillEffectType == SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_ATTACK ){
				continue;
			}
			
			// A distance of 0 marks "no candidate yet", so the first candidate that gets here is
			// always taken, and after that only closer ones replace it.
			if( dist == 0 || d < dist ){
				dist = d;
				target = chara;
			}
		}

		int[] ret = null;
		
		if( target != null ){
			ret = target.GetMapPosition();
		}

		return ret;
	}
	
	/// <summary>
	/// スキル(指定座標で指定範囲の敵/一直線の先の敵)を選択する
	/// </summary>
	/// <param name="pos">座標</param>
	private void _SelectSkillEnemy( int[] pos, SKILL_TARGET_TYPE type )
	{
		// Targets an enemy hero within the square range. For ENEMY_STRAIGHT, the target must also
		// lie on the owner's row, column or a diagonal. The first valid tap selects and the second
		// confirms.
		CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
		
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		
		int width = dungeonMap.GetWidth();
		int height = dungeonMap.GetHeight();
		int[] mapPos = m_owner.GetMapPosition();
		
		DungeonMapDefine.POINT_TARGET_TYPE pointTargetType = _GetPointTargetType();
		
		if( pos != null ){
			dungeonMap.StopPointFlashing();
		}
		
		for( int x = 0 ; x < width ; x++ ){
			for( int y = 0 ; y < height; y++ ){
				int xLen = mapPos[0] > x ? Mathf.Abs( mapPos[0] - x ) : Mathf.Abs( x - mapPos[0] );
				int yLen = mapPos[1] > y ? Mathf.Abs( mapPos[1] - y ) : Mathf.Abs( y - mapPos[1] );

				if( m_skillRange != -1 && ( Mathf.Abs( x - m_owner.GetMapPosition()[0] ) > m_skillRange || Mathf.Abs( y - m_owner.GetMapPosition()[1] ) > m_skillRange ) ){
					continue;
				}
				
				//一直線指定が入ったら直線延長のキャラじゃ無かったら除外
				if( type == SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_ENEMY_STRAIGHT &&
				   xLen != yLen && xLen != 0 && yLen != 0 ){
					continue;
				}
				
				OnIncludeAttackRange( x, y );
			}
		}

		// Recorded before any change, so the selection effects below fire only on the frame a
		// different target is chosen.
		bool containsTapped = FsArrayUtility.IntEquals( m_targetPos, pos );
		bool tappable = true;
		
		if( pos != null ){
			// Only a cell holding an enemy hero (as judged by GetExistCharacter) can become the
			// target; taps on other cells change nothing.
			CharacterCtrl chara = charaMgr.GetExistCharacter( pos[0], pos[1], DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_ENEMY, DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO, m_owner.GetPlayerType() );
			

			if( chara != null ){
				if( m_skillRange != -1 &&
				   ( Mathf.Abs( pos[0] - m_owner.GetMapPosition()[0] ) > m_skillRange || Mathf.Abs( pos[1] - m_owner.GetMapPosition()[1] ) > m_skillRange )
				   ){
					tappable = false;
				}
				
				if( type == SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_ENEMY_STRAIGHT ){
					
					int xLen = mapPos[0] > pos[0] ? Mathf.Abs( mapPos[0] - pos[0] ) : Mathf.Abs( pos[0] - mapPos[0] );
					int yLen = mapPos[1] > pos[1] ? Mathf.Abs( mapPos[1] - pos[1] ) : Mathf.Abs( pos[1] - mapPos[1] );
					
					if( xLen != yLen && xLen != 0 && yLen != 0 ){
						tappable = false;
					}
				}
				
				// Tapping the already selected cell confirms. Otherwise the cell and the handle of
				// the character on it are stored, so _UpdateSelectedPosition can follow that
				// character if it moves.
				if( tappable && m_targetPos != null && m_targetPos[0] == pos[0] && m_targetPos[1] == pos[1] ){
					RequestSkill();
				} else if( m_targetPos != pos && tappable ){
					m_targetPos = pos;
					
					m_arrowPos = pos;
					m_selectChrHandle = charaMgr.GetChrHandleByPosition( pos[0], pos[1] );
				}
			}
		}
		
		// Checks again whether the selected character is still at the arrow cell before the area
		// is flashed.
		_UpdateSelectedPosition();
		
		if( m_targetPos != null ){
			
			List<DamageDefines.DAMAGE_SEARCH_INFO> damageList = GetDamageList( m_targetPos );

			foreach( DamageDefines.DAMAGE_SEARCH_INFO info in damageList ){
				dungeonMap.RequestPointFlashing( info.pos[0], info.pos[1], pointTargetType, false );
				
				List<CharacterCtrl> chrList = charaMgr.GetChrList();
				
				foreach( CharacterCtrl chara in chrList ){
					if( chara.GetColliderPositionList().Exists( e => { return e.x == info.pos[0] && e.y == info.pos[1]; } ) ){
						if( IsCorrectTarget( chara ) ){
							if( FsArrayUtility.IntEquals( pos, m_targetPos ) && !containsTapped ){
								chara.GetActionCtrl().GetHpConditionCtrl().SetVisibleTouchHud( true );
								ActionUtility.Calls( m_eventManager.onSelectBySkill, chara, pointTargetType );
							}
						}
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// スキル(味方の仲間に近づく)を選択する
	/// </summary>
	/// <param name="pos">座標</param>
	private void _SelectMoveSkillFriend( int[] pos )
	{
		// First stage of a movement skill. Friendly heroes within range are flashed as recovery
		// targets. Tapping one stores its handle, clears the target and arrow, and moves to
		// SELECT_2, where _SelectMoveSkillSelectPos picks the destination.
		CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
		
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		
		int width = dungeonMap.GetWidth();
		int height = dungeonMap.GetHeight();
		
		for( int x = 0 ; x < width ; x++ ){
			for( int y = 0 ; y < height; y++ ){
				if( m_skillRange != -1 && ( Mathf.Abs( x - m_owner.GetMapPosition()[0] ) > m_skillRange || Mathf.Abs( y - m_owner.GetMapPosition()[1] ) > m_skillRange ) ){
					continue;
				}
				
				if( charaMgr.IsExistCharacter( x, y, DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_FRIENDLY, DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO, m_owner.GetPlayerType() ) ){
					dungeonMap.RequestPointFlashing( x, y, DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_RECOVERY, false );
				}
			}
		}
		
		if( pos != null ){
			int[] mapPos = m_owner.GetMapPosition();
			if( m_skillRange == -1 || ( Mathf.Abs( pos[0] - mapPos[0] ) <= m_skillRange && Mathf.Abs( pos[1] - mapPos[1] ) <= m_skillRange ) ){
				if( charaMgr.IsExistCharacter( pos[0] , pos[1], DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_FRIENDLY, DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO, m_owner.GetPlayerType() ) ){
					CharacterCtrl chara = charaMgr.GetCharacterByPosition( pos[0], pos[1] );
					if( chara != null ){
						m_targetHandle = chara.GetChrHandle();
					} else {
						m_targetHandle = -1;
					}
					m_targetPos = null;
					m_arrowPos = null;
					m_skillUseState = SKILL_USE_STATE.SKILL_USE_STATE_SELECT_2;
				}
			}
		}
		
	}
	
	/// <summary>
	/// スキル(ターゲットキャラに近づく)を選択する
	/// </summary>
	/// <param name="pos">座標</param>
	private void _SelectMoveSkillSelectPos( int[] pos )
	{
		
		
		// Second stage of a movement skill. It offers free cells around the ally chosen in stage
		// one. If that ally is gone or dead, the whole selection is cleared.
		CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
		
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		
		DungeonMapObjectManager mapObjMgr = GameManager.GetInstance().GetDungeonMapObjectManager();

		

		CharacterCtrl chara = charaMgr.GetCharacterByHandle( m_targetHandle );
		
		if( chara == null || chara.IsDead() ){
			ClearSelect();
			return ;
		}
		
		int[] mapPos = chara.GetMapPosition();
		
		// The candidate cells are offsets of -2, 0 or +2 on each axis, without the centre.
		// Example: an ally at (4,4) gives (2,2), (2,4), (2,6), (4,2), (4,6), (6,2), (6,4) and
		// (6,6). A cell is skipped if it is occupied, impassable, or holds a map object that
		// blocks movement.
		for( int x = -2 ; x < 3 ; x += 2 ){
			for( int y = -2 ; y < 3; y += 2 ){
				if( x == 0 && y == 0 ){
					continue;
				}
				
				CharacterCtrl movedChara = charaMgr.GetCharacterByPosition( mapPos[0] + x, mapPos[1] + y );
				
				if( movedChara != null ){
					continue;
				}

				if (!dungeonMap.IsAbleToMove( mapPos[0] + x, mapPos[1] + y, null, true, true )) {
					continue;
				}
				
				
				DungeonMapObjectCtrl mapObj = mapObjMgr.GetObjectByPosition( mapPos[0] + x, mapPos[1] + y );
				
				if( mapObj != null && !mapObj.IsAbleToMove() ){
					continue;
				}
				
				
				dungeonMap.RequestPointFlashing( mapPos[0] + x, mapPos[1] + y, DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK, false );
			}
		}
		
		
		// The tap is checked against the same filter as above, so only a cell that is currently
		// flashing can be accepted.
		if( pos != null ){
			bool tappable = false;
			for( int x = -2 ; x < 3 ; x += 2 ){
				for( int y = -2 ; y < 3; y += 2 ){
					if( x == 0 && y == 0 ){
						continue;
					}
					
					CharacterCtrl movedChara = charaMgr.GetCharacterByPosition( mapPos[0] + x, mapPos[1] + y );
					
					if( movedChara != null ){
						continue;
					}

					if (!dungeonMap.IsAbleToMove( mapPos[0] + x, mapPos[1] + y, null, true, true )) {
						continue;
					}
					
					
					DungeonMapObjectCtrl mapObj = mapObjMgr.GetObjectByPosition( mapPos[0] + x, mapPos[1] + y );
					
					if( mapObj != null && !mapObj.IsAbleToMove() ){
						continue;
					}

					if( mapPos[0] + x == pos[0] && mapPos[1] + y == pos[1] ){
						tappable = true;
					}
				}
			}
			
			// Accepting the cell does not confirm it; here the tap only sets the target and the
			// arrow.
			if( tappable ){
				m_targetPos = pos;
				m_arrowPos = pos;
				m_selectChrHandle = charaMgr.GetChrHandleByPosition( pos[0], pos[1] );

			}
		}
		
		_UpdateSelectedPosition();
	}


	/// <summary>
	/// Ready means a target and an arrow both exist and the target has non-negative coordinates, so
	/// the initial {-1,-1} counts as not ready.
	/// </summary>
	public bool IsStandby(){
		bool ret = false;
		if( m_targetPos != null
		   && m_arrowPos != null
		   && m_targetPos[0] >= 0
		   && m_targetPos[1] >= 0 ){
			ret = true;
		}
		return ret;
	}
	
	/// <summary>
	/// スキル(指定座標で指定範囲の味方)を選択する
	/// </summary>
	/// <param name="pos">座標</param>
	private void _SelectSkillFriend( int[] pos )
	{
		// Friendly-target selection inside the square range. Range cells are reported only while
		// there is no target. Tapping the selected friend again confirms; a different friend is
		// selected along with its handle.
		CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
		
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		
		int width = dungeonMap.GetWidth();
		int height = dungeonMap.GetHeight();
		DungeonMapDefine.POINT_TARGET_TYPE pointTargetType = _GetPointTargetType();
		
		for( int x = 0 ; x < width ; x++ ){
			for( int y = 0 ; y < height; y++ ){
				
				if( m_targetPos == null ){
					OnIncludeAttackRange( x, y );
				}
			}
		}

		if( pos != null ){
			int[] mapPos = m_owner.GetMapPosition();
			// Unlike the other selectors, this check has no -1 unlimited case; the tap must be
			// within m_skillRange on both axes.
			if( Mathf.Abs( pos[0] - mapPos[0] ) <= m_skillRange && Mathf.Abs( pos[1] - mapPos[1] ) <= m_skillRange ){
				if( charaMgr.IsExistCharacter( pos[0] , pos[1], DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_FRIENDLY, DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO, m_owner.GetPlayerType() ) ){
					if( m_targetPos != null && m_targetPos[0] == pos[0] && m_targetPos[1] == pos[1] ){
						RequestSkill();
					} else {
						m_targetPos = pos;
						
						m_arrowPos = pos;
						m_selectChrHandle = charaMgr.GetChrHandleByPosition( pos[0], pos[1] );
						
					}
				}
			}
		}

		_UpdateSelectedPosition();
		
		if( m_targetPos != null ){
			
			List<CharacterCtrl> chrList = charaMgr.GetChrList();
			
			List<DamageDefines.DAMAGE_SEARCH_INFO> damageList = GetDamageList( m_targetPos );
			
			foreach( DamageDefines.DAMAGE_SEARCH_INFO info in damageList ){
				dungeonMap.RequestPointFlashing( info.pos[0], info.pos[1], pointTargetType, false );

				foreach( CharacterCtrl chara in chrList ){
					if( chara.GetColliderPositionList().Exists( e => { return e.x == info.pos[0] && e.y == info.pos[1]; } ) ){
						if( IsCorrectTarget( chara ) ){
							chara.GetActionCtrl().GetHpConditionCtrl().SetVisibleTouchHud( true );
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 特定の場所の矢印フラグを設定する
	/// </summary>
	/// <param name="charaPos">キャラクターの位置</param>
	/// <param name="offsetX">X方向のオフセット</param>
	/// <param name="offsetZ">Z方向のオフセット</param>
	/// <param name="isActive">アクティブフラグ</param>
	private void SetActiveDirectionUI( int[] charaPos, int offsetX, int offsetZ, bool isActive )
	{
		// Shows or hides the direction object whose stored offset equals (offsetX, offsetZ).
		// Offsets that land off the map are ignored, and only the first matching entry is toggled.
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		
		int x = charaPos[0] + offsetX;
		int z = charaPos[1] + offsetZ;
		
		if( x < 0 || x > ( dungeonMap.GetWidth() - 1 ) || z < 0 || z > ( dungeonMap.GetHeight() - 1 ) ){
			return ;
		}

		Vector3 origin = new Vector3( charaPos[0], 0, charaPos[1] );
		Vector3 worldDir = new Vector3( x, 0, z );

		foreach( DIRECTION_OBJ_INFO ary in m_directionObjList ){
			if( ary.directionDir == worldDir - origin ){
				GameObjectUtility.SetActive( ary.directionObj, isActive );
				return ;
			}
		}
	}

	/// <summary>
	/// スキル(指定座標で指定範囲の4方向/8方向)を選択する
	/// </summary>
	/// <param name="pos">座標</param>
	private void _SelectSkillDirection( int[] pos, SKILL_TARGET_TYPE type )
	{
		// Targets one of the cells next to the owner, limited to 4 or 8 directions by
		// _IsIncludedToRange. A cell only counts if the owner has the BULGING flag or the path is
		// not blocked by a light wall. Taps select or confirm as in the other selectors.
		CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

		List<int[]> posList = new List<int[]>();

		ActionSkillParam param = _GetActionSkillParam();

		CharacterCtrl owner = m_owner;

		if( owner == null ){
			return;
		}
		
		if( pos != null ){
			dungeonMap.StopPointFlashing();
		}
		
		int[] chrPos = owner.GetMapPosition();
		
		for( int x = 0 ; x < dungeonMap.GetWidth() ; x++ ){
			for( int y = 0 ; y < dungeonMap.GetHeight(); y++ ){
			
				if( x == chrPos[0] && y == chrPos[1] ){
					continue;
				}
				
				if( !_IsIncludedToRange( x, y ) ){
					continue;
				}
				
				int[] arr = new int[2];
			
				if( m_owner.GetActionProperties().IsFlagSet( FLAG_TYPE.FLAG_TYPE_BULGING ) || dungeonMap.IsAbleToPassNoBlockedLightWall( chrPos[0], chrPos[1], x, y ) ){
					arr[0] = x;
					arr[1] = y;
					posList.Add( arr );

					OnIncludeAttackRange( x, y );

					// Skills with a bullet draw an arrow on each valid panel, turned by the yaw
					// from the owner toward that cell. Example: the cell directly +x of the owner
					// gives a yaw of 90 degrees.
					if( param.bullet_id > 0 ){
						Vector3 origin = new Vector3( chrPos[0], 0, chrPos[1] );
						Vector3 worldDir = new Vector3( x, 0, y );
						Quaternion quat = Quaternion.LookRotation( worldDir - origin );
						PanelParts parts = dungeonMap.GetMapParts( x, y );
						parts.SetVisibleArrow( true, quat.eulerAngles.y );
					}
				}
			}
		}
		
		
		bool tappable = false;
		bool selected = false;
		
		if( pos != null ){
			tappable = _IsIncludedToRange( pos );

			// The owner's own cell and cells outside the collected list are never tappable, even
			// if the range test passed.
			if( chrPos[0] == pos[0] && chrPos[1] == pos[1] ){
				tappable = false;
			}
			
			bool hasPos = false;

			foreach( int[] arr in posList ){
				if( arr[0] == pos[0] && arr[1] == pos[1] ){
					hasPos = true;
					break;
				}
			}

			if( !hasPos ){
				tappable = false;
			}
			
			if( tappable && m_targetPos != null && m_targetPos[0] == pos[0] && m_targetPos[1] == pos[1] ){
				RequestSkill();
			} else if( tappable && m_targetPos != pos ){
				m_targetPos = pos;
				
				m_arrowPos = pos;
				
				selected = true;
			}
		}

		if( m_targetPos != null && m_targetPos != null && m_directionObjRoot != null ){
			m_directionObjRoot.SetActive( false );
		}

		// The damage area centres on the target pulled to within one cell of the owner on each
		// axis. Example: owner (3,3) and target (6,1) give dx 3, so x becomes 4, and dy -2, so y
		// becomes 2, for a centre of (4,2). An adjacent target is left unchanged.
		if( m_targetPos != null ){
			float x = m_targetPos[0] - chrPos[0];
			float y = m_targetPos[1] - chrPos[1];
			
			float xAbs = Mathf.Abs( x );
			float yAbs = Mathf.Abs( y );
			
			int destX = m_targetPos[0];
			int destY = m_targetPos[1];

			if( xAbs > 1.0f ){
				destX -= (int)( Mathf.Sign( x ) * ( xAbs - 1.0f )  );
			}
			if( yAbs > 1.0f ){
				destY -= (int)( Mathf.Sign( y ) * ( yAbs - 1.0f )  );
			}
			
			int[] pos2 = new int[]{ destX, destY };

			List<CharacterCtrl> chrList = charaMgr.GetChrList();

			List<DamageDefines.DAMAGE_SEARCH_INFO> damageList = GetDamageList( pos2 );
			
			foreach( DamageDefines.DAMAGE_SEARCH_INFO info in damageList ){
				DungeonMapDefine.POINT_TARGET_TYPE pointTargetType = _GetPointTargetType();
				
				dungeonMap.RequestPointFlashing( info.pos[0], info.pos[1], pointTargetType, false );
				
				foreach( CharacterCtrl chara in chrList ){
					if( chara.GetColliderPositionList().Exists( e => { return e.x == info.pos[0] && e.y == info.pos[1]; } ) ){
						// The same rule as IsCorrectTarget: attacks hit other sides, and other
						// effects skip enemy-type characters.
						if( ( pointTargetType != DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK && chara.GetPlayerType() != PLAYER_TYPE.PLAYER_TYPE_ENEMY ) ||
						    ( pointTargetType == DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK && chara.GetPlayerType() != m_owner.GetPlayerType() ) ){
							chara.GetActionCtrl().GetHpConditionCtrl().SetVisibleTouchHud( true );

							if( selected ){
								ActionUtility.Calls( m_eventManager.onSelectBySkill, chara, pointTargetType );
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// スキル効果に応じたポイントのターゲットタイプを取得する
	/// </summary>
	/// <returns>ポイントのターゲットタイプ</returns>
	DungeonMapDefine.POINT_TARGET_TYPE _GetPointTargetType()
	{
		// Decides the flashing style: attack, recovery, assist for buffs and condition recovery,
		// and charge for revive and move. Any other effect gives NONE.
		DungeonMapDefine.POINT_TARGET_TYPE pointTargetType = DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_NONE;
		switch( m_skillEffectType ){
		case SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_ATTACK:
			pointTargetType = DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK;
			break;
		case SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_RECOVERY:
			pointTargetType = DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_RECOVERY;
			break;
		case SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_BUFF:
		case SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_CONDITION_RECOVERY:
			pointTargetType = DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ASSIST;
			break;
		case SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_REBORN:
		case SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_MOVE:
			pointTargetType = DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_CHARGE;
			break;
		}
		
		return pointTargetType;
	}

	/// <summary>
	/// スキル(死んでいる味方)を選択する
	/// </summary>
	private void _SelectSkillDeadFriend()
	{
		// Commits the skill straight away once a handle above 0 has been set from outside, and
		// resets the target type and use state so no further targeting runs.
		if( m_targetHandle > 0 ){
			m_inputType = m_skillInputType;
			m_skillTargetType = SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_NONE;
			m_skillUseState = SKILL_USE_STATE.SKILL_USE_STATE_NONE;
		}
	}

	/// <summary>
	/// 基準位置を取得する
	/// </summary>
	/// <returns>位置</returns>
	private int[] GetBasePosition()
	{
		// Self-targeted skills measure from the owner's cell; every other type measures from the
		// selected target.
		switch( m_skillTargetType ){
		case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_SELF:
			return m_owner.GetMapPosition();
		default:
			return m_targetPos;
		}
	}

	/// <summary>
	/// ダメージの座標リストを取得する
	/// </summary>
	/// <returns>ダメージの座標リスト</returns>
	private List<DamageDefines.DAMAGE_SEARCH_INFO> GetDamageList( int[] basePosition  )
	{
		// The cells are computed from the current skill parameter, the owner and the given base
		// cell; callers pass the target or a cell derived from it.
		ActionSkillParam param = _GetActionSkillParam();
		
		return DamageUtility.GetSkillDamagePosList( param, m_owner, basePosition );
	}

	/// <summary>
	/// ActionSkillParamを取得する
	/// </summary>
	/// <returns>ActionSkillParam</returns>

	private ActionSkillParam _GetActionSkillParam()
	{
		// Assumes the owner is a HeroCtrl with weapon data. The skill is chosen from
		// m_skillInputType, which is USE_ITEM while an item is being used.
		HeroCtrl heroCtrl = m_owner as HeroCtrl;
		WeaponData weaponData = heroCtrl.GetWeaponData();
		return weaponData.GetSkillParam( ChrUtility.ConvertToSkillType( m_skillInputType ) );
	}
	
	/// <summary>
	/// スキル(ターゲットが自分)を選択する
	/// </summary>
	/// <param name="tapPosition">タップ位置</param>
	private void _SelectSkillSelf( int[] tapPosition )
	{
		// Self-centred skills: the area is always around the owner. A tap inside it marks that
		// cell with the arrow while the target stays the owner's cell.
		CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
		
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		
		int[] pos = m_owner.GetMapPosition();
		
		// On the first pass, with neither a tap nor a target, the owner's own cell is treated as
		// tapped, so the area is set up at once.
		if( tapPosition == null && m_targetPos == null ){
			tapPosition = pos;
		}

		if( _IsFixTapPosition( tapPosition ) ){
			RequestSkill();
			return ;
		}

		List<DamageDefines.DAMAGE_SEARCH_INFO> damageList = GetDamageList( pos );
		
		foreach( DamageDefines.DAMAGE_SEARCH_INFO info in damageList ){

			DungeonMapDefine.POINT_TARGET_TYPE pointTargetType = _GetPointTargetType();

			int arrX = info.pos[0];
			int arrY = info.pos[1];
			
			if( tapPosition != null && FsArrayUtility.IntEquals( tapPosition, info.pos ) ){
				if( !FsArrayUtility.IntEquals( tapPosition, m_targetPos ) ){
					//相対位置は常に基準は自分から
					m_targetPos = pos;
					// The arrow moves only if a character matching this cell's hit type stands
					// there. The target is still set to the owner's cell either way.
					if( charaMgr.IsExistCharacter( arrX , arrY, info.damageHitType, DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO, m_owner.GetPlayerType() ) ){
						m_arrowPos = tapPosition;
						m_selectChrHandle = charaMgr.GetChrHandleByPosition( pos[0], pos[1] );
					}
				}
			}
			
			// Attacks do not flash or tag the owner's own cell here; the owner's cell is flashed
			// once after the loop.
			if( pointTargetType == DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK && FsArrayUtility.IntEquals( pos, info.pos ) ){
				continue;
			}
			

			dungeonMap.RequestPointFlashing( arrX, arrY, pointTargetType, false );
			
			List<CharacterCtrl> chrList = charaMgr.GetChrList();
			
			foreach( CharacterCtrl chara in chrList ){
				if( chara.GetColliderPositionList().Exists( e => { return e.x == info.pos[0] && e.y == info.pos[1]; } ) ){
					if( IsCorrectTarget( chara ) ){
						// Touch HUDs and selection events appear only while no target is set;
						// after a tap sets one, they stop.
						if( m_targetPos == null ){
							chara.GetActionCtrl().GetHpConditionCtrl().SetVisibleTouchHud( true );
							ActionUtility.Calls( m_eventManager.onSelectBySkill, chara, pointTargetType );
						}
					}
				}
			}			
		}

		dungeonMap.RequestPointFlashing( pos[0], pos[1], _GetPointTargetType(), false );

	}

	/// <summary>
	/// アイテムを選択する
	/// </summary>
	private void _SetupItem()
	{
		// Loads targeting data for the item in the current slot; this only works in a
		// DungeonScene. The dungeon item list must have an entry at m_itemSlotIndex.
		ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
		
		//現在のアイテムスキルパラメータ
		ItemActionParam itemAction = null;

		if( !( GameManager.GetInstance().GetSceneManager().GetScene() is DungeonScene ) ){
			return;
		}

		DungeonScene scene = GameManager.GetInstance().GetSceneManager().GetScene() as DungeonScene;
		
		List<UserDungeonItemParam> list = scene.GetUserDungeonItemList();
		
		
		UserDungeonItemParam param = list[ m_itemSlotIndex ];
		
		ItemParam itemParam = paramMgr.GetItemParam( param.item_id );
		
		if( itemParam == null ){
			return ;
		}
		
		itemAction = paramMgr.GetItemActionParam( itemParam.item_action_id );
		
		// An item whose action has no target type leaves the state at NONE, so setup is tried
		// again every frame.
		if( itemAction != null && itemAction.target_type > 0 ){

			SKILL_TARGET_TYPE skillTargetType = SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_NONE;

			skillTargetType = (SKILL_TARGET_TYPE)itemAction.target_type;
			
			m_skillTargetType = skillTargetType;
			m_skillRange = itemAction.length;
			m_inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;
			m_targetHandle = -1;
			m_skillUseState = SKILL_USE_STATE.SKILL_USE_STATE_SELECT_1;
			m_damageGroupId = itemAction.damage_group_id;
			
			var skillEffectType = SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_ATTACK;

			// The effect type follows the item category: recover gives recovery, sub gives buff,
			// and attack or anything else gives attack.
			switch(  (BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY)itemParam.item_type ){
			case BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_RECOVER:
				skillEffectType = SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_RECOVERY;
				break;
			case BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_ATTACK:
				skillEffectType = SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_ATTACK;
				break;
			case BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_SUB:
				skillEffectType = SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_BUFF;
				break;
			}
			
			m_skillEffectType = skillEffectType;

			m_targetPos = null;

			// The nearest matching character is queued as the default target, and Update treats it
			// as a tap on the next frame.
			m_defaultTargetPos = _GetNearBySkillTargetPosition();

		}
	}
	
	/// <summary>
	/// スキルをセットアップする
	/// </summary>
	/// <param name="inputType">スキル種別</param>
	private void _SetupSkill( InputDefines.INPUT_TYPE inputType )
	{
		// Loads range, target type, effect and damage group for the chosen skill and enters
		// SELECT_1. An input that is not listed leaves the parameter null, which clears the
		// selection.
		HeroCtrl heroCtrl = m_owner as HeroCtrl;
		
		WeaponData weaponData = heroCtrl.GetWeaponData();
		
		//現在のパラメータ
		ActionSkillParam param = null;

		ChrStatus status = m_owner.GetStatus();

		SKILL_TYPE skillType = SKILL_TYPE.SKILL_TYPE_NONE;
		
		switch( inputType ){
		case InputDefines.INPUT_TYPE.INPUT_TYPE_NORMAL_ATTACK:
			skillType = SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK;
			param = weaponData.GetSkillParam( SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK );
			break;
		case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_1:
			skillType = SKILL_TYPE.SKILL_TYPE_SKILL_1;
			param = weaponData.GetSkillParam( SKILL_TYPE.SKILL_TYPE_SKILL_1 );
			break;
		case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_2:
			skillType = SKILL_TYPE.SKILL_TYPE_SKILL_2;
			param = weaponData.GetSkillParam( SKILL_TYPE.SKILL_TYPE_SKILL_2 );
			break;
		case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_3:
			skillType = SKILL_TYPE.SKILL_TYPE_SKILL_3;
			param = weaponData.GetSkillParam( SKILL_TYPE.SKILL_TYPE_SKILL_3 );
			break;
		case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_4:
			skillType = SKILL_TYPE.SKILL_TYPE_SKILL_4;
			param = weaponData.GetSkillParam( SKILL_TYPE.SKILL_TYPE_SKILL_4 );
			break;
		case InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_SP:
			skillType = SKILL_TYPE.SKILL_TYPE_SKILL_SP;
			param = weaponData.GetSkillParam( SKILL_TYPE.SKILL_TYPE_SKILL_SP );
			break;
		}

		// Setup needs a parameter with a target type above 0 and IsCantUseSkill to return true for
		// this skill. Otherwise the selection is cleared, which also restarts the battle UI state.
		if( param != null && param.target_type > 0 && status.IsCantUseSkill(skillType) ){
			
			SKILL_TARGET_TYPE skillTargetType = SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_NONE;
			
			skillTargetType = (SKILL_TARGET_TYPE)param.target_type;
			
			m_skillTargetType = skillTargetType;
			m_skillRange = param.length;
			m_skillInputType = inputType;
			m_inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;
			m_targetHandle = -1;
			m_skillUseState = SKILL_USE_STATE.SKILL_USE_STATE_SELECT_1;
			m_skillEffectType = (SKILL_EFFECT_TYPE)param.type;
			m_damageGroupId = param.damage_group_id;
			
			m_targetPos = null;
			
			m_defaultTargetPos = _GetNearBySkillTargetPosition();
		} else {
			//指定外の入力があったら選択解除などする
			ClearSelect();
		}
	}
	
	/// <summary>
	/// 選択をクリアする
	/// </summary>
	public override void ClearSelect()
	{
		// Resets every selection field. m_targetHandle is not touched here. SetObjectUsePos(null)
		// clears the base state and sets m_targetPos to null again through the override. The
		// direction UI objects are destroyed, not just hidden.
		m_arrowPos = null;
		m_selectChrHandle = -1;
		m_inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;
		m_skillUseState = SKILL_USE_STATE.SKILL_USE_STATE_NONE;
		m_skillTargetType = SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_NONE;
		m_targetPos = null;
		m_skillInputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;

		SetObjectUsePos( null );

		m_selectPosObj.SetActive( false );
		m_moveObj.gameObject.SetActive( false );
		if( m_actionChara != null ){
			m_actionChara.GetActionCtrl().GetHpConditionCtrl().SetVisibleIdle( false );
		}
		_CancelSelectSfx();

		if( m_directionObjRoot != null ){
			GameObject.Destroy( m_directionObjRoot );
		}
		
		if( m_directionObjList.IsNotEmpty() ){
			foreach( DIRECTION_OBJ_INFO info in m_directionObjList ){
				GameObject.Destroy( info.directionObj );
			}
			m_directionObjList.Clear();
		}

		// Restarts the battle UI state machine, so every ClearSelect also resets the UI flow.
		GameManager.GetInstance().GetBattleUIManager().BeginState();
	}

	/// <summary>
	/// ターゲットとしてキャラクタを登録します.
	/// </summary>
	/// <param name="ctrl">キャラクタコントローラー</param>
	public override void SetTargetCharacter( CharacterCtrl ctrl )
	{
		// The character must not be null; only its handle is kept, and GetTargetCharacter looks it
		// up again on every call.
		m_targetHandle = ctrl.GetChrHandle();
	}

	/// <summary>
	/// ターゲットとしてキャラクタを指定します.
	/// </summary>
	/// <param name="handle">ハンドル</param>
	public override void SetTargetCharacterHandle( int handle )
	{
		m_targetHandle = handle;
	}

	/// <summary>
	/// ターゲットキャラクタを取得します.
	/// </summary>
	/// <returns>ターゲットキャラクタ</returns>
	public override CharacterCtrl GetTargetCharacter()
	{
		CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
		return charaMgr.GetCharacterByHandle( m_targetHandle );
	}

	/// <summary>
	/// ターゲットキャラクタのハンドルを取得します.
	/// </summary>
	/// <returns>ターゲットハンドル</returns>
	public override int GetTargetCharacterHandle()
	{
		return m_targetHandle;
	}

	public SKILL_TARGET_TYPE GetSkillTargetType(){ return m_skillTargetType; }


	/// <summary>
	/// 選択している位置を更新する
	/// </summary>
	private void _UpdateSelectedPosition()
	{
		// Keeps the selection attached to a character. If a stored character has left the arrow
		// cell, the selection follows it while it is alive and in range; otherwise it is dropped.
		// Example: an enemy at (5,5) moves to (6,5), and with the owner at (4,5) and range 2,
		// target and arrow become (6,5).
		CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
		
		if( m_arrowPos != null ){
			
			bool changedHilight = true;
			
			if( m_selectChrHandle != -1 ){
				if( m_selectChrHandle != charaMgr.GetChrHandleByPosition( m_arrowPos[0], m_arrowPos[1] ) ){
					CharacterCtrl chara = charaMgr.GetCharacterByHandle( m_selectChrHandle );
					
					if( chara != null && !chara.IsDead() ){
						int[] chrPos = chara.GetMapPosition();
						
						if( m_skillRange == -1 || ( Mathf.Abs( chrPos[0] - m_owner.GetMapPosition()[0] ) <= m_skillRange && Mathf.Abs( chrPos[1] - m_owner.GetMapPosition()[1] ) <= m_skillRange ) ){
							m_targetPos = chara.GetMapPosition();
							m_arrowPos = chara.GetMapPosition();
							changedHilight = false;
						}
					}
				} else {
					changedHilight = false;
				}
			} else if( charaMgr.GetChrHandleByPosition( m_arrowPos[0], m_arrowPos[1] ) == -1 ){
				changedHilight = false;
			}
			
			if( changedHilight ){
				m_targetPos = null;
				m_arrowPos = null;
				m_selectChrHandle = -1;
			}
		}
	}
	
	/// <summary>
	/// 選択のSFXを設定する
	/// </summary>
	/// <param name="pos">ポジション</param>
	private void _SetSelectSfx( Vector3 pos )
	{
		CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
		
		// The effect is centred on a character spread over several cells when one occupies the
		// cell; otherwise the given position is used unchanged.
		CharacterCtrl chara = charaMgr.GetCharacterByColliderPosition( (int)pos.x, (int)pos.z );
		
		if( chara != null ){
			Vector2 ave = VectorUtility.VectorEx.Average( chara.GetColliderPositionList() );
			pos = new Vector3( ave.x, 0.0f, ave.y );
		}
		
		// A single effect instance is reused and only moved. A new one is created, on the "Sfx"
		// layer, only after _CancelSelectSfx has released the previous one.
		if( m_sfxCtrl != null ){
			m_sfxCtrl.SetPosition( pos );
		} else {
			SfxManager sfxMgr = GameManager.GetInstance().GetSfxManager();
			
			SfxDefines.SFX_INIT_PARAM initParam = new SfxDefines.SFX_INIT_PARAM();
			initParam.pos = pos;
			initParam.quat = Quaternion.LookRotation( Vector3.up );
			initParam.sfxId = 9500;
			
			m_sfxCtrl = sfxMgr.GenerateSfx( initParam );

			if( m_sfxCtrl != null ){
				m_sfxCtrl.SetLayer( LayerMask.NameToLayer("Sfx") );
			}
		}
	}
	
	/// <summary>
	/// 選択のSFXをキャンセルする
	/// </summary>
	private void _CancelSelectSfx()
	{
		// Dropping the reference makes the next _SetSelectSfx create a fresh effect.
		if( m_sfxCtrl != null ){
			m_sfxCtrl.RequestDestroy();
			m_sfxCtrl = null;
		}
	}

	/// <summary>
	/// ポジションへのタップ時間処理
	/// </summary>
	protected override int[] _GetTapPanelAddress()
	{
		// Uses real time, so the lock is not affected by time scale. Example: a button press at
		// 10.0 s blocks a panel tap at 10.3 s but allows one at 10.6 s.
		if( Time.realtimeSinceStartup - m_behaviourTapTime <= TAP_LOCK_TIME ){
			return null;
		} else {
			return base._GetTapPanelAddress();
		}
	}
	
	/// <summary>
	/// 行動ボタンのタップ時処理
	/// </summary>
	void _OnTapBehaviourButton( BattleUIDefine.BEHAVIOUR_TYPE behaviourType )
	{
		CharacterManager charaMan = CharacterManager.GetInstance();

		
		// Stores the press time for the tap lock and makes the owner the acting character again,
		// undoing any buddy choice made earlier.
		m_behaviourTapTime = Time.realtimeSinceStartup;
		m_actionChara = m_owner;
		
		switch( behaviourType ){
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUT_TYPE_BUDY_INSTRUCTION:
			{
				// Buddy instruction: the touch HUD is shown on each buddy in the owner's original
				// party, except the owner, that has no instruction yet and is neither charmed nor
				// immobile.
				ChangeManipuration( ManipulationNode_BudyInstraction.CreateInstance( m_owner ) );

				List<CharacterCtrl> chrList = charaMan.GetOriginPartyCharacters( m_owner.GetOriginPlayerType() );
				
				foreach( CharacterCtrl chara in chrList ){
					if( chara.GetHeroType() == HERO_TYPE.HERO_TYPE_BUDDY_1 ||
					    chara.GetHeroType() == HERO_TYPE.HERO_TYPE_BUDDY_2 ){
						
						if( chara.GetChrHandle() != m_owner.GetChrHandle() ){
							if( !chara.HasInstruction() && !chara.IsCharm() ){
								ChrActionProperties prop = chara.GetActionProperties();
								if( !prop.IsFlagSet( FLAG_TYPE.FLAG_IS_IMMOBILITY ) ){
									chara.GetActionCtrl().GetHpConditionCtrl().SetVisibleTouchHud( true );
								}
							}
						}
					}
				}
			}
			break;
		case BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_MOVE:
			{
				ChrStateCtrl stateCtrl = m_owner.GetActionCtrl().GetStateCtrl();
				
				// Remaining acts are the limit minus the count. Two or more give a double move;
				// otherwise a single move. Example: limit 3 and count 1 leave 2, so a double move.
				int limitActCount = stateCtrl.GetMultipleActLimit() - stateCtrl.GetMultipleActCount();
				
				if( limitActCount >= 2 ){
					ChangeManipuration( ManipulationNode_DoubleMove.CreateInstance( m_owner, false ) );
				} else {
					ChangeManipuration( ManipulationNode_Move.CreateInstance( m_owner, null, true ) );
				}
			}
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// マップ位置が範囲内か判定します.
	/// </summary>
	/// <returns>範囲内ならばtrue</returns>
	/// <param name="pos">マップ位置</param>
	private bool _IsIncludedToRange( int[] pos )
	{
		return _IsIncludedToRange( pos[0], pos[1] );
	}

	/// <summary>
	/// マップ位置が範囲内か判定します.
	/// </summary>
	/// <returns>範囲内ならばtrue</returns>
	/// <param name="x">マップ位置X</param>
	/// <param name="y">マップ位置Y</param>
	private bool _IsIncludedToRange( int x, int y )
	{
		// Attacks never include the owner's own cell. Direction types allow only the 8 neighbours;
		// other types allow cells within m_skillRange on both axes. The angle from the owner must
		// then be in the allowed direction list.
		int[] mapPos = m_owner.GetMapPosition();
		
		if( m_skillEffectType == SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_ATTACK  &&
		    mapPos[0] == x && mapPos[1] == y ){
			return false;
		}
		
		float xLen = Mathf.Abs( x - mapPos[0] );
		float yLen = Mathf.Abs( y - mapPos[1] );

		switch( m_skillTargetType ){
		case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_8DIRECTION:
		case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_4DIRECTION:
			{
				if( xLen > 1 || yLen > 1 || ( mapPos[0] == x && mapPos[1] == y ) ){
					return false;
				}
				break;
			}
		default:
			{
				if( xLen > m_skillRange || yLen > m_skillRange ){
					return false;
				}
				break;
			}
		}

		float angle = VectorUtility.VectorEx.GetAngle( new Vector2( mapPos[0] , mapPos[1] ), new Vector2( x , y ) );

		switch( m_skillTargetType ){
		case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_4DIRECTION:
			{
				if( !Constants.DIRECTIONS_4.Contains( angle ) ){
					return false;
				}
				
				break;
			}
		case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_8DIRECTION:
			{
				if( !Constants.DIRECTIONS_8.Contains( angle ) ){
					return false;
				}
				
				break;
			}
		case SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_RHOMBUS:
			{
				// RHOMBUS also drops the exact corners where both axis distances equal the range,
				// before checking the 8-direction angles.
				if( xLen == m_skillRange && yLen == m_skillRange ){
					return false;
				}

				if( !Constants.DIRECTIONS_8.Contains( angle ) ){
					return false;
				}
				break;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// 破棄する必要のあるオブジェクトを破棄する
	/// </summary>
	override public void Destroy()
	{
		// Removes the marker and the direction UI and unsubscribes the behaviour-button handler
		// added by Initialize.
		if( m_selectPosObj != null ){
			NGUITools.Destroy( m_selectPosObj );
		}

		if( m_directionObjRoot != null ){
			NGUITools.Destroy( m_directionObjRoot );
		}

		m_eventManager.onTapBehaviourButton.Remove( _OnTapBehaviourButton );
	}

	/// <summary>
	/// 攻撃対象の座標内に指定位置がある事が指定された
	/// </summary>
	/// <param name="x">指定位置X</param>
	/// <param name="y">指定位置Y</param>
	void OnIncludeAttackRange( int x , int y )
	{
		// Tells listeners that this cell is in the owner's skill range, together with the current
		// effect type.
		ActionUtility.Calls( m_eventManager.onIncludedInSkillSpecifiedRange, m_owner, x, y, m_skillEffectType );
	}

	/// <summary>
	/// オブジェクトが使用するポジションを指定する
	/// </summary>
	/// <param name="pos">ポジション</param>
	public override void SetObjectUsePos( int[] pos )
	{
		// Keeps the base state and m_targetPos in step; ClearSelect relies on this to null the
		// target.
		base.SetObjectUsePos( pos );
		m_targetPos = pos;
	}
	/// <summary>
	/// 矢印の位置を取得する
	/// </summary>
	public int[] GetArrowPos(){
		return m_arrowPos;
	}

	/// <summary>
	/// 指定位置がターゲット位置と同一か否かを返します.
	/// </summary>
	/// <param name="position">位置</param>
	private bool _IsFixTapPosition( int[] position )
	{
		// Decides whether a tap confirms the current choice. That is the case when it hits the
		// target or arrow cell, a character showing its touch HUD, or the same character that
		// stands on the target or arrow cell. If the target cell is set but empty, the result is
		// false without checking the arrow cell.
		if( position == null ){
			return false;
		}
		
		CharacterManager charaMgr = CharacterManager.GetInstance();
		
		if( FsArrayUtility.IntEquals( position, m_targetPos ) ){
			return true;
		}
		
		if( FsArrayUtility.IntEquals( position, m_arrowPos ) ){
			return true;
		}

		CharacterCtrl chara = charaMgr.GetCharacterByColliderPosition( position[0] , position[1] );
		
		if( chara == null ){
			return false;
		}
		
		if( chara.GetActionCtrl().GetHpConditionCtrl().GetVisibleTouchHud() ){
			return true;
		}

		if( m_targetPos != null ){
			CharacterCtrl target = charaMgr.GetCharacterByColliderPosition( m_targetPos[0], m_targetPos[1] );
		
			if( target == null ){
				return false;
			}
			if( chara.GetChrHandle() == target.GetChrHandle() ){
				return true;
			}
		}

		if( m_arrowPos != null ){
			CharacterCtrl target = charaMgr.GetCharacterByColliderPosition( m_arrowPos[0], m_arrowPos[1] );
			if( target == null ){
				return false;
			}
			if( chara.GetChrHandle() == target.GetChrHandle() ){
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// ターゲットキャラが指定対象キャラか否かを返します．
	/// </summary>
	/// <param name="targetChara">ターゲットキャラ</param>
	bool IsCorrectTarget( CharacterCtrl targetChara )
	{
		// Attacks accept characters on a different side from the owner; every other effect accepts
		// any character that is not enemy-type.
		DungeonMapDefine.POINT_TARGET_TYPE targetType = _GetPointTargetType();
		switch( targetType ){
		case DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK:
		{
			return targetChara.GetPlayerType() != m_owner.GetPlayerType();
		}
		default:
		{
			return targetChara.GetPlayerType() != PLAYER_TYPE.PLAYER_TYPE_ENEMY;
		}
		}
	}
	/// <summary>
	/// パネルへタップ
	/// </summary>
	/// <param name="mapPosition">位置</param>
	void OnTapPanel( int[] mapPosition )
	{
		BattleUIManager  battleUIMgr = BattleUIManager.GetInstance();
		CharacterManager charaMgr    = CharacterManager.GetInstance();

		// A tap inside the skill range hides every touch sprite before the tap is handled any
		// further.
		if( _IsIncludedToRange( mapPosition ) ){
			CharacterManager.GetInstance().HideAllTouchSprite();
		}

		// Only cells listed by the active manipulation node react. In player move, the first tap
		// selects the cell and a second tap on it queues a move action and returns to behaviour
		// selection.
		if( m_manipNode != null && m_manipNode.GetPositionList().Exists( e => { return FsArrayUtility.IntEquals( e.position, mapPosition ); } ) ){
			switch( battleUIMgr.GetBattleUIState() ){
			case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_MOVE:
				{
					if( FsArrayUtility.IntEquals( mapPosition, m_targetPos ) ){
						m_owner.AddAction( ChrActionNode_Move.CreateInstance( m_targetPos ) );
						m_arrowPos = null;
						m_selectChrHandle = -1;
						GameManager.GetInstance().GetBattleUIManager().SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
					} else {
						m_arrowPos = mapPosition;
						m_targetPos = mapPosition;
					}
				}
				break;
			case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_BUDY_INSTRUCTION:
				// The tapped buddy becomes the acting character, and a double-move node is started
				// for it so the next tap picks its destination.
				m_actionChara = charaMgr.GetCharacterByPosition( mapPosition[0], mapPosition[1] );
				battleUIMgr.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_BUDY_MOVE );
				ChangeManipuration( ManipulationNode_DoubleMove.CreateInstance( m_actionChara, true ) );
				CharacterManager.GetInstance().HideAllTouchSprite();
				break;
			case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_BUDY_MOVE:
				// Tapping the selected destination again commits the buddy's move mission, chosen
				// by its hero type. It also ends the buddy's one-shot touch HUD and resets the
				// select button.
				if( FsArrayUtility.IntEquals( mapPosition, m_targetPos ) ){
					switch( m_actionChara.GetHeroType() ){
					case HERO_TYPE.HERO_TYPE_BUDDY_1:
						m_inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_BUDDY_1_MOVE_MISSION;
						m_actionChara.GetActionCtrl().GetHpConditionCtrl().SetTouchHudOneShot( false );
						UserGUIComponent component1 = GameManager.GetInstance().GetBattleUIManager().GetGUIComponent();
						if( component1 != null ){
							component1.ResetSelectButton();
						}
						break;
					case HERO_TYPE.HERO_TYPE_BUDDY_2:
						m_inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_BUDDY_2_MOVE_MISSION;
						m_actionChara.GetActionCtrl().GetHpConditionCtrl().SetTouchHudOneShot( false );
						UserGUIComponent component2 = GameManager.GetInstance().GetBattleUIManager().GetGUIComponent();
						if( component2 != null ){
							component2.ResetSelectButton();
						}
						break;
					}
				} else {
					m_arrowPos = mapPosition;
					m_targetPos = mapPosition;
				}
				break;
			}
		}
	}

	/// <summary>
	/// マニピュレーションを変更する。
	/// </summary>
	/// <param name="manipNode">Manip node.</param>
	void ChangeManipuration( ManipulationNode manipNode )
	{
		// The node is stored even when it is null or the owner is on autoplay. Panels are flashed
		// only for manual play: all existing flashing is stopped, then the node flashes its own
		// cells.
		m_manipNode = manipNode;

		if( manipNode == null || m_owner.GetActionProperties().IsFlagSet( FLAG_TYPE.FLAG_TYPE_IS_AUTOPLAY ) ){
			return;
		}

		DungeonMapCtrl dungeonMapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

		dungeonMapCtrl.StopPointFlashing();

		manipNode.FlashPanel();
	}


	/// <summary>
	/// 方向オブジェクト情報を格納する構造体
	/// </summary>
	struct DIRECTION_OBJ_INFO
	{
		/// <summary>
		/// 方向情報オブジェクト
		/// </summary>
		public GameObject	directionObj;
		/// <summary>
		/// 方向
		/// </summary>
		public Vector3		directionDir;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DIRECTION_OBJ_INFO( GameObject obj, Vector3 dir )
		{
			directionObj = obj;
			directionDir = dir;
		}
	}
}
