/*
 * Shows the player turn-start cut-in and plays a sound effect; the node ends only when the cut-in
 * calls NextState back.
 */
using UnityEngine;

public class EventNode_PlayerTurnStart : EventNode
{
	GameObject m_turnstartObject;
	
	public override void Begin()
	{
		DungeonPlayerTurnStartComponent.StartCutIn(NextState);

		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.GenerateSE(175, 0, false);

		base.Begin();
	}

	public override void Update()
	{
		base.Update();
    }

	public void NextState()
    {
        m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
    }
}
