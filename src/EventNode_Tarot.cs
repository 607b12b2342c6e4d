/*
 * Shows the tarot component in Begin and ends the node once its isFinish flag is set.
 */
using UnityEngine;

public class EventNode_Tarot : EventNode
{
	TarotComponent m_tarot;

	public override void Begin()
	{
		m_tarot = TarotComponent.Show();
		base.Begin();
	}

	public override void Update()
	{
		if(m_tarot.isFinish)
		{
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		}
		base.Update();
	}
}
