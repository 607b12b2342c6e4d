/*
 * Plays two tutorial messages in sequence, then removes the buddy hero and ends the event. Begin
 * calls _NextState, which moves m_tutorialState from START to SPEECH_2_1. _RequestEvent then
 * starts a coroutine that suspends once and opens a message window whose callback is _NextState
 * again. Each callback advances one state, SPEECH_2_1 to SPEECH_2_2 and then to FINISH. At FINISH,
 * _Finish requests destruction of player 1's first buddy hero and m_state becomes EVENT_STATE_END.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// チュートリアル3F(クリア)のイベントノードクラスです。
/// </summary>
public class EventNode_TutorialFloor3_Clear : EventNode
{
	#region 列挙型
	/// <summary>
	/// チュートリアルの状態
	/// </summary>
	private enum TUTORIAL_STATE
	{
		TUTORIAL_STATE_START = 0,			// スタート

		TUTORIAL_STATE_SPEECH_2_1,			// 発言2_1
		TUTORIAL_STATE_SPEECH_2_2,			// 発言2_2

		TUTORIAL_STATE_FINISH,				// 終了
	}

	/// <summary>
	/// 宝箱の確率情報のペア
	/// </summary>
	private struct TREASURE_RATE_INFO
	{
		public TreasureRateParam param;
		public int min;
		public int max;

		public TREASURE_RATE_INFO( TreasureRateParam param, int min, int max )
		{
			this.param = param;
			this.min   = min;
			this.max   = max;
		}
	}
	#endregion

	#region メンバ変数

	/// <summary>
	/// チュートリアル状態
	/// </summary>
	private TUTORIAL_STATE m_tutorialState;

	private IEnumerator m_coroutine;

	private TutorialDungeonComponent m_tutorialDungeonComponent;

	private bool m_requestEnd;
	#endregion

	#region メンバ関数
	/// <summary>
	/// 開始
	/// </summary>
	public override void Begin()
	{
		_NextState();
		
		base.Begin();
    }

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		base.Update();
    }

	/// <summary>
	/// イベント要求
	/// </summary>
	private void _RequestEvent()
	{
		CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();

		// FINISH has no case here, so the chain of windows stops after the second message.
		switch( m_tutorialState ) {
			case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_2_1:
			{
				coroutineManager.StartCoroutine( _GenerateMessage("TUTORIAL_MSG_26") );
				break;
			}
			case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_2_2:
			{
				coroutineManager.StartCoroutine( _GenerateMessage("TUTORIAL_MSG_27") );
				break;
			}
		}
	}
	
	/// <summary>
	/// 次の状態へ
	/// </summary>
	private void _NextState()
	{
		// Trace: Begin gives SPEECH_2_1 and TUTORIAL_MSG_26, the first callback gives SPEECH_2_2
		// and TUTORIAL_MSG_27, and the second callback gives FINISH and ends the node.
		switch( m_tutorialState ) {
			case TUTORIAL_STATE.TUTORIAL_STATE_START:			// 開始

				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_2_1;
				break;

			case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_2_1:		// 発言2_1
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_2_2;
				break;

			case TUTORIAL_STATE.TUTORIAL_STATE_SPEECH_2_2:		// 発言2_2
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_FINISH;
				_Finish();
				m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
				break;

			default:
				m_tutorialState = TUTORIAL_STATE.TUTORIAL_STATE_FINISH;
				_Finish();
				m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
				break;
		}

		_RequestEvent();
	}

	/// <summary>
	/// 終了
	/// </summary>
	private void _Finish()
	{
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();

		// グリ削除
		HeroCtrl guri = characterManager.GetHero( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1 );
		guri.RequestDestroy();
	}

	/// <summary>
	/// メッセージ生成
	/// </summary>
	/// <param name="key">キー</param>
	private IEnumerator _GenerateMessage( string key )
	{
		GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
		
		// Suspends once, so the window is created only when the coroutine is resumed.
		yield return 0;

		GameDefines.TUTORIAL_MESSAGE_TYPE messageType = GameDefines.TUTORIAL_MESSAGE_TYPE.TUTORIAL_MESSAGE_TYPE_DUNGEON;

		guiManager.GenerateTutorialMessageWindow( key, messageType, _NextState, true );
	}
	#endregion
}
