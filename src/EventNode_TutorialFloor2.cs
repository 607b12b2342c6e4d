/*
 * Runs a scripted tutorial battle on a dungeon floor as a linear state machine. Begin spawns a
 * buddy hero from fixed equipment ids, loads a tutorial UI prefab, refills the player's HP and
 * enters the first state. _NextState moves m_tutorialState one step along a fixed chain and then
 * calls _RequestEvent, which starts that state's work: a message window, a scripted attack, move
 * or skill coroutine, or button bindings on the tutorial UI. The attack and move coroutines end by
 * calling _NextState, message windows receive _NextState as their callback, and the bound buttons
 * call it too, so the sequence advances through these callbacks, not through Update. Reaching the
 * last speech destroys the UI, clears the battle event list and marks the node's inherited state
 * as ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An EventNode whose lifecycle runs through Begin and Update; it reports completion by writing the
/// inherited m_state field in _NextState rather than by returning a value.
/// </summary>
public class EventNode_TutorialFloor2 : EventNode
{
	//	フィールド
	private TUTORIAL_STATE m_tutorialState;
	/// <summary>
	/// Tutorial UI controller found on the instantiated prefab; the player-action states bind their
	/// button callbacks through it, and it stays null if the prefab failed to load or instantiate.
	/// </summary>
	private TutorialDungeonComponent m_tutorialDungeonComponent = null;
	/// <summary>
	/// Root object of the instantiated tutorial UI, kept only so _Finish can destroy it when the
	/// chain reaches its end.
	/// </summary>
	private GameObject m_tutorialGui = null;
	/// <summary>
	/// Shared stop signal between the OK-button callbacks and _RangeView: an OK press sets it to
	/// true, the running _RangeView loop sees it on its next frame, exits and resets it to false so
	/// the next range view starts fresh.
	/// </summary>
	private bool m_requestEnd;
	
	public EventNode_TutorialFloor2()
	{
	}
	
	//	初期化
	override public void Begin()
	{
		//	ここで仲間を生成.
		_GenerateGuri();
		
		//	チュートリアルUI
		//	 リソースの生成.
		var objOriginal     = Resources.Load( "TutorialDungeonUI" );
		// When the resource is missing, no UI is created and both UI fields stay null.
		if( objOriginal != null )
		{
			// The `as GameObject` cast yields null rather than throwing if the clone is of another
			// type, which the following check catches.
			var objClone    = Object.Instantiate( objOriginal,Vector3.zero,Quaternion.identity ) as GameObject;
			if( objClone != null )
			{
				m_tutorialDungeonComponent            = objClone.GetComponent<TutorialDungeonComponent>();
				// Initialize is called before the reference is stored in m_tutorialGui, so the UI
				// is ready before any state binds buttons on it.
				m_tutorialDungeonComponent.Initialize();
				m_tutorialGui = objClone;
			}
		}
		
		//	アリサのHPを最大に！
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		// The player is refilled to its maximum HP at the start so the scripted fights begin from
		// a known health value.
		CharacterCtrl chara = characterManager.GetPlayer();
		chara.GetStatus().SetHpValue( chara.GetStatus().GetMaxHpValue() );
		
		//	次ステートへ
		_NextState();
		
		// base.Begin runs only after _NextState has already moved to the first speech state and
		// queued its message coroutine.
		base.Begin();
	}
	
	//	更新
	override public void Update()
	{		
		// No per-frame tutorial logic lives here; progress is driven entirely by coroutines and
		// button callbacks started in _RequestEvent.
		base.Update();
	}

	//	イベントをリクエスト
	private void _RequestEvent()
	{
		// Captured by the button lambdas below, so the same manager starts the _RangeView
		// coroutines later, when the buttons are pressed.
		CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
		// Only states listed here do something on entry. After GURI_SPEECH_1_2, PLAYER_ACTION_1
		// binds the party button, which advances the chain when pressed.
		switch( m_tutorialState )
		{
			// Speech states pass a message key to _GenerateMessage; the window gets _NextState as
			// its callback, so the next state begins from there.
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_1_1:
				coroutineManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_18" ) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_1_2:
				coroutineManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_19" ) );
				break;
			// Buttons are cleared first so no binding from an earlier state survives; the party
			// button at index 0 then advances to PLAYER_ACTION_2.
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_1:
				m_tutorialDungeonComponent.ClearBtnAction();
				m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
				m_tutorialDungeonComponent.SetPartyBtnAction(
					0,
					() => {
						m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
						_NextState();
					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_2:
				// Calling _NextState before starting _RangeView matters: it moves to
				// PLAYER_ACTION_3 and binds the OK button before the flashing loop begins, so the
				// loop always has a way to be stopped.
				m_tutorialDungeonComponent.SetHeroMissionBtnAction(
					1,
					() => {
						m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_ACTION );
						_NextState();
						// Highlights the cell one column and one row away from the buddy as an
						// attack target, e.g. a buddy at (2,3) flashes (3,4), until OK is pressed.
						coroutineManager.StartCoroutine( _RangeView(
							DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK,
							CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1 ,
							1,
							1
						) );
					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_3:
				// Each OK callback advances first, which starts the next scripted action, then
				// raises m_requestEnd to stop the running _RangeView and clears all bindings so no
				// button can advance the chain again mid-animation.
				m_tutorialDungeonComponent.SetOkBtnAction(
					() => {
						_NextState();
						// Set synchronously after _NextState; the next scripted coroutine begins
						// with a 0.3 s wait, so the range view stops on its next frame long before
						// that action plays.
						m_requestEnd = true;
						m_tutorialDungeonComponent.ClearBtnAction();
					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_ATACK_1:
				// The buddy's normal attack on the first enemy in the list; the target is not
				// killed here because the optional dead flag is left false.
				coroutineManager.StartCoroutine( _UpdateCharaAttack(
					CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1,
					0,
					CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK
				) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_1:
				// Three right steps for the player and two for the buddy, interleaved one step
				// each per round as traced in _UpdateCharaMove.
				coroutineManager.StartCoroutine( _UpdateCharaMove(
					3,
					2
				) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_2:
				coroutineManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_20" ) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_4:
				m_tutorialDungeonComponent.ClearBtnAction();
				m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
				m_tutorialDungeonComponent.SetPartyBtnAction(
					0,
					() => {
						m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
						_NextState();
					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_5:
				// Behaviour button 3 switches the UI to the player-skill state and shows a move
				// target two columns to the player's right on the same row.
				m_tutorialDungeonComponent.SetBehaviourBtnAction(
					3,
					() => {
						m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_SKILL );
						_NextState();
						coroutineManager.StartCoroutine( _RangeView(
							DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_MOVE,
							CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER,
							2,
							0
						) );
					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_6:
				m_tutorialDungeonComponent.SetOkBtnAction(
					() => {
						_NextState();
						m_requestEnd = true;
						m_tutorialDungeonComponent.ClearBtnAction();
					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_ARISA_SKILL_1:
				// The player's skill-driven move of two columns, followed by two buddy steps, all
				// inside _UpdateArisaMove.
				coroutineManager.StartCoroutine( _UpdateArisaMove() );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_2:
				coroutineManager.StartCoroutine( _UpdateCharaMove(
					1,
					1
				) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_3:
				coroutineManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_21" ) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_7:
				m_tutorialDungeonComponent.ClearBtnAction();
				m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
				m_tutorialDungeonComponent.SetPartyBtnAction(
					0,
					() => {
						m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
						_NextState();
					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_8:
				m_tutorialDungeonComponent.SetBehaviourBtnAction(
					2,
					() => {
						m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_SKILL );
						_NextState();
						// Attack target one column to the player's right on the same row, e.g.
						// from (5,2) the cell (6,2) flashes.
						coroutineManager.StartCoroutine( _RangeView(
							DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK,
							CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER,
							1,
							0
						) );

					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_9:
				m_tutorialDungeonComponent.SetOkBtnAction(
					() => {
						_NextState();
						m_requestEnd = true;
						m_tutorialDungeonComponent.ClearBtnAction();
					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_ARISA_SKILL_2:
				// The player's first skill against enemy 0 with the dead flag set, so that enemy
				// is put through its death action after the skill finishes.
				coroutineManager.StartCoroutine( _UpdateCharaAttack(
					CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER,
					0,
					CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_1,
					true
				) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_3:
				coroutineManager.StartCoroutine( _UpdateCharaMove(
					4,
					4
				) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_4:
				coroutineManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_22" ) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_10:
				m_tutorialDungeonComponent.ClearBtnAction();
				m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
				m_tutorialDungeonComponent.SetPartyBtnAction(
					0,
					() => {
						m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
						_NextState();
					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_11:
				m_tutorialDungeonComponent.SetBehaviourBtnAction(
					1,
					() => {
						m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_ACTION );
						_NextState();
						coroutineManager.StartCoroutine( _RangeView(
							DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK,
							CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER,
							1,
							0
						) );
					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_12:
				m_tutorialDungeonComponent.SetOkBtnAction(
					() => {
						_NextState();
						m_requestEnd = true;
						m_tutorialDungeonComponent.ClearBtnAction();
					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_ATACK_1:
				// The player and then the buddy each make a normal attack on enemy index 0 in
				// consecutive states, without the dead flag.
				coroutineManager.StartCoroutine( _UpdateCharaAttack(
					CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER,
					0,
					CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK
				) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_ATACK_2:
				coroutineManager.StartCoroutine( _UpdateCharaAttack(
					CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1,
					0,
					CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK
				) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_4:
				// The fixed up-then-right route for both heroes; the same routine is reused for
				// CHARA_MOVE_7.
				coroutineManager.StartCoroutine( _UpdateCharaMove4() );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_5:
				coroutineManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_23" ) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_5:
				coroutineManager.StartCoroutine( _UpdateCharaMove(
					1,
					1
				) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_ENEMY_ATACK_1:
				// Enemy 0 attacks the buddy's own cell with no offset, and the buddy is left
				// alive.
				coroutineManager.StartCoroutine( _UpdateEnemyAttack(
					0,
					CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1
				) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_6:
				coroutineManager.StartCoroutine( _UpdateCharaMove(
					1,
					1
				) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_ENEMY_ATACK_2:
				// Enemy 0 attacks the cell one column left of the buddy, and the dead flag then
				// kills the buddy and requests its destruction; later states must cope with the
				// buddy being gone, which is why _UpdateCharaMove4 tests guri for null.
				coroutineManager.StartCoroutine( _UpdateEnemyAttack(
					0,
					CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1,
					1,
					true
				) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_13:
				m_tutorialDungeonComponent.ClearBtnAction();
				m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
				m_tutorialDungeonComponent.SetPartyBtnAction(
					0,
					() => {
						m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
						_NextState();
					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_14:
				m_tutorialDungeonComponent.SetBehaviourBtnAction(
					1,
					() => {
						m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_ACTION );
						_NextState();
						// A y of -1 makes the flashed cell one row below the player in map
						// coordinates, e.g. from (4,3) the target is (5,2).
						coroutineManager.StartCoroutine( _RangeView(
							DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK,
							CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER,
							1,
							-1
						) );
					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_15:
				m_tutorialDungeonComponent.SetOkBtnAction(
					() => {
						_NextState();
						m_requestEnd = true;
						m_tutorialDungeonComponent.ClearBtnAction();
					}
				);
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_ATACK_2:
				// The dead flag makes this attack's target enemy die after the player's normal
				// attack finishes.
				coroutineManager.StartCoroutine( _UpdateCharaAttack(
					CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER,
					0,
					CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK,
					true
				) );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_7:
				coroutineManager.StartCoroutine( _UpdateCharaMove4() );
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_6:
				coroutineManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_24" ) );
				break;
			// Reached only after _NextState has already destroyed the UI and ended the node, so
			// nothing is started.
			case TUTORIAL_STATE.TUTORIAL_STATE_END:
				break;
			default:
				break;
		}
	}
	
	//	次のステートへ
	private void _NextState()
	{
		BattleStateManager battleStateManager   = GameManager.GetInstance().GetBattleStateManager();
		// Each case moves exactly one step; END has no case, so calling this again after the end
		// leaves the state at END and the request below does nothing.
		switch( m_tutorialState )
		{
			case TUTORIAL_STATE.TUTORIAL_STATE_START:
				// START is where m_tutorialState begins, since it is the first enum member and so
				// the field's default value.
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_1_1;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_1_1:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_1_2;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_1_2:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_1;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_1:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_2;
				break;			
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_2:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_3;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_3:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_GURI_ATACK_1;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_ATACK_1:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_1;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_1:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_2;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_2:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_4;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_4:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_5;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_5:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_6;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_6:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_ARISA_SKILL_1;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_ARISA_SKILL_1:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_2;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_2:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_3;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_3:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_7;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_7:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_8;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_8:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_9;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_9:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_ARISA_SKILL_2;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_ARISA_SKILL_2:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_3;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_3:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_4;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_4:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_10;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_10:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_11;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_11:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_12;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_12:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_CHARA_ATACK_1;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_ATACK_1:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_GURI_ATACK_2;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_ATACK_2:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_4;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_4:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_5;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_5:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_5;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_5:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_ENEMY_ATACK_1;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_ENEMY_ATACK_1:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_6;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_6:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_ENEMY_ATACK_2;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_ENEMY_ATACK_2:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_13;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_13:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_14;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_14:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_15;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ACTION_15:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_CHARA_ATACK_2;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_ATACK_2:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_7;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_CHARA_MOVE_7:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_6;
				break;
			case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_6:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_END;
				
				// Teardown order: the UI is destroyed, the battle event list is cleared, then the
				// inherited node state is set to END for whatever polls this node.
				_Finish();
				battleStateManager.ClearEventList();
				m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
				break;
		}
		// Runs for every transition, so each new state starts its work immediately; the coroutines
		// yield before they call _NextState again, so the chain does not recurse within a single
		// call.
		_RequestEvent();
	}
	
	//	終了処理
	private void _Finish()
	{
		//	guiの削除.
		Object.Destroy( m_tutorialGui );
	}

	/// <summary>
	/// Shows one tutorial message window for the given key and hands it _NextState as the callback
	/// that continues the chain.
	/// </summary>
	IEnumerator _GenerateMessage( string key )
	{
		GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
		// Yielding one frame first means StartCoroutine returns, and the current _NextState call
		// unwinds, before the window is created.
		yield return 0;
		guiManager.GenerateTutorialMessageWindow( key,GameDefines.TUTORIAL_MESSAGE_TYPE.TUTORIAL_MESSAGE_TYPE_DUNGEON,_NextState,true );	
	}

	/// <summary>
	/// Plays one scripted attack by a hero on an enemy: the hero is looked up by type, the enemy by
	/// index in the enemy list, so targetIndex must be within that list or the List indexer throws.
	/// With isTaragetDead the enemy is killed after the action ends.
	/// </summary>
	IEnumerator _UpdateCharaAttack( CharacterDefine.HERO_TYPE heroType,int targetIndex,CharacterDefine.CHR_ACTION_TYPE actionType,bool isTaragetDead=false )
	{
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		HeroCtrl   hero             = chrManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1,heroType );
		List<CharacterCtrl> enemyList = chrManager.GetEnemyCtrlList();
		CharacterCtrl enemy         = enemyList[targetIndex];

		yield return new WaitForSeconds( 0.3f );	//	演出待ち.

		// The target cell is set before the action is called so the action starts already aimed at
		// the enemy's current map position.
		hero.GetOperator().GetManipurator().SetTargetPos( enemy.GetMapPosition() );
		hero.GetActionCtrl().GetStateCtrl().CallAction( actionType );

		// The first WaitAction poll happens 0.1 s after the call rather than in the same frame.
		yield return new WaitForSeconds( 0.1f );
		
		while( true )
		{
			// Polled once per frame until the state controller reports the action as waiting; only
			// then is it finished.
			if( hero.GetActionCtrl().GetStateCtrl().WaitAction() )
			{
				break;
			}
			yield return 0;
		}
		// The action is closed before the 1 s presentation wait and before the optional kill, so
		// the death action is not issued while the attack is still running.
		hero.GetActionCtrl().GetStateCtrl().FinishAction();

		yield return new WaitForSeconds( 1.0f );	//	演出待ち.

		//	ターゲットを死なせる.
		if( isTaragetDead )
		{
		  // The enemy's death goes through its own dead-action controller with its character
		  // handle.
		  enemy.GetActionCtrl().GetDeadActionCtrl().Dead( enemy.GetChrHandle(),false );		
		}

		_NextState();
	}

	//	アリサ移動
	IEnumerator _UpdateArisaMove()
	{
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		HeroCtrl   arisa             = chrManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1,CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );
		HeroCtrl   guri             = chrManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1,CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1 );

		yield return new WaitForSeconds( 0.3f );	//	演出待ち.
		
		// Example: a player at (1,4) gets (3,4) as the reserved and targeted cell.
		int[] pos = arisa.GetMapPosition();
		pos[0] += 2;
		// The cell is reserved on the action controller and also set as the manipurator's target
		// before the skill is called.
		arisa.GetActionCtrl().ReservePos( pos );
		arisa.GetOperator().GetManipurator().SetTargetPos( pos );
		arisa.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_2 );

		yield return new WaitForSeconds( 1.0f );	//	演出待ち.

		while( true )
		{
			if( arisa.GetActionCtrl().GetStateCtrl().WaitAction() )
			{
				break;
			}
			yield return 0;
		}

		yield return new WaitForSeconds( 1.0f );	//	演出待ち.
				
		// Here FinishAction comes only after the extra 1 s wait, unlike _UpdateCharaAttack where
		// it comes right after polling.
		arisa.GetActionCtrl().GetStateCtrl().FinishAction();
		guri.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK );
		
		yield return new WaitForSeconds( 0.1f );
		
		while( true )
		{
			if( guri.GetActionCtrl().GetStateCtrl().WaitAction() )
			{
				break;
			}
			yield return 0;
		}

		// The second right step is issued only after the first has reported waiting, so the buddy
		// never gets a new walk while one is still running.
		guri.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK );
		yield return new WaitForSeconds( 0.1f );
		
		while( true )
		{
			if( guri.GetActionCtrl().GetStateCtrl().WaitAction() )
			{
				break;
			}
			yield return 0;
		}

		_NextState();
	}

	//	敵攻撃
	IEnumerator _UpdateEnemyAttack( int enemyIndex,CharacterDefine.HERO_TYPE targetHeroType,int ofsetX=0,bool isTargetDead=false )
	{
		CharacterManager chrManager    = GameManager.GetInstance().GetCharacterManager();
		HeroCtrl hero                  = chrManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1,targetHeroType );
		List<CharacterCtrl> enemyList  = chrManager.GetEnemyCtrlList();
		CharacterCtrl enemy            = enemyList[enemyIndex];
		
		yield return new WaitForSeconds( 0.3f );	//	演出待ち.
		
		//	ターゲットを何マスかずらす.
		int[] pos = hero.GetMapPosition();
		// Example: with ofsetX 1 and the hero at (6,2) the enemy aims at (5,2); the default 0 aims
		// at the hero's own cell.
		pos[0] -= ofsetX;

		enemy.GetOperator().GetManipurator().SetTargetPos( pos );
		enemy.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK );
		
		yield return new WaitForSeconds( 0.1f );
		
		while( true )
		{
			if( enemy.GetActionCtrl().GetStateCtrl().WaitAction() )
			{
				break;
			}
			yield return 0;
		}
		// The enemy's action is closed before the 1 s wait and any kill, as in _UpdateCharaAttack.
		enemy.GetActionCtrl().GetStateCtrl().FinishAction();
		
		yield return new WaitForSeconds( 1.0f );	//	演出待ち.

		//	ターゲットが死んでないといけない状態だった場合
		if( isTargetDead )
		{
			// The hero goes through its death action first and is then asked to be destroyed.
			hero.GetActionCtrl().GetDeadActionCtrl().Dead( hero.GetChrHandle(),false );
			hero.RequestDestroy();
		}

		_NextState();
	}


	//	キャラ移動
	IEnumerator _UpdateCharaMove( int arisaStepNum,int guriStepNum )
	{
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		HeroCtrl   arisa             = chrManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1,CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );
		HeroCtrl   guri             = chrManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1,CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1 );
		
		// The sum reaches zero only when both counters are zero, because each is decremented only
		// while positive.
		while( arisaStepNum+guriStepNum != 0 )
		{
			yield return new WaitForSeconds( 0.3f );	//	演出待ち.

			//	アリサ.
			if( arisaStepNum>0 )
			{
				arisa.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK );
				
				yield return new WaitForSeconds( 0.1f );
				
				while( true )
				{
					if( arisa.GetActionCtrl().GetStateCtrl().WaitAction() )
					{
						break;
					}
					yield return 0;
				}
				// Decremented after the step has reported waiting, so a count is used up only by a
				// completed walk.
				arisaStepNum--;
			}

			//	ぐり.
			if( guriStepNum>0 )
			{
				guri.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK );
				
				yield return new WaitForSeconds( 0.1f );
				
				while( true )
				{
					if( guri.GetActionCtrl().GetStateCtrl().WaitAction() )
					{
						break;
					}
					yield return 0;
				}
				guriStepNum--;
			}
		}

		_NextState();
	}

	//	キャラ移動
	IEnumerator _UpdateCharaMove4()
	{
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		HeroCtrl   arisa            = chrManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1,CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );
		HeroCtrl   guri             = chrManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1,CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1 );

		yield return new WaitForSeconds( 0.3f );	//	演出待ち.

		//	アリサ上へ
		arisa.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK );
		
		yield return new WaitForSeconds( 0.1f );
		
		while( true )
		{
			if( arisa.GetActionCtrl().GetStateCtrl().WaitAction() )
			{
				break;
			}
			yield return 0;
		}
		
		//	ぐり上へ
		if( guri!=null )
		{
			guri.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK );
			
			yield return new WaitForSeconds( 0.1f );
			
			while( true )
			{
				if( guri.GetActionCtrl().GetStateCtrl().WaitAction() )
				{
					break;
				}
				yield return 0;
			}
		}
		
		//	アリサ右へ曲がって
		arisa.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK );
		
		yield return new WaitForSeconds( 0.1f );
		
		while( true )
		{
			if( arisa.GetActionCtrl().GetStateCtrl().WaitAction() )
			{
				break;
			}
			yield return 0;
		}
		
		//	ぐり右へ曲がって
		if( guri!=null )
		{
			guri.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK );
			
			yield return new WaitForSeconds( 0.1f );
			
			while( true )
			{
				if( guri.GetActionCtrl().GetStateCtrl().WaitAction() )
				{
					break;
				}
				yield return 0;
			}
		}
		
		//	アリサ右へ
		arisa.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK );
		
		yield return new WaitForSeconds( 0.1f );

		while( true )
		{
			if( arisa.GetActionCtrl().GetStateCtrl().WaitAction() )
			{
				break;
			}
			yield return 0;
		}
		
		//	ぐり右へ
		if( guri!=null )
		{
			guri.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK );
			
			yield return new WaitForSeconds( 0.1f );
			
			while( true )
			{
				if( guri.GetActionCtrl().GetStateCtrl().WaitAction() )
				{
					break;
				}
				yield return 0;
			}
		}

		_NextState();
	}
	
	//	キャラ移動
	IEnumerator _UpdateCharaMove5()
	{
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		HeroCtrl   arisa             = chrManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1,CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );
		HeroCtrl   guri             = chrManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1,CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1 );
		
		yield return new WaitForSeconds( 0.3f );	//	演出待ち.

		//	アリサ右へ
		arisa.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK );
		
		yield return new WaitForSeconds( 0.1f );
		
		while( true )
		{
			if( guri.GetActionCtrl().GetStateCtrl().WaitAction() )
			{
				break;
			}
			yield return 0;
		}

		//	ぐり右へ
		guri.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK );
		
		yield return new WaitForSeconds( 0.1f );
		
		while( true )
		{
			if( guri.GetActionCtrl().GetStateCtrl().WaitAction() )
			{
				break;
			}
			yield return 0;
		}
		
		// RceiveGateKey on the active map runs only after both walks have reported waiting.
		GameManager.GetInstance().GetDungeonMapManager().GetActiveMap().RceiveGateKey();

		//	演出を見せたいのでちょっとだけ待つ
		yield return new WaitForSeconds( 0.5f );
		_NextState();
	}
	

	//	ぐりを生成.
	void _GenerateGuri()
	{
		//	生成.
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		
		//	マネージャの取得.
		DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
		
		//	キャラIDを直指定
		int chrId = 1000500;

		// Only the id fields are set on these user params; every other field keeps whatever its
		// type initializes it to.
		UserHeroParam userHeroParam = new UserHeroParam();
		userHeroParam.hero_id       = chrId;
		UserWeaponParam userWeaponParam = new UserWeaponParam();
		userWeaponParam.weapon_id       = 1200;
		UserArmorParam userBodyParam = new UserArmorParam();
		userBodyParam.armor_id          = 200;
		userBodyParam.armor_type        = 2;	//	体防具.
		UserArmorParam userHeadParam = new UserArmorParam();
		userHeadParam.armor_id          = 210;
		userHeadParam.armor_type        = 1;	//	頭防具.
		UserArmorParam userAttachParam  = new UserArmorParam();
		// The attach param gets a type but no armor_id, so attachArmorId below is whatever
		// armor_id holds by default.
		userAttachParam.armor_type      = 4;	//	アタッチ.
		
		int bodyArmorId = userBodyParam.armor_id;
		int headArmorId = userHeadParam.armor_id;
		int attachArmorId = 0;
		if( userAttachParam!=null )
		{
			attachArmorId = userAttachParam.armor_id;
		}
		// The four skill ids come from a freshly created UserWeaponParam whose only assigned field
		// is weapon_id, so they carry that type's initial values.
		int skillId_1 = userWeaponParam.action_skill_id_1;
		int skillId_2 = userWeaponParam.action_skill_id_2;
		int skillId_3 = userWeaponParam.action_skill_id_3;
		int skillId_4 = userWeaponParam.action_skill_id_4;
		
		CharacterDefine.HERO_TYPE heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1;
		
		//	キャラ生成パラメータ
		var chrInitParam        = new CharacterDefine.CHR_INIT_PARAM();
		chrInitParam.chrId      = chrId;
		chrInitParam.heroType   = heroType;
		
		//	ステータス計算
		chrInitParam.statusCalculator = new HeroStatusCalculator();
		// Stats are computed from all five user params together, separately from the equipment
		// data built below.
		chrInitParam.statusCalculator.Build( userHeroParam,userWeaponParam,userBodyParam,userHeadParam,userAttachParam );
		
		//	キャラパラメータ参照
		HeroParam heroParam = paramManager.GetHeroParam( chrId );
		// When no hero param exists for the id, the animation, face, hair, swim and name fields
		// keep their defaults.
		if( heroParam != null )
		{
			chrInitParam.animId             = heroParam.chr_anim_id;
			chrInitParam.faceModelId        = heroParam.face_model_id;
			chrInitParam.faceTextureId      = heroParam.face_texture_id;
			chrInitParam.hairModelId        = heroParam.hair_model_id;
			chrInitParam.hairTextureId      = heroParam.hair_texture_id;
			chrInitParam.swimModelId        = heroParam.swim_model_id;
			chrInitParam.swimTexture        = heroParam.swim_texture;
			chrInitParam.name               = heroParam.name;
		}
		
		//	装備参照
		var weaponData             = new WeaponData();
		if( weaponData != null )
		{
			var weaponDataInfo          = new EquipDefine.WEAPON_DATA_INFO();
			weaponDataInfo.weaponId     = userWeaponParam.weapon_id;
			WeaponParam weaponParam     = paramManager.GetWeaponParam( userWeaponParam.weapon_id );
			if( weaponParam != null )
			{
				weaponDataInfo.weaponPhysicsPower   = weaponParam.physical_power;
				weaponDataInfo.weaponMagicalPower   = weaponParam.magical_power;
				weaponDataInfo.weaponSpEffectId_1   = weaponParam.weapon_sp_effect_1;
				weaponDataInfo.weaponSpEffectId_2   = weaponParam.weapon_sp_effect_2;
				weaponDataInfo.weaponModelId        = weaponParam.model_id;
				weaponDataInfo.weaponTextureId      = weaponParam.texture_id;
				weaponDataInfo.type                 = weaponParam.weapon_type;
				// The weapon's normal attack id is taken from the hero param, not from the weapon
				// param.
				weaponDataInfo.weaponNormalAttackId = heroParam.action_skill_id;
			}
			// The skill ids are written even when the weapon param lookup fails, so Initialize
			// always receives them.
			weaponDataInfo.weaponSkillId1           = skillId_1;
			weaponDataInfo.weaponSkillId2           = skillId_2;
			weaponDataInfo.weaponSkillId3           = skillId_3;
			weaponDataInfo.weaponSkillId4           = skillId_4;
			weaponData.Initialize( weaponDataInfo );
		}
		chrInitParam.weaponData     = weaponData;
		
		var bodyArmorData           = new ArmorData();
		if( bodyArmorData != null )
		{
			var armorDataInfo           = new EquipDefine.ARMOR_DATA_INFO();
			armorDataInfo.armorId       = bodyArmorId;
			ArmorParam armorParam       = paramManager.GetArmorParam( bodyArmorId );
			if( armorParam != null )
			{
				armorDataInfo.armorPhysicalDeffence  = armorParam.physical_defence;
				armorDataInfo.armorMagicalDeffence   = armorParam.magical_defence;
				armorDataInfo.armorModelId      = armorParam.model_id;
				armorDataInfo.armorTexture      = armorParam.texture_id;
				armorDataInfo.type              = armorParam.armor_type;
			}
			bodyArmorData.Initialize( armorDataInfo );
		}
		chrInitParam.bodyArmorData  = bodyArmorData;
		
		var headArmorData           = new ArmorData();
		if( headArmorData != null )
		{
			var armorDataInfo           = new EquipDefine.ARMOR_DATA_INFO();
			armorDataInfo.armorId       = headArmorId;
			ArmorParam armorParam       = paramManager.GetArmorParam( headArmorId );
			if( armorParam != null )
			{
				armorDataInfo.armorPhysicalDeffence  = armorParam.physical_defence;
				armorDataInfo.armorMagicalDeffence   = armorParam.magical_defence;
				// When the hidden flag is set, the head armor's model and texture become empty
				// strings and hairHiddenFlag is left untouched; otherwise the armor's model,
				// texture and hair-hiding flag are used.
				if( userHeroParam.head_armor_hidden_flag==true )
				{
					armorDataInfo.armorModelId      = string.Empty;
					armorDataInfo.armorTexture      = string.Empty;
				}
				else
				{
					armorDataInfo.armorModelId      = armorParam.model_id;
					armorDataInfo.armorTexture      = armorParam.texture_id;
					armorDataInfo.hairHiddenFlag    = armorParam.hair_hidden_flag;
				}
				armorDataInfo.type              = armorParam.armor_type;
			}
			headArmorData.Initialize( armorDataInfo );
		}
		chrInitParam.headArmorData  = headArmorData;
		
		var attachArmorData         = new ArmorData();
		if( attachArmorData != null )
		{
			var armorDataInfo           = new EquipDefine.ARMOR_DATA_INFO();
			armorDataInfo.armorId       = attachArmorId;
			ArmorParam armorParam       = paramManager.GetArmorParam( armorDataInfo.armorId );
			// Unlike body and head, the attach armor is initialized and assigned to chrInitParam
			// only when its param is found; otherwise attachArmorData on the init param is left as
			// it was.
			if( armorParam != null )
			{
				armorDataInfo.armorPhysicalDeffence  = armorParam.physical_defence;
				armorDataInfo.armorMagicalDeffence   = armorParam.magical_defence;
				armorDataInfo.armorModelId      = armorParam.model_id;
				armorDataInfo.armorTexture      = armorParam.texture_id;
				armorDataInfo.type              = armorParam.armor_type;
				armorDataInfo.jointName         = armorParam.joint_name;
				attachArmorData.Initialize( armorDataInfo );
				chrInitParam.attachArmorData    = attachArmorData;
			}
		}
		
		//	残りは直で設定していく
		chrInitParam.playerType     = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;
		chrInitParam.groupType      = DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO;
		DungeonMapCtrl activeMap    = dungeonMapManager.GetActiveMap();
		// Start cell and facing come from the active map for the buddy slot of player 1, so the
		// buddy appears where the map places that slot.
		Vector2 startPos            = activeMap.GetHeroStartPos		( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1,heroType );
		CharacterDefine.CHR_DIRECTION_TYPE startDirType
									= activeMap.GetHeroStartDirType	( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1,heroType );
		
		Quaternion rotation     = ChrUtilities.ChrUtility.ConvertToQuaternion( startDirType );
		// The map's 2D start position becomes world x and z with y fixed at 0.
		chrInitParam.position   = new Vector3( startPos.x,0,startPos.y );
		chrInitParam.rotation   = rotation;
		// The buddy gets an AI manipurator; _RangeView draws its arrow only when the manipurator
		// is a ChrUIManipurator.
		chrInitParam.manipurator= new ChrAiManipurator();
		chrManager.GenerateBuddyHero( chrInitParam );
	}

	//	視野表示
	IEnumerator _RangeView( DungeonMapDefine.POINT_TARGET_TYPE targetType,CharacterDefine.HERO_TYPE heroType,int x,int y )
	{
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		HeroCtrl   hero             = chrManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1,heroType );
		DungeonMapCtrl activeMap    = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

		int[] pos = hero.GetMapPosition();
		int preX = pos[0];
		int preY = pos[1];
		// Example: a hero at (4,3) with x 1 and y -1 targets (5,2).
		int tgtX = preX+x;
		int tgtY = preY+y;

		// The arrow is drawn once, before the loop; heroes driven by other manipurators only get
		// the flashing cell.
		if( hero.GetOperator().GetManipurator() is ChrUIManipurator )
		{
			ChrUIManipurator uiManipurator = hero.GetOperator().GetManipurator() as ChrUIManipurator;
			uiManipurator.GenerateArrow( preX,preY,tgtX,tgtY );
		}
		while( true )
		{
			// Requested again each frame, so the flash lasts exactly as long as the loop runs.
			activeMap.RequestPointFlashing( tgtX,tgtY,targetType,false );
			
            // The flag is checked after the request, so at least one flash request is always made
            // even if OK was already pressed.
            if( m_requestEnd )
			{
				break;
			}
			yield return 0;
		}
		// Resetting here lets the next PLAYER_ACTION chain start a new range view without it
		// ending at once.
		m_requestEnd = false;
	}



	//	列挙定義
	private enum TUTORIAL_STATE
	{
		/// <summary>
		/// Members are listed in the same order _NextState walks them, but advancing uses the
		/// explicit switch there, not enum arithmetic, so reordering here does not change the
		/// sequence.
		/// </summary>
		TUTORIAL_STATE_START,
		TUTORIAL_STATE_GURI_SPEECH_1_1,
		TUTORIAL_STATE_GURI_SPEECH_1_2,
		TUTORIAL_STATE_PLAYER_ACTION_1,
		TUTORIAL_STATE_PLAYER_ACTION_2,
		TUTORIAL_STATE_PLAYER_ACTION_3,
		TUTORIAL_STATE_GURI_ATACK_1,
		TUTORIAL_STATE_CHARA_MOVE_1,
		TUTORIAL_STATE_GURI_SPEECH_2,
		TUTORIAL_STATE_PLAYER_ACTION_4,
		TUTORIAL_STATE_PLAYER_ACTION_5,
		TUTORIAL_STATE_PLAYER_ACTION_6,
		TUTORIAL_STATE_ARISA_SKILL_1,
		TUTORIAL_STATE_CHARA_MOVE_2,
		TUTORIAL_STATE_GURI_SPEECH_3,
		TUTORIAL_STATE_PLAYER_ACTION_7,
		TUTORIAL_STATE_PLAYER_ACTION_8,
		TUTORIAL_STATE_PLAYER_ACTION_9,
		TUTORIAL_STATE_ARISA_SKILL_2,
		TUTORIAL_STATE_CHARA_MOVE_3,
		TUTORIAL_STATE_GURI_SPEECH_4,
		TUTORIAL_STATE_PLAYER_ACTION_10,
		TUTORIAL_STATE_PLAYER_ACTION_11,
		TUTORIAL_STATE_PLAYER_ACTION_12,
		TUTORIAL_STATE_CHARA_ATACK_1,
		TUTORIAL_STATE_GURI_ATACK_2,
		TUTORIAL_STATE_CHARA_MOVE_4,
		TUTORIAL_STATE_GURI_SPEECH_5,
		TUTORIAL_STATE_CHARA_MOVE_5,
		TUTORIAL_STATE_ENEMY_ATACK_1,
		TUTORIAL_STATE_CHARA_MOVE_6,
		TUTORIAL_STATE_ENEMY_ATACK_2,
		TUTORIAL_STATE_PLAYER_ACTION_13,
		TUTORIAL_STATE_PLAYER_ACTION_14,
		TUTORIAL_STATE_PLAYER_ACTION_15,
		TUTORIAL_STATE_CHARA_ATACK_2,
		TUTORIAL_STATE_CHARA_MOVE_7,
		TUTORIAL_STATE_GURI_SPEECH_6,
		TUTORIAL_STATE_END,
	}
}
