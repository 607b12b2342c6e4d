/*
 * Plays the boss cut-in for the character in m_chrHandle and ends when the cut-in calls NextState;
 * Update does nothing.
 */
using UnityEngine;


public class EventNode_BossAppearance : EventNode {
	

	public EventNode_BossAppearance() {

		
	}
	
	public override void Begin(){


		BossAppearanceComponent.StartCutIn(m_chrHandle,this.NextState);

		base.Begin();
	}
	
	public override void Update () {
		
	}
	
	public void NextState()
	{
		
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;

	}

}
