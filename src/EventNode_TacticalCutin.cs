/*
 * Requests a tactical cut-in for the character in Begin and polls it in Update, ending the node on
 * the frame IsCutInEnd reports true. A missing character ends the node in either method without
 * waiting.
 */
using UnityEngine;

public class EventNode_TacticalCutin : EventNode
{
	public override void Begin()
	{
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl ctrl = characterManager.GetCharacterByHandle(m_chrHandle);
		if(ctrl == null)
		{
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}
		ctrl.GetActionCtrl().GetStateCtrl().GetCutInCtrl().RequestTacticalCutIn();
		base.Begin();
	}
	
	public override void Update()
	{
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl ctrl = characterManager.GetCharacterByHandle(m_chrHandle);
		if(ctrl == null)
		{
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}

		ChrStateCtrl chrState = ctrl.GetActionCtrl().GetStateCtrl();
		if(chrState.GetCutInCtrl().IsCutInEnd())
		{
			// カットイン終了.
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		}

		base.Update();
	}
}
