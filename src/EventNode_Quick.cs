/*
 * Drives a non-hero character's quick actions frame by frame through a state machine that runs
 * m_value passes of thinking, input, action and effect steps. Begin ends the node at once for a
 * missing, dead or hero character, handing the hero back to the battle manager. Otherwise Update
 * advances at most one step per frame, and each step waits until its ChrStateCtrl call returns
 * true.
 */
using UnityEngine;

public class EventNode_Quick : EventNode
{
	enum QUICK_STATE
	{
		QUICK_STATE_START,
		QUICK_STATE_WAIT_INPUT,
		QUICK_STATE_BEGIN_ACTION,
		QUICK_STATE_WAIT_ACTION,
		QUICK_STATE_OBJECT_EFFECT_BEGIN,
		QUICK_STATE_CONDITION_BEGIN,
		QUICK_STATE_SP_EFFECT_BEGIN,
		QUICK_STATE_PANEL_EFFECT_BEGIN,
		QUICK_STATE_END
	}

	int				m_value				= 0;
	int				m_count				= 0;
	/// <summary>
	/// Pass order is START, WAIT_INPUT, BEGIN_ACTION, WAIT_ACTION, OBJECT_EFFECT_BEGIN,
	/// CONDITION_BEGIN, SP_EFFECT_BEGIN, PANEL_EFFECT_BEGIN, then back to START or the end; the
	/// switch below lists the cases in a different order.
	/// </summary>
	QUICK_STATE		m_quickState		= QUICK_STATE.QUICK_STATE_START;

	public override void Begin()
	{
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl ctrl = characterManager.GetCharacterByHandle(m_chrHandle);
		if(ctrl == null || ctrl.IsDead())
		{
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}

		if(ctrl is HeroCtrl)
		{
			// 味方キャラはスキップする.
			BattleStateManager battleManager = GameManager.GetInstance().GetBattleStateManager();
			// Heroes do not run the quick sequence: the node sets their battle state to START and
			// ends.
			battleManager.SetBattleChrState(GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_START, ctrl.GetChrHandle());
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}
		base.Begin();
	}

	public void SetValue(int value)
	{
		m_value = value;
	}

	public override void Update()
	{
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		UserGUIComponent userGUI = GameManager.GetInstance().GetBattleUIManager().GetGUIComponent();
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		CharacterCtrl ctrl = characterManager.GetCharacterByHandle(m_chrHandle);

		// This is rechecked every frame, so a character that dies partway through ends the node
		// immediately.
		if(ctrl == null || ctrl.IsDead())
		{
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}

		ChrStateCtrl chrState = ctrl.GetActionCtrl().GetStateCtrl();
		switch(m_quickState)
		{
		// キャラクター行動開始。
		case QUICK_STATE.QUICK_STATE_START:
			ctrl.GetOperator().GetManipurator().Thinking();
			m_quickState = QUICK_STATE.QUICK_STATE_WAIT_INPUT;
			// Turn-begin listeners and the your-turn UI fire only for a player-type hero matching
			// the battle data's player type, once per pass.
			if(ctrl.GetPlayerType() == battleData.GetPlayerType() && ctrl.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER)
			{
				EventManager eventManager = GameManager.GetInstance().GetEventManager();
				ActionUtility.Calls<CharacterCtrl>(eventManager.onCharaBeginTurn, ctrl);
				userGUI.OnBeginYourTurn(m_chrHandle);
			}
			break;
		case QUICK_STATE.QUICK_STATE_WAIT_INPUT:
			if (chrState.WaitInput())
			{
				m_quickState = QUICK_STATE.QUICK_STATE_BEGIN_ACTION;
			}
			break;

		// 行動開始演出
		case QUICK_STATE.QUICK_STATE_BEGIN_ACTION:
			if (chrState.BeginAction())
			{
				m_quickState = QUICK_STATE.QUICK_STATE_WAIT_ACTION;
			}
			break;

		// 行動開始演出 終了チェック
		case QUICK_STATE.QUICK_STATE_WAIT_ACTION:
			if (chrState.WaitAction())
			{
				m_quickState = QUICK_STATE.QUICK_STATE_OBJECT_EFFECT_BEGIN;
			}
			break;

		// 状態異常更新
		case QUICK_STATE.QUICK_STATE_CONDITION_BEGIN:
			if (chrState.ConditionBegin())
			{
				m_quickState = QUICK_STATE.QUICK_STATE_SP_EFFECT_BEGIN;
			}
			break;

		// 床効果の状態異常
		case QUICK_STATE.QUICK_STATE_OBJECT_EFFECT_BEGIN:
			if (chrState.ObjectEffectBegin())
			{
				m_quickState = QUICK_STATE.QUICK_STATE_CONDITION_BEGIN;
			}
			break;

		case QUICK_STATE.QUICK_STATE_SP_EFFECT_BEGIN:
			if (chrState.SpEffectBegin())
			{
				m_quickState = QUICK_STATE.QUICK_STATE_PANEL_EFFECT_BEGIN;
			}
			break;

		// 床効果の状態異常終了チェック
		case QUICK_STATE.QUICK_STATE_PANEL_EFFECT_BEGIN:
			if (chrState.PanelEffectBegin())
			{
				// 行動回数が終わったら.
				m_count++;
				// m_count counts completed passes. With m_value 2 the node ends after the second
				// panel step; with m_value 0 or less it still ends after one pass, since m_count
				// is then 1.
				if (m_count >= m_value)
				{
					m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
				}
				else
				{
					m_quickState = QUICK_STATE.QUICK_STATE_START;
				}
			}
			break;
		}

		base.Update();
	}
}
