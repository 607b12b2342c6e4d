/*
 * Runs the game-over presentation. It stops map point flashing, closes any open retire menu, and
 * plays one of two cut-ins; the immediate variant also destroys the BGM and plays a sound. The
 * event ends when the cut-in calls NextState.
 */
using UnityEngine;

public class EventNode_GameOver : EventNode {

	private enum GAME_OVER_STATE {
		GAME_OVER_STATE_START,
		GAME_OVER_STATE_RESULT,
	};

	private bool m_isImmediate;
	
	public EventNode_GameOver() {
	}

	public override void Begin() {
		DungeonMapCtrl mapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		mapCtrl.StopPointFlashing();

		RetireMenuBaseWindow window = RetireMenuBaseWindow.GetInstance();
		if (window != null) {
			window.RequestDestroy();
		}

        // SetIsImmediate must be called before Begin, which reads the flag once.
        if (!m_isImmediate)
        {
			GameOverComponent.StartCutIn(NextState);
		}
		else
		{
			GameOverComponent.StartGameOverCutIn(NextState);

			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			soundManager.DestroyBGM();
			soundManager.GenerateSE(174, 0, false );
		}

		base.Begin();
	}

	public override void Update() {
	}

	public void NextState() {
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
	}

	public void SetIsImmediate(bool isImmediate)
	{
		m_isImmediate = isImmediate;
	}
}
