/*
 * Runs the first tutorial floor as a fixed, linear script. Begin places the player, spawns the
 * tutorial UI, and puts down a treasure box whose contents come from a weighted roll; then it
 * enters the stage machine. Each step goes through _NextState, which moves m_tutorialState to the
 * next declared stage and calls _RequestEvent to start that stage's work. A stage ends by calling
 * _NextState again, from a message window callback, a UI button handler or the end of a coroutine
 * on the shared CoroutineManager, so control moves as a chain of callbacks rather than through
 * Update. Input stages pair button handlers with _MoveRangeView, which flashes a target tile until
 * an OK handler sets m_requestEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventNode_TutorialFloor1 : EventNode
{
  /// <summary>
  /// One weighted band of the treasure roll. min is the sum of the rates listed before this entry,
  /// and max is min plus its own rate, so the bands lie end to end from 0 up to the total.
  /// </summary>
  private struct TREASURE_RATE_INFO
  {
    public TreasureRateParam param;
    public int min;
    public int max;
  }

  /// <summary>
  /// Stages in play order. _NextState moves each member to the one declared after it, and
  /// _RequestEvent chooses what each stage does. A new stage needs a case in both switches, because
  /// in this class nothing else calls _NextState for a stage with no action.
  /// </summary>
  private enum TUTORIAL_STATE
  {
    /// <summary>
    /// Start value, which is also the default of m_tutorialState. Begin leaves it at once, and
    /// _RequestEvent has no case for it.
    /// </summary>
    TUTORIAL_STATE_START                        , // チュートリアル開始.

    TUTORIAL_STATE_SPEECH_1_1                   , // 1章 最初の会話1.
    TUTORIAL_STATE_SPEECH_1_2                   , // 1章 最初の会話2.

    TUTORIAL_STATE_SPEECH_2_1                   , // 2章 説明1.
    TUTORIAL_STATE_PLAYER_MOVE_INPUT_1_1        , // 2章 プレイヤー移動入力1.
    TUTORIAL_STATE_GURI_SPEECH_2_2              , // 2章 グリの会話.
    TUTORIAL_STATE_PLAYER_MOVE_INPUT_1_2        , // 2章 プレイヤー移動入力2.
    TUTORIAL_STATE_PLAYER_MOVE                  , // 2章 プレイヤー移動.

    TUTORIAL_STATE_SPEECH_3_1                   , // 3章 説明1.
    TUTORIAL_STATE_PLAYER_ATTACK_INPUT_1_1      , // 3章 プレイヤー攻撃入力1.
    TUTORIAL_STATE_PLAYER_ATTACK_1_1            , // 3章 プレイヤー攻撃1.
    TUTORIAL_STATE_ENEMY_ATTACK_1_1             , // 3章 敵の攻撃1.
    TUTORIAL_STATE_PLAYER_ATTACK_INPUT_1_2      , // 3章 プレイヤー攻撃入力2.
    TUTORIAL_STATE_PLAYER_ATTACK_1_2            , // 3章 プレイヤー攻撃2.
    TUTORIAL_STATE_SPEECH_3_2                   , // 3章 説明2.

    TUTORIAL_STATE_PLAYER_MOVE_1_1              , // 4章 プレイヤー移動1.
    TUTORIAL_STATE_PLAYER_MOVE_1_2              , // 4章 プレイヤー移動2.
    TUTORIAL_STATE_SPEECH_4_1                   , // 4章 説明1.
    TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_INPUT_1 , // 4章 プレイヤー攻撃入力1.
    TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_1       , // 4章 プレイヤー攻撃1.
    TUTORIAL_STATE_KUBOMI_ENEMY_ATTACK          , // 4章 敵の攻撃.
    TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_INPUT_2 , // 4章 プレイヤー攻撃入力2.
    TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_2       , // 4章 プレイヤー攻撃2.
    TUTORIAL_STATE_PLAYER_MOVE_2_1              , // 4章 プレイヤー移動2-1.
    TUTORIAL_STATE_PLAYER_MOVE_2_2              , // 4章 プレイヤー移動2-2.
    TUTORIAL_STATE_PLAYER_MOVE_2_3              , // 4章 プレイヤー移動2-3.
    
    TUTORIAL_STATE_SPEECH_5_1                   , // 5章 説明1.
    TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_INPUT_1,// 5章 プレイヤー攻撃入力1.
    TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_1     , // 5章 プレイヤー攻撃1.
    TUTORIAL_STATE_HUKURAMI_ENEMY_ATTACK        , // 5章 敵の攻撃.
    TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_INPUT_2,// 5章 プレイヤー攻撃入力2.
    TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_2     , // 5章 プレイヤー攻撃2.
    TUTORIAL_STATE_PLAYER_MOVE_3_1              , // 5章 プレイヤー移動3-1.
    TUTORIAL_STATE_PLAYER_MOVE_3_2              , // 5章 プレイヤー移動3-2.
    TUTORIAL_STATE_PLAYER_MOVE_3_3              , // 5章 プレイヤー移動3-3.

    TUTORIAL_STATE_SPEECH_6_1                    , // 6章 説明1.
    TUTORIAL_STATE_TREASURE_BOX_PLAYER_ATTACK_INPUT_1,// 6章 プレイヤー攻撃入力1.
    TUTORIAL_STATE_TREASURE_BOX_PLAYER_ATTACK_1   , // 6章 プレイヤー攻撃1.
    TUTORIAL_STATE_PLAYER_MOVE_4_1              , // 6章 プレイヤー移動4-1.
    TUTORIAL_STATE_PLAYER_MOVE_4_2              , // 6章 プレイヤー移動4-2.

    TUTORIAL_STATE_SPEECH_7_1                   , // 7章 説明1.
    TUTORIAL_STATE_PLAYER_MOVE_INPUT_2_1        , // 7章 プレイヤー移動入力1.
    TUTORIAL_STATE_PLAYER_MOVE_INPUT_2_2        , // 7章 プレイヤー移動入力2.
    TUTORIAL_STATE_PLAYER_MOVE_5_1              , // 7章 プレイヤー移動5-1.
    TUTORIAL_STATE_PLAYER_MOVE_5_2              , // 7章 プレイヤー移動5-2.
    TUTORIAL_STATE_PLAYER_BOM_EFFECT            , // 7章 プレイヤーにパネル効果が発動.
    TUTORIAL_STATE_PLAYER_MOVE_5_3              , // 7章 プレイヤー移動5-3.
    TUTORIAL_STATE_ENEMY_MOVE_1_1               , // 7章 敵の移動1-1.
    TUTORIAL_STATE_PLAYER_ARROW_EFFECT          , // 7章 プレイヤーの矢パネル開始.

    TUTORIAL_STATE_SPEECH_8_1                   , // 8章 説明1.
    TUTORIAL_STATE_SPEECH_8_2                   , // 8章 説明2.
    TUTORIAL_STATE_SPEECH_8_3                   , // 8章 説明3.

    /// <summary>
    /// Entered after SPEECH_8_3. _RequestEvent has no case for it, so entering it starts nothing
    /// further.
    /// </summary>
    TUTORIAL_STATE_FINISH                       , // チュートリアル終了.
  }

  /// <summary>
  /// Current stage. As an unassigned enum field it starts at START, the member with value 0.
  /// _UpdatePlayerAttack reads it after the attack plays, so attack stages must not advance until
  /// that coroutine calls _NextState.
  /// </summary>
  private TUTORIAL_STATE  m_tutorialState;

  //UI.
  private TutorialDungeonComponent    m_tutorialDungeonComponent;

  //UI生成用.
  private GameObject  m_tutorialGui;

  /// <summary>
  /// Shared stop flag. The OK-button handlers set it true to end the _MoveRangeView loop, and that
  /// loop sets it back to false on exit.
  /// </summary>
  private bool  m_requestEnd;

  public EventNode_TutorialFloor1()
  {

  }

  /// <summary>
  /// Sets up the floor and enters the first stage: it places the player, loads the UI, rolls and
  /// spawns the treasure box, then calls _NextState before base.Begin.
  /// </summary>
  public override void Begin()
  {
    CharacterManager    CharacterMng         = GameManager.GetInstance().GetCharacterManager();
    ParameterManager    paramMng          = GameManager.GetInstance().GetParamManager();
    DungeonMapObjectManager dungeonObjMng = GameManager.GetInstance().GetDungeonMapObjectManager();

    CharacterCtrl player              = CharacterMng.GetPlayer();
    // The start tile is map (0,1). The world position reuses the same two numbers as x and z with
    // y at 0, giving (0, 0, 1).
    int[] Position                    = new int[]{ 0, 1 };
    player.SetMapPosition( Position );
    player.SetPosition( new Vector3( Position[ 0 ], 0.0f, Position[ 1 ] ) );

    // The UI fields are set only if this prefab loads and instantiates as a GameObject. The input
    // stages in _RequestEvent need m_tutorialDungeonComponent to be set.
    UnityEngine.Object   Instance = Resources.Load( "TutorialDungeonUI" );

    if( Instance != null )
    {
      GameObject  GameObj = UnityEngine.Object.Instantiate( Instance, Vector3.zero, Quaternion.identity ) as GameObject;

      if( GameObj != null )
      {
        m_tutorialDungeonComponent  = GameObj.GetComponent<TutorialDungeonComponent>();
        // Initialize runs before any stage registers button actions, which first happens on
        // entering PLAYER_MOVE_INPUT_1_1.
        m_tutorialDungeonComponent.Initialize();

        // Kept so that _Finish can destroy the whole UI object when the tutorial ends.
        m_tutorialGui               = GameObj;
      }
    }

    //ルーレット情報を取得.
    List<TreasureRateParam> rateList = paramMng.GetTreasureRateParamByGroupId( 221010101 );

    // rateBase collects the running total of rates, and after the loop it holds the sum, which is
    // the roll's upper bound. With rates 30 and 70 the bands are [0,30] and [30,100] and the total
    // is 100.
    int rateBase  = 0;
    List<TREASURE_RATE_INFO>  rateInfoList  = new List<TREASURE_RATE_INFO>();

    foreach( TreasureRateParam param in rateList )
    {
      TREASURE_RATE_INFO    rateInfo = new TREASURE_RATE_INFO();
      rateInfo.param  = param;
      rateInfo.min    = rateBase;
      rateInfo.max    = rateBase + param.rate;

      rateInfoList.Add( rateInfo );

      rateBase      += param.rate;
    }

    int   random  = FSRandom.Range( 0, rateBase );

    // Find returns the first band that holds the roll. Both ends are tested inclusively, so a roll
    // equal to a shared boundary (30 in the example above) falls in the earlier band. If no band
    // matches, Find returns a default TREASURE_RATE_INFO whose param is left at its default value.
    TREASURE_RATE_INFO    resultTreasureRateInfo = rateInfoList.Find
    (
      ( TREASURE_RATE_INFO a ) =>
      {
        return ( random >= a.min && random <= a.max );
      }
    );

    // The box's tile, x 10 on row 1, the same row as the player's start tile (0,1).
    int[]   boxPosition =
    {
      10, 1,
    };

    // _UpdatePlayerTreasureBoxAttack later finds this box by its type in the map object list.
    dungeonObjMng.GenerateTreasureBox( boxPosition, resultTreasureRateInfo.param, false, 0.0f );

    // Moves START to SPEECH_1_1 and, through _RequestEvent, starts the first message coroutine.
    // That coroutine yields one frame before opening the window, so base.Begin runs before the
    // window exists.
    _NextState();

    base.Begin();
  }

  /// <summary>
  /// Stage progress does not happen here. Coroutines on the CoroutineManager and UI or message
  /// callbacks drive it.
  /// </summary>
  public override void Update()
  {
    base.Update();
  }

  /// <summary>
  /// 主人公にイベントリクエスト.
  /// </summary>
  private void  _RequestEvent()
  {
    // Every stage coroutine runs on this shared manager. Each one, except _MoveRangeView, leads to
    // a _NextState call.
    CoroutineManager    coManager   = GameManager.GetInstance().GetCoroutineManager();

    // Dispatches on the stage just entered. Every stage except START and FINISH has a case.
    switch( m_tutorialState )
    {
      // Speech stages only open a message window; the callback passed to that window moves to the
      // next stage.
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_1_1                   : { coManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_5" ) );   } break;
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_1_2                   : { coManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_6" ) );   } break;

      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_2_1                   : { coManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_7" ) );   } break;
      // Move-input stages. After ClearBtnAction, only party button 0 and behaviour button 0 get
      // actions, so the move behaviour is the only choice offered.
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_INPUT_1_1        :
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_INPUT_2_1        :
      {
        //移動のみ許可.
        m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
        // Removes the actions left by the previous input stage before new ones are set.
        m_tutorialDungeonComponent.ClearBtnAction();

        m_tutorialDungeonComponent.SetPartyBtnAction( 0, () =>
        {
          m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
        } );

        // Picking the behaviour advances right away: 1_1 goes to GURI_SPEECH_2_2 and 2_1 goes to
        // PLAYER_MOVE_INPUT_2_2. It also starts flashing the tile right of the player, and the
        // flashing continues through that speech until OK is pressed.
        m_tutorialDungeonComponent.SetBehaviourBtnAction( 0, () =>
        {
          m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_MOVE );
          _NextState(); 

          coManager.StartCoroutine( _MoveRangeView( DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_MOVE ) );     
        } );
      } break;
      case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_2_2              : { coManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_8" ) );   } break;

      // Confirm stages. OK first advances, which starts the next stage's walk coroutine; that
      // coroutine waits 0.3 s before moving. Then it clears the buttons and sets m_requestEnd to
      // stop the flashing.
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_INPUT_1_2        :
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_INPUT_2_2        :
      {
        m_tutorialDungeonComponent.SetOkBtnAction( ()=>
        {
          _NextState();
          m_tutorialDungeonComponent.ClearBtnAction();
          m_requestEnd                                              = true;
        } );
      }break;

      // One right walk, then _NextState moves on to SPEECH_3_1.
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE                  : { coManager.StartCoroutine( _UpdatePlayerMove() );    } break;

      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_3_1                   : { coManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_9" ) );   } break;
      // Attack-input stages share one flow. Behaviour button 1 gets its action only after party
      // button 0 is pressed. That action switches to the skill UI, advances to the matching attack
      // stage, and flashes the tile to the right as an attack target.
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ATTACK_INPUT_1_1      :
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ATTACK_INPUT_1_2      :
      case TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_INPUT_1 :
      case TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_INPUT_2 :
      case TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_INPUT_1:
      case TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_INPUT_2:
      case TUTORIAL_STATE.TUTORIAL_STATE_TREASURE_BOX_PLAYER_ATTACK_INPUT_1:
      {
        m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );
        m_tutorialDungeonComponent.ClearBtnAction();

        m_tutorialDungeonComponent.SetPartyBtnAction( 0, () =>
        {
          m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR );

          m_tutorialDungeonComponent.SetBehaviourBtnAction( 1, () =>
          {
            m_tutorialDungeonComponent.SetBattleUIState( BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_PLAYER_SKILL );
            _NextState();

            coManager.StartCoroutine( _MoveRangeView( DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK ) );     
          } );
        } );
      } break;
      // OK starts the attack but does not advance. _UpdatePlayerAttack calls _NextState when it is
      // done, so m_tutorialState still holds this attack stage while the coroutine runs.
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ATTACK_1_1            :
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ATTACK_1_2            :
      case TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_1       :
      case TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_2       :
      case TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_1     :
      case TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_2     :
      {
        m_tutorialDungeonComponent.SetOkBtnAction( ()=>
        {
          coManager.StartCoroutine( _UpdatePlayerAttack() );
          m_tutorialDungeonComponent.ClearBtnAction();
          m_requestEnd                                              = true;
        } );
      }break;

      // Same OK flow as the attacks above, but the coroutine strikes the treasure box and then
      // runs its event.
      case TUTORIAL_STATE.TUTORIAL_STATE_TREASURE_BOX_PLAYER_ATTACK_1 :
      {
        m_tutorialDungeonComponent.SetOkBtnAction( ()=>
        {
          coManager.StartCoroutine( _UpdatePlayerTreasureBoxAttack() );
          m_tutorialDungeonComponent.ClearBtnAction();
          m_requestEnd                                              = true;
        } );
      }break;

      // The first enemy in the list attacks the player, and then the stage advances to
      // PLAYER_ATTACK_INPUT_1_2.
      case TUTORIAL_STATE.TUTORIAL_STATE_ENEMY_ATTACK_1_1             : { coManager.StartCoroutine( _UpdateEnemyAttack( 0 ) );    } break;
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_3_2                   : { coManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_10" ) );  } break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_1_1              : { coManager.StartCoroutine( _UpdatePlayerMove() );    } break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_1_2              : { coManager.StartCoroutine( _UpdatePlayerMove() );    } break;
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_4_1                   : { coManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_11" ) );  } break;

      // The enemy turns between the two player attacks of each pair use the same coroutine with
      // index 0.
      case TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_ENEMY_ATTACK          :
      case TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_ENEMY_ATTACK        : { coManager.StartCoroutine( _UpdateEnemyAttack( 0 ) );    } break;

      // Each of these stages is a single right walk. Runs of consecutive stages, such as MOVE_2_1
      // to 2_3, give several walks in a row with no input between them.
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_2_1              :
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_2_2              :
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_2_3              :
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_3_1              :
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_3_2              :
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_3_3              :
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_4_1              :
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_4_2              :
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_5_1              :
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_5_2              :
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_5_3              : { coManager.StartCoroutine( _UpdatePlayerMove() );    } break;

      // Moves the first enemy one tile right before the arrow stage.
      case TUTORIAL_STATE.TUTORIAL_STATE_ENEMY_MOVE_1_1               : { coManager.StartCoroutine( _UpdateEnemyMove() );     } break;

      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_5_1                   : { coManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_12" ) );  } break;

      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_6_1                   : { coManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_13" ) );  } break;
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_7_1                   : { coManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_14" ) );  } break;

      // _BomEffect calls _NextState before its first yield, so the next stage starts inside this
      // StartCoroutine call.
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_BOM_EFFECT            : { coManager.StartCoroutine( _BomEffect() );             } break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ARROW_EFFECT          : { coManager.StartCoroutine( _ArrowEffect() );           } break;
      
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_8_1                   : { coManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_15" ) );  } break;
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_8_2                   : { coManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_16" ) );  } break;
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_8_3                   : { coManager.StartCoroutine( _GenerateMessage( "TUTORIAL_MSG_17" ) );  } break;
    }
  }
  
  /// <summary>
  /// Advances one stage and then starts that stage's work. It is called from Begin, from button
  /// handlers, from message callbacks and at the end of stage coroutines.
  /// </summary>
  void _NextState()
  {
    // Used only by the two cases that end the tutorial.
    BattleStateManager  battleStateManager    = GameManager.GetInstance().GetBattleStateManager();

    switch( m_tutorialState )
    {
      // Every case moves to the member declared next, so the order is fixed and has no branches.
      case TUTORIAL_STATE.TUTORIAL_STATE_START                        : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_1_1;                   break;
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_1_1                   : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_1_2;                   break;
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_1_2                   : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_2_1;                   break;
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_2_1                   : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_INPUT_1_1;        break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_INPUT_1_1        : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_2_2;              break;
      case TUTORIAL_STATE.TUTORIAL_STATE_GURI_SPEECH_2_2              : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_INPUT_1_2;        break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_INPUT_1_2        : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE;                  break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE                  : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_3_1;                   break;
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_3_1                   : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ATTACK_INPUT_1_1;      break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ATTACK_INPUT_1_1      : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ATTACK_1_1;            break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ATTACK_1_1            : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_ENEMY_ATTACK_1_1;             break;
      case TUTORIAL_STATE.TUTORIAL_STATE_ENEMY_ATTACK_1_1             : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ATTACK_INPUT_1_2;      break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ATTACK_INPUT_1_2      : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ATTACK_1_2;            break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ATTACK_1_2            : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_3_2;                   break;
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_3_2                   : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_1_1;              break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_1_1              : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_1_2;              break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_1_2              : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_4_1;                   break;
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_4_1                   : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_INPUT_1; break;
      case TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_INPUT_1 : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_1;       break;
      case TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_1       : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_ENEMY_ATTACK;          break;
      case TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_ENEMY_ATTACK          : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_INPUT_2; break;
      case TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_INPUT_2 : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_2;       break;
      case TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_2       : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_2_1;              break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_2_1              : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_2_2;              break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_2_2              : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_2_3;              break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_2_3              : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_5_1;                   break;
      
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_5_1                   : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_INPUT_1;break;
      case TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_INPUT_1 : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_1;     break;
      case TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_1     : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_ENEMY_ATTACK;        break;
      case TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_ENEMY_ATTACK        : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_INPUT_2;break;
      case TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_INPUT_2 : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_2;     break;
      case TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_2     : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_3_1;              break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_3_1              : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_3_2;              break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_3_2              : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_3_3;              break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_3_3              : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_6_1;                   break;

      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_6_1                   : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_TREASURE_BOX_PLAYER_ATTACK_INPUT_1;  break;
      case TUTORIAL_STATE.TUTORIAL_STATE_TREASURE_BOX_PLAYER_ATTACK_INPUT_1 : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_TREASURE_BOX_PLAYER_ATTACK_1;break;
      case TUTORIAL_STATE.TUTORIAL_STATE_TREASURE_BOX_PLAYER_ATTACK_1 : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_4_1;                   break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_4_1              : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_4_2;                   break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_4_2              : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_7_1;                        break;

      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_7_1                   : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_INPUT_2_1;             break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_INPUT_2_1        : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_INPUT_2_2;             break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_INPUT_2_2        : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_5_1;                   break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_5_1              : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_5_2;                   break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_5_2              : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_BOM_EFFECT;                 break;
      
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_BOM_EFFECT            : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_5_3;                   break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_MOVE_5_3              : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_ENEMY_MOVE_1_1;                    break;
      case TUTORIAL_STATE.TUTORIAL_STATE_ENEMY_MOVE_1_1               : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ARROW_EFFECT;               break;
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ARROW_EFFECT          : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_8_1;                        break;
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_8_1                   : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_8_2;                        break;
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_8_2                   : m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_8_3;                        break;
      // The last speech ends the tutorial. It sets FINISH, destroys the UI, clears the battle
      // event list, and sets m_state to END.
      case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_8_3                   :
      {
        m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_FINISH; 
        _Finish();
        battleStateManager.ClearEventList();
        m_state                   = StateDefine.EVENT_STATE.EVENT_STATE_END;
      }break;

      // Any other value, FINISH included, takes the same end steps.
      default:
      {
        m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_FINISH; 
        _Finish();
        battleStateManager.ClearEventList();

        m_state                   = StateDefine.EVENT_STATE.EVENT_STATE_END;
      } break;
    }

    // Runs after every change, including the end, where FINISH has no case and nothing starts.
    _RequestEvent();
  }

  /// <summary>
  /// Removes the UI object that Begin spawned, together with its TutorialDungeonComponent.
  /// </summary>
  void  _Finish()
  {
    UnityEngine.Object.Destroy( m_tutorialGui );
  }

  /// <summary>
  /// メッセージの生成.
  /// </summary>
  /// <param name="key"></param>
  /// <returns></returns>
  IEnumerator   _GenerateMessage( string key )
  {
    // Opens one tutorial message and lets the window's callback advance the stage.
    GUIManager      guiManager    = GameManager.GetInstance().GetGUIManager();

    // StartCoroutine runs the body up to this yield at once. Yielding one frame builds the window
    // only after the caller returns, including when the caller is the previous window's callback.
    yield return 0;

    // The key selects which tutorial message is shown; the callback moves the tutorial to the next
    // stage.
    guiManager.GenerateTutorialMessageWindow( key, GameDefines.TUTORIAL_MESSAGE_TYPE.TUTORIAL_MESSAGE_TYPE_DUNGEON, () =>
    {
      _NextState();
    }, true );
  }

  /// <summary>
  /// 主人公の攻撃更新.
  /// </summary>
  /// <returns></returns>
  IEnumerator   _UpdatePlayerTreasureBoxAttack()
  {
    // Strikes the treasure box with a normal attack, then runs the regular treasure box event to
    // completion.
    CharacterManager      charaManager    = GameManager.GetInstance().GetCharacterManager();
    DungeonMapObjectManager dungeonObjMng = GameManager.GetInstance().GetDungeonMapObjectManager();

    List<DungeonMapObjectCtrl>  objList   = dungeonObjMng.GetObjectList();

    HeroCtrl  player                      = charaManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );

    // Takes the first TreasureBoxObjectCtrl in the object list, which is expected to be the box
    // spawned in Begin.
    DungeonMapObjectCtrl treasureObj  = objList.Find
    (
      ( DungeonMapObjectCtrl a ) =>
      {
        return ( a is TreasureBoxObjectCtrl );
      }
    );

    // Same timing as _UpdatePlayerAttack: a 0.3 s pause, aim and attack, a 0.1 s wait, then a poll
    // of WaitAction each frame.
    yield return new WaitForSeconds( 0.3f );

    player.GetOperator().GetManipurator().SetTargetPos( treasureObj.GetMapPosition() );
    player.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK );

    yield return new WaitForSeconds( 0.1f );

    while( true )
    {
      if( player.GetActionCtrl().GetStateCtrl().WaitAction() )
      {
        break;
      }

      yield return 0;
    }
    
    // Waits 1 s after the action reports done, then calls FinishAction.
    yield return new WaitForSeconds( 1.0f );

    player.GetActionCtrl().GetStateCtrl().FinishAction();

    TreasureBoxObjectCtrl treasureBox                   = treasureObj as TreasureBoxObjectCtrl;

    // Hands the box and the hero's handles to a new treasure box event node, then polls its state
    // each frame until it reports END.
    EventNode_DungeonTreasureBox  eventNode   = new EventNode_DungeonTreasureBox();
    eventNode.SetObjectHandle( treasureBox.GetHandle() );
    eventNode.SetChrHandle( player.GetChrHandle() );
    eventNode.Begin();

    while( true )
    {
      if( eventNode.GetEventState() == StateDefine.EVENT_STATE.EVENT_STATE_END )
      {
        // The box is asked to destroy itself only after its event has ended.
        treasureBox.RequestDestroy();
        break;
      }

      yield return 0;
    }

    // Advances to PLAYER_MOVE_4_1.
    _NextState();
  }

  /// <summary>
  /// 爆弾エフェクト.
  /// </summary>
  /// <returns></returns>
  IEnumerator   _BomEffect()
  {
    // Triggers the map's damage at the hero's tile and advances at once.
    CharacterManager      charaManager    = GameManager.GetInstance().GetCharacterManager();
    HeroCtrl  player                      = charaManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );
    DungeonMapCtrl      activeMap         = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

    // Calls the map's OnDamage for the hero's current tile, passing the hero's handle.
    activeMap.OnDamage( player.GetMapPosition(), player.GetChrHandle() );

    // Advances before the only yield, so the PLAYER_MOVE_5_3 walk is already started when this
    // coroutine pauses.
    _NextState();

    yield return 0;
  }

  /// <summary>
  /// 矢エフェクト.
  /// </summary>
  /// <returns></returns>
  IEnumerator   _ArrowEffect()
  {
    // Fires the panel effect under the first enemy, then removes that enemy.
    CharacterManager      charaManager    = GameManager.GetInstance().GetCharacterManager();
    List<CharacterCtrl>   enemyList       = charaManager.GetEnemyCtrlList();

    // Needs at least one enemy in the list; index 0 is used.
    CharacterCtrl         enemy           = enemyList[ 0 ];
    DungeonMapCtrl        activeMap       = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

    int[] pos                             = enemy.GetMapPosition();

    // The panel is looked up from the enemy's map position as x then y.
    MapPanel              panel           = activeMap.GetMapPanel( pos[ 0 ], pos[ 1 ] );

    panel.OnPanelEffect( enemy );

    // After 1 s the enemy dies. Its own handle is passed where _UpdatePlayerAttack passes the
    // hero's.
    yield return new WaitForSeconds( 1.0f );

    enemy.GetActionCtrl().GetDeadActionCtrl().Dead( enemy.GetChrHandle(), false );

    // Advances to SPEECH_8_1.
    _NextState();

    yield return 0;
  }

  /// <summary>
  /// 主人公の攻撃更新.
  /// </summary>
  /// <returns></returns>
  IEnumerator   _UpdatePlayerAttack()
  {
    // Plays the hero's normal attack on the first enemy, and on the second attack of each pair
    // also kills it.
    CharacterManager      charaManager    = GameManager.GetInstance().GetCharacterManager();

    HeroCtrl  player                      = charaManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );
    List<CharacterCtrl> enemyList         = charaManager.GetEnemyCtrlList();

    CharacterCtrl enemy = enemyList[ 0 ];

    // A 0.3 s pause, then aim at the enemy's tile and attack. The 0.1 s wait that follows means
    // WaitAction is first checked 0.1 s after CallAction.
    yield return new WaitForSeconds( 0.3f );

    player.GetOperator().GetManipurator().SetTargetPos( enemy.GetMapPosition() );
    player.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NORMAL_ATTACK );

    yield return new WaitForSeconds( 0.1f );

    // Polls each frame until the attack action reports it is done.
    while( true )
    {
      if( player.GetActionCtrl().GetStateCtrl().WaitAction() )
      {
        break;
      }

      yield return 0;
    }

    yield return new WaitForSeconds( 1.0f );

    player.GetActionCtrl().GetStateCtrl().FinishAction();

    // m_tutorialState is still the attack stage that started this coroutine. Only the second
    // attack of each pair (ATTACK_1_2, KUBOMI_2, HUKURAMI_2) kills the enemy, after a further 0.3
    // s, with the hero's handle.
    switch( m_tutorialState )
    {
      case TUTORIAL_STATE.TUTORIAL_STATE_PLAYER_ATTACK_1_2            : 
      case TUTORIAL_STATE.TUTORIAL_STATE_KUBOMI_PLAYER_ATTACK_2       : 
      case TUTORIAL_STATE.TUTORIAL_STATE_HUKURAMI_PLAYER_ATTACK_2     : 
      {
        yield return new WaitForSeconds( 0.3f );

        enemy.GetActionCtrl().GetDeadActionCtrl().Dead( player.GetChrHandle(), false );
      } break;
    }
    
    // Advances, for example from ATTACK_1_1 to ENEMY_ATTACK_1_1, or from ATTACK_1_2 to SPEECH_3_2.
    _NextState();
  }

  /// <summary>
  /// モブの攻撃更新.
  /// </summary>
  /// <returns></returns>
  IEnumerator   _UpdateEnemyAttack( int index )
  {
    // Plays the enemy at the given index attacking the hero's tile.
    CharacterManager      charaManager    = GameManager.GetInstance().GetCharacterManager();

    HeroCtrl  player                      = charaManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );
    List<CharacterCtrl> enemyList         = charaManager.GetEnemyCtrlList();

    CharacterCtrl enemy = enemyList[ index ];

    yield return new WaitForSeconds( 0.3f );

    // The enemy aims at the hero's current map position before attacking.
    enemy.GetOperator().GetManipurator().SetTargetPos( player.GetMapPosition() );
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

    // Unlike the hero's attack, FinishAction comes right after the action ends, and the 1 s wait
    // follows it.
    enemy.GetActionCtrl().GetStateCtrl().FinishAction();

    yield return new WaitForSeconds( 1.0f );

    // Advances to the next player attack-input stage.
    _NextState();
  }

  /// <summary>
  /// モブの移動更新.
  /// </summary>
  /// <returns></returns>
  IEnumerator   _UpdateEnemyMove()
  {
    // Walks the first enemy one step right.
    CharacterManager      charaManager    = GameManager.GetInstance().GetCharacterManager();

    List<CharacterCtrl>   enemyList       = charaManager.GetEnemyCtrlList();

    CharacterCtrl         enemy           = enemyList[ 0 ];

    // Same 0.3 s then 0.1 s timing around CallAction as the other action coroutines.
    yield return new WaitForSeconds( 0.3f );

    enemy.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK );

    yield return new WaitForSeconds( 0.1f );

    while( true )
    {
      if( enemy.GetActionCtrl().GetStateCtrl().WaitAction() )
      {
        break;
      }

      yield return 0;
    }

    // Advances to PLAYER_ARROW_EFFECT.
    _NextState();
  }

  /// <summary>
  /// 主人公の移動更新.
  /// </summary>
  /// <returns></returns>
  IEnumerator   _UpdatePlayerMove()
  {
    // Walks the hero one step right. The stage that started this call decides what comes next.
    CharacterManager      charaManager    = GameManager.GetInstance().GetCharacterManager();

    HeroCtrl                guri          = charaManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );

    yield return new WaitForSeconds( 0.3f );

    guri.GetActionCtrl().GetStateCtrl().CallAction( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK );

    yield return new WaitForSeconds( 0.1f );

    // Polls each frame until WaitAction reports that the walk is complete.
    while( true )
    {
      if( guri.GetActionCtrl().GetStateCtrl().WaitAction() )
      {
        break;
      }

      yield return 0;
    }

    // Advances the stage once the walk ends.
    _NextState();
  }

  /// <summary>
  /// 移動可能範囲光らせ.
  /// </summary>
  /// <returns></returns>
  IEnumerator   _MoveRangeView( DungeonMapDefine.POINT_TARGET_TYPE  targetType )
  {
    // Flashes a target tile beside the player every frame until m_requestEnd is set.
    CharacterManager      charaManager    = GameManager.GetInstance().GetCharacterManager();

    CharacterCtrl         player          = charaManager.GetPlayer();

    DungeonMapCtrl        activeMap       = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

    int[] pos                             = player.GetMapPosition();

    int preX                              = pos[ 0 ];
    int preY                              = pos[ 1 ];

    // The target is always one tile to the right on the same row. From the start tile (0,1) it is
    // (1,1).
    int tgtX                              = preX + 1;
    int tgtY                              = preY;

    // The arrow from the player to the target is drawn only when the player's manipulator is a
    // ChrUIManipurator.
    if( player.GetOperator().GetManipurator() is ChrUIManipurator )
    {
      ChrUIManipurator  uiManipurator     = player.GetOperator().GetManipurator() as ChrUIManipurator;
      uiManipurator.GenerateArrow( preX, preY, tgtX, tgtY );
    }
    
    while( true )
    {
      // Flashing is requested every frame, including the frame on which the flag is seen, and then
      // the loop exits.
      activeMap.RequestPointFlashing( tgtX, tgtY, targetType, false );

      if( m_requestEnd )
      {
        break;
      }

      yield return 0;
    }

    // Reset so the range view of a later input stage does not exit on its first frame.
    m_requestEnd                          = false;
  }
}
