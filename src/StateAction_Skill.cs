/*
 * Turns the configured action type into a skill input for the AI. SetActionType must be called
 * before ActionBegin. m_actionType maps SKILL_1 to SKILL_4 and SKILL_SP onto the matching input
 * types, and any other value yields an idle input. IsEnd is not overridden here.
 */
using UnityEngine;
using System.Collections.Generic;
using ChrUtilities;

/*!
 * @brief スキル発動
 */
public class StateAction_Skill : StateAction {

    /// <summary>
    /// Holds whatever SetActionType last stored; a value that matches no case in ActionBegin's
    /// switch produces an idle input.
    /// </summary>
    StateDefine.ACTION_TYPE_ENUM  m_actionType;

	public StateAction_Skill()
	{
	}

	//! 開始時の処理
	public override void	ActionBegin( List<string> values )
	{
		// 使用するAIをセット
		ChrAI ai = GetAI();

		// Idle is the fallback that is kept when the switch matches no case.
		InputDefines.INPUT_TYPE	inputType	= InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE;

		switch( m_actionType ) {
		case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_1:	// エンジン１
			inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_1;
			break;

		case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_2:	// エンジン２
			inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_2;
			break;

		case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_3:	// エンジン３
			inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_3;
			break;

		case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_4:	// エンジン４
			inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_4;
			break;

		case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_SP:	// エンジンSP
			inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_SP;
			break;
		}

		// Only the input type is handed over; this action does not check the skill's availability.
		ai.SetInputType( inputType );	// 入力タイプ設定（ここが大事）
	}

	//! 発動するスキルを設定する
	public void	SetActionType( StateDefine.ACTION_TYPE_ENUM actionType )
	{
		// Takes effect at the next ActionBegin.
		m_actionType = actionType;
	}
}
