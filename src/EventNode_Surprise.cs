/*
 * Starts the surprise roulette and ends the node when its callback fires. Cansel cancels the
 * roulette and ends the node at once; it needs Begin to have run first, since Begin fetches the
 * roulette controller.
 */
using UnityEngine;

public class EventNode_Surprise : EventNode
{
	SurpriseRouletteCtrl m_surpriseCtrl;
	
	public override void Begin()
	{
		base.Begin();
		m_surpriseCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap().GetSurpriseRouletteCtrl();
		m_surpriseCtrl.OnSurprise(() =>
			{
				m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			}
		);
	}

	public override void Update()
	{
	}

	public void Cansel()
	{
		m_surpriseCtrl.OnSurpriseCansel();
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
	}
}
