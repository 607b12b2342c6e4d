/*
 * Shows the stage-start cut-in and ends the node only when the cut-in calls NextState.
 */
using UnityEngine;

public class EventNode_StageStart : EventNode
{
	public override void Begin()
	{
		StageStartComponent.StartCutIn(NextState);
		base.Begin();
    }

	public override void Update(){ }

	public void NextState()
	{
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
	}
}
