/*
 * Ends a battle and runs its closing presentations. Begin closes the GUI window, notifies game-set
 * listeners, and clears conditions on living characters. It closes the log and retire windows,
 * sets the battle state to end-begin, and starts the game-set cut-in. NextState chains the steps:
 * cut-in, then award, then result cut-in.
 */
using UnityEngine;

public class EventNode_GameSet : EventNode {

	private enum GAME_SET_STATE {
		GAME_SET_STATE_GAME_SET,			// ゲームセットカットイン
		GAME_SET_STATE_AWARD,				// ゲームセットアワード
		GAME_SET_STATE_END,				// イベント終了
	};

	private GAME_SET_STATE m_gamesetState;

	public EventNode_GameSet() {
	}

	public override void Begin() {
		GameManager.GetInstance().GetGUIManager().CloseWindow();

		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();

		// ゲームセットを通知
		ActionUtility.Calls(EventManager.GetInstance().onGameSet);

		// コンディションを消す
		foreach (CharacterCtrl owner in chrManager.GetDeadOrAliveChrList()) {
			// Only living characters have their conditions cleaned; dead ones keep theirs.
			if (!owner.IsDead()) {
				owner.GetActionCtrl().GetConditionCtrl().CleanCondition(true);
			}
		}
		BattleStateManager battleState = GameManager.GetInstance().GetBattleStateManager();

		LogWindow.Close( false );

		// ゲームセット時に撤退メニューが開いていたら閉じる
		RetireMenuBaseWindow window = RetireMenuBaseWindow.GetInstance();
		if (window != null) {
			window.RequestDestroy();
		}

		battleState.SetBattleState(GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_END_BEGIN);

		GameSetComponent.StartCutIn(this.NextState);

		base.Begin();
	}

	public override void Update() {
	}

	public void NextState() {

		switch(m_gamesetState) {
		case GAME_SET_STATE.GAME_SET_STATE_GAME_SET:
			m_gamesetState = GAME_SET_STATE.GAME_SET_STATE_AWARD;
			GameAwardComponent.Start(NextState);
			break;
		case GAME_SET_STATE.GAME_SET_STATE_AWARD:
			m_gamesetState = GAME_SET_STATE.GAME_SET_STATE_END;
			BattleResultComponent.StartCutIn(NextState);
			break;
		// The third call, made when the result cut-in finishes, changes nothing, so the state
		// stays at GAME_SET_STATE_END.
		case GAME_SET_STATE.GAME_SET_STATE_END:
			break;
		}
	}

}
