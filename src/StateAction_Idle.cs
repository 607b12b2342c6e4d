/*
 * Makes the AI stand still by setting its input to idle when the action begins, with no other
 * effect.
 */
using StateDefine;				// 状態定義
using System;					// 
using System.Collections;		// 
using System.Collections.Generic;

using CharacterDefine;			// SKILL_TYPEを見るために入れてます。
using InputDefines;             // INPUT_TYPEを見るために入れてます。


public class StateAction_Idle : StateAction
{
	
	public StateAction_Idle()
	{
	}

	public override void ActionBegin(List<string> values)
	{
		ChrAI ai = GetAI();
		ai.SetInputType(INPUT_TYPE.INPUT_TYPE_IDLE);
	}
}
