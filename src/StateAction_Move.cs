/*
 * Turns a directional move action into the matching input for the AI. SetActionType must be called
 * before ActionBegin. ActionBegin then translates m_actionType through the switch and hands the
 * resulting input to the AI.
 */
using StateDefine;				// 状態定義
using System;					// 
using System.Collections;		// 
using System.Collections.Generic;

using CharacterDefine;			// SKILL_TYPEを見るために入れてます。
using InputDefines;             // INPUT_TYPEを見るために入れてます。

public class StateAction_Move : StateAction
{
	/// <summary>
	/// Holds the action type given to SetActionType. Until that call it keeps the enum's default
	/// value.
	/// </summary>
	StateDefine.ACTION_TYPE_ENUM m_actionType;

	public StateAction_Move()
	{
	}

	public override void ActionBegin(List<string> values)
	{
		ChrAI ai = GetAI();
		// Any action type not listed in the switch leaves the input at idle, so the AI stays put.
		INPUT_TYPE input = INPUT_TYPE.INPUT_TYPE_IDLE;

		switch (m_actionType)
		{
			case ACTION_TYPE_ENUM.SM_ACTION_TYPE_FRONT_MOVE:
				input = InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT;
				break;

			case ACTION_TYPE_ENUM.SM_ACTION_TYPE_FRONT_RIGHT_MOVE:
				input = InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_RIGHT;
				break;

			case ACTION_TYPE_ENUM.SM_ACTION_TYPE_RIGHT_MOVE:
				input = InputDefines.INPUT_TYPE.INPUT_TYPE_RIGHT;
				break;

			case ACTION_TYPE_ENUM.SM_ACTION_TYPE_BACK_RIGHT_MOVE:
				input = InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_RIGHT;
				break;

			case ACTION_TYPE_ENUM.SM_ACTION_TYPE_BACK_MOVE:
				input = InputDefines.INPUT_TYPE.INPUT_TYPE_BACK;
				break;

			case ACTION_TYPE_ENUM.SM_ACTION_TYPE_LEFT_BACK_MOVE:
				input = InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_LEFT;
				break;

			case ACTION_TYPE_ENUM.SM_ACTION_TYPE_LEFT_MOVE:
				input = InputDefines.INPUT_TYPE.INPUT_TYPE_LEFT;
				break;

			case ACTION_TYPE_ENUM.SM_ACTION_TYPE_FRONT_LEFT_MOVE:
				input = InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_LEFT;
				break;
		}
		
		ai.SetInputType(input);
	}

	/// <summary>
	/// This must be called before ActionBegin for the switch to pick a direction.
	/// </summary>
	public void SetActionType( ACTION_TYPE_ENUM actionType ) { m_actionType = actionType; }
}
