/*
 * Runs the start-of-turn presentation for the character at m_chrHandle and ends the event once
 * that character can act or cannot. Update steps m_yourTurnState: the first update moves to
 * CAMERA_START. The next update starts a cut-in and a sound, then waits in CAMERA_UPDATE until the
 * cut-in calls _UpdateCameraFinish. That callback ends the event for another player's character or
 * an incapacitated player-1 character. Otherwise it moves to COUNT, where the turn effect is
 * scheduled at once and _Finish two seconds later. An auto-battle scene or a missing character
 * ends the event in Begin.
 */
using UnityEngine;

/// <summary>
/// プレイヤーの行動に移行するまでのイベントを行うクラスです。
/// </summary>
public class EventNode_YourTurn : EventNode
{
	#region 列挙型
	private enum YOUR_TURN_STATE
	{
		YOUR_TURN_STATE_NONE = 0,				// なし
		YOUR_TURN_STATE_CAMERA_START,			// カメラ開始
		YOUR_TURN_STATE_CAMERA_UPDATE,			// カメラ待機
		YOUR_TURN_STATE_COUNT,					// カウント

		YOUR_TURN_STATE_START,					// ターン開始
		YOUR_TURN_STATE_FLASH,					// フラッシュ
		YOUR_TURN_STATE_END,					// 終わり
	}
	#endregion

	#region メンバ変数
	private YOUR_TURN_STATE m_yourTurnState;							// 行動開始の状態

	private GameObject m_textWindow;
	#endregion

	#region メンバ関数
	/// <summary>
	/// 開始
	/// </summary>
	public override void Begin()
	{
		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
		// An auto-battle scene gets no turn presentation; the event ends before base.Begin runs.
		if( sceneManager.GetScene() is AutoBattleScene ) {
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}
		
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		
		CharacterCtrl targetChr = characterManager.GetCharacterByHandle( m_chrHandle );
		// キャラクターがいるかどうか
		if( targetChr == null ) {
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}

		base.Begin();
    }

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		switch( m_yourTurnState ) {
			case YOUR_TURN_STATE.YOUR_TURN_STATE_NONE:
			{
				// The first update only advances the state, so the cut-in starts on the following
				// update.
				m_yourTurnState = YOUR_TURN_STATE.YOUR_TURN_STATE_CAMERA_START;
				break;
			}
			case YOUR_TURN_STATE.YOUR_TURN_STATE_CAMERA_START:
			{
				_UpdateCameraState();
				break;
			}
			// Nothing happens here; the state leaves CAMERA_UPDATE only through
			// _UpdateCameraFinish, which the cut-in calls back.
			case YOUR_TURN_STATE.YOUR_TURN_STATE_CAMERA_UPDATE:
			{
				break;
			}
			case YOUR_TURN_STATE.YOUR_TURN_STATE_COUNT:
			{
				_UpdateCountState();
				break;
			}
		}

		base.Update();
    }

	/// <summary>
	/// カメラの更新
	/// </summary>
	private void _UpdateCameraState()
	{
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();

		CharacterCtrl targetChr = characterManager.GetCharacterByHandle( m_chrHandle );
		if( targetChr != null ) {
			_ShowMsg();
			m_yourTurnState = YOUR_TURN_STATE.YOUR_TURN_STATE_CAMERA_UPDATE;
		} else {
			DebugLog.LogError( "キャラがいないです。" );
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		}
	}

	/// <summary>
	/// メッセージを表示
	/// </summary>
	private void _ShowMsg()
	{
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();

		CharacterCtrl targetChr = characterManager.GetCharacterByHandle( m_chrHandle );
		if( targetChr != null ) {
			// _UpdateCameraFinish is handed to the cut-in as its callback and continues the state
			// machine from CAMERA_UPDATE.
			BattlePlayerTurnStartComponent.StartCutIn( _UpdateCameraFinish );
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			soundManager.GenerateSE( 175, 0.0f, false );
		}
	}

	/// <summary>
	/// カメラの更新終了
	/// </summary>
	private void _UpdateCameraFinish()
	{
		GameManager gameManager = GameManager.GetInstance();
		GameBattleData battleData = gameManager.GetGameDataManager().GetBattleData();
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		
		CharacterCtrl targetChr = characterManager.GetCharacterByHandle( m_chrHandle );

		if( m_textWindow != null ) {
			Object.Destroy( m_textWindow );
		}
		m_textWindow = null;
		
		if( targetChr != null ) {
			// Only a character whose origin player type matches the player type stored in the
			// battle data gets the turn. For example, a player 2 character while the battle data
			// holds player 1 ends the event here.
			if( targetChr.GetOriginPlayerType() == battleData.GetPlayerType() ) {
				bool isAbleToInput = true;
				// Conditions are checked only for player 1 characters; a matching character of any
				// other player type goes straight to COUNT.
				if( targetChr != null && targetChr.GetOriginPlayerType() == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1 ) {
					isAbleToInput = _IsAbleToInput();
				}
				
				if( isAbleToInput == false ) {
					m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
				}
				else {
					m_yourTurnState = YOUR_TURN_STATE.YOUR_TURN_STATE_COUNT;
				}
				
			} else {
				m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			}
		} else {
			DebugLog.LogError( "キャラがいません" );
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		}
	}

	/// <summary>
	/// 入力可能かどうか
	/// </summary>
	/// <returns>インプットできるかどうか</returns>
	private bool _IsAbleToInput()
	{
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl targetChr = characterManager.GetCharacterByHandle( m_chrHandle );

		ChrConditionCtrl conditionCtrl = targetChr.GetActionCtrl().GetConditionCtrl();
		// Any one of these seven conditions blocks input. For example, a sleeping character
		// returns false, and the turn event ends without the banner.
		if(	conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_STUN ) == true ||
			conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_STUN ) == true ||
			conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SLEEP ) == true ||
			conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_GUST ) == true ||
			conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BERSERKER ) == true ||
			conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN ) == true ||
            conditionCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_FREEZE) == true) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// カウント状態の更新
	/// </summary>
	private void _UpdateCountState()
	{
		CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();

		CharacterCtrl targetChr = characterManager.GetCharacterByHandle( m_chrHandle );
		if( targetChr != null ) {
			// _StartingEffect is scheduled with delay 0.0 and _Finish with 2.0, so the node stays
			// active while the turn effect plays and ends only when _Finish runs.
			coroutineManager.ExecuteCoroutineAction( _StartingEffect, 0.0f );
			coroutineManager.ExecuteCoroutineAction( _Finish, 2.0f );
		}
		// Set at once so this scheduling happens only once; Update has no case for END.
		m_yourTurnState = YOUR_TURN_STATE.YOUR_TURN_STATE_END;
	}

	/// <summary>
	/// 開始時の演出
	/// </summary>
	private void _StartingEffect()
	{
		BattleUIManager battleUIManager = GameManager.GetInstance().GetBattleUIManager();
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
		CameraCtrl cameraCtrl = cameraManager.GetActiveCamera();

		UserGUIComponent component = battleUIManager.GetGUIComponent();

		CharacterCtrl originalChr = characterManager.GetCharacterByHandle( m_chrHandle );
		if( originalChr != null ) {
			battleUIManager.RequestBattleMessage_Turn( originalChr.GetOriginPlayerType() );
		}
		
		battleUIManager.RequestButtonFlashInYourTurn();
		component.ClearCameraBtn();
	
		cameraCtrl.SetCameraType( GameDefines.CAMERA_TYPE.CAMERA_TYPE_NORMAL, true );
	}

	/// <summary>
	/// 終了
	/// </summary>
	private void _Finish()
	{
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
	}
	#endregion
}
