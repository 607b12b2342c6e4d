/*
 * Moves the AI to the next target in its target list, using AI variable 55 as the current
 * position.
 */
using StateDefine;				// 状態定義
using System;					// 
using System.Collections;		// 
using System.Collections.Generic;

using CharacterDefine;			// SKILL_TYPEを見るために入れてます。
using InputDefines;				// INPUT_TYPEを見るために入れてます。


public class StateAction_NextTarget : StateAction
{


	public StateAction_NextTarget()
	{
	}

	public override void ActionBegin(List<string> values)
	{
		ChrAI ai = GetAI();
        // ターゲット設定の可変長変数のIndexは「ALUA_TARGET_SETTING_INDEX(55)」
		int preIndex = ai.GetVariable(55);

		// The action reads entry index+1, sets that target, then stores index+1 so the following
		// call moves one further. For example, a stored 0 selects entry 1.
		TargetCtrl target = ai.GetTargetByIndex(preIndex + 1);

		ai.SetTarget(target);
		// ターゲット設定の可変長変数のIndexは「ALUA_TARGET_SETTING_INDEX(55)」
		ai.SetVariable(55, preIndex + 1);
    }

	public override bool IsEnd()
	{
		return false;
	}
}
