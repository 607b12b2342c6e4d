/*
 * Switches the turn to another character in one step. Begin hides the current tag frame, queues a
 * your-turn event for the next character when it is a non-enemy and a battle is running, and ends
 * the node before returning, so Update does nothing.
 */
using UnityEngine;

public class EventNode_PartyChange : EventNode
{
	int			m_nextChrHandle			= -1;

	public override void Begin()
	{
		_UpdatePrevParty();
		_UpdateNextParty();
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
	}

	public override void Update()
	{
	}

	void _UpdatePrevParty()
	{
		BattleUIManager guiManager = GameManager.GetInstance().GetBattleUIManager();
		// 現在表示されているタグ枠を非表示に。
		guiManager.HideFrameTween();
	}

	void _UpdateNextParty()
	{
		BattleStateManager battleManager = GameManager.GetInstance().GetBattleStateManager();
		
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		// m_nextChrHandle starts at -1, so SetNextChrHandle must be called before Begin.
		CharacterCtrl nextCtrl = characterManager.GetCharacterByHandle(m_nextChrHandle);
		if(nextCtrl.GetPlayerType() != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY
			&& nextCtrl.GetHeroType() != CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY
			&& battleManager.IsBattle())
		{
			EventNode_YourTurn eventNode = new EventNode_YourTurn();
			eventNode.SetChrHandle(m_nextChrHandle);
			battleManager.AddEvent(eventNode);
		}
	}

	public void SetNextChrHandle(int handle)
	{
		m_nextChrHandle = handle;
	}
}
