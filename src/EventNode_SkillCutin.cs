/*
 * Plays a skill cut-in for a character and then its action animation. Begin requests the cut-in
 * and hands the target position list to the character's skill set, so SetGood and SetPosList must
 * be called before it. SetActionType and SetIsChant are read later in Update, which polls the
 * cut-in and ends the node on the frame it finishes. A missing character ends the node in either
 * method.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventNode_SkillCutin : EventNode
{
	CharacterDefine.CHR_ACTION_TYPE	m_actionType;
	bool							m_isChant	= false;
	bool							m_isGood	= false;
	List<DamageDefines.DAMAGE_SEARCH_INFO> m_posList = new List<DamageDefines.DAMAGE_SEARCH_INFO>();

	public override void Begin()
	{
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl ctrl = characterManager.GetCharacterByHandle(m_chrHandle);
		if(ctrl == null)
		{
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}
		ctrl.GetActionCtrl().GetStateCtrl().GetCutInCtrl().RequestCutIn(m_isGood);

        _SkillSetNegativeParts(ctrl);//キャラのスキルセットに攻撃対象パーツを設定

		base.Begin();
	}
	public void SetActionType(CharacterDefine.CHR_ACTION_TYPE actionType)
	{
		m_actionType = actionType;
	}
	public void SetIsChant(bool isChant)
	{
		m_isChant = isChant;
	}

	public void SetPosList(List<DamageDefines.DAMAGE_SEARCH_INFO> pos)
	{
		// The caller's list is stored by reference, not copied.
		m_posList = pos;
	}

	public void SetGood(bool b)
	{
		m_isGood = b;
	}

	public override void Update()
	{
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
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
			if(!m_isChant)
			{
				chrState.TriggerSkillAnimation(m_actionType);
			}
			else
			{
				chrState.TriggerPlayActionAnimation(m_actionType);
				HeroParam heroParam = paramManager.GetHeroParam(ctrl.GetHeroId());
				if(heroParam != null)
				{
					soundManager.GenerateVoice(heroParam.voice_group_id, 24, 0f);
				}
			}
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		}

		base.Update();
	}

    //スキル発動時にキャラクターが持つSkillSetの攻撃対象パーツを更新します
    void _SkillSetNegativeParts(CharacterCtrl owner)
    {
        owner.SkillSetNegativeParts(m_posList);
    }
}
