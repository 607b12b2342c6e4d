/*
 * Hides the battle UI and starts the surprise roulette. When the roulette reports it has started,
 * the player character's battle state is set and the node ends. Update does nothing, so completion
 * depends on that callback.
 */
using UnityEngine;

public class EventNode_SurpriseStart : EventNode
{
	public override void Begin()
	{
		base.Begin();

		// UIの表示、非表示.
		UserGUIComponent userGUI = GameManager.GetInstance().GetBattleUIManager().GetGUIComponent();
		userGUI.SetVisibleUI(false);
		
		SurpriseRouletteCtrl surpriseRouletteCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap().GetSurpriseRouletteCtrl();
		surpriseRouletteCtrl.OnSurpriseStart(() =>
			{
				CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
				BattleStateManager battleManager = GameManager.GetInstance().GetBattleStateManager();
				// The player is set to START, or to END once the game is cleared.
				GameDefines.BATTLE_CHR_STATE state = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_START;
				if(battleManager.IsGameClear())
				{
					state = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_END;
				}
				CharacterCtrl ctrl = characterManager.GetPlayer();
				if(ctrl != null)
				{
					battleManager.SetBattleChrState(state, ctrl.GetChrHandle());
				}
				m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			}
		);
	}

	public override void Update()
	{
	}
}
