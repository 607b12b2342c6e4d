/*
 * Moves the AI to the next entry of its skill setting list, for the two next-skill action types.
 * The index kept in AI variable 54 is incremented and saved first. The skill at that index then
 * becomes the AI's skill type, or none once the list runs out.
 */
using StateDefine;				// 状態定義
using System;					// 
using System.Collections;		// 
using System.Collections.Generic;

using CharacterDefine;			// SKILL_TYPEを見るために入れてます。
using InputDefines;				// INPUT_TYPEを見るために入れてます。


public class StateAction_NextSkill : StateAction
{


	public StateAction_NextSkill()
	{
	}

	public override void ActionBegin(List<string> values)
	{
		if (GetActionType() != ACTION_TYPE_ENUM.SM_ACTION_TYPE_NEXT_SKILL_RANDOM &&
			GetActionType() != ACTION_TYPE_ENUM.SM_ACTION_TYPE_NEXT_SKILL)
		{
			return;
		}

		ChrAI ai = GetAI();
        // スキル（ランダム）ステートの可変長変数のIndexは「ALUA_SKILL_CHECK_INDEX(54)」
		int preIndex = ai.GetVariable(54);
		++preIndex;

        DebugLog.AILog( "評価対象スキルのインデックス = " + preIndex );

		// The increment is saved before the list check, so the index advances even when the
		// setting list is missing.
		ai.SetVariable(54, preIndex);

        List<StateDefine.SKILL_SETTING_INFO> list = ai.GetSkillSettingList();
        if ( list == null )
        {
            if ( GetActionType() == ACTION_TYPE_ENUM.SM_ACTION_TYPE_NEXT_SKILL_RANDOM )
            {
                DebugLog.AILog( "エラー：【スキル設定(ランダム)】が先に呼ばれていません。" );
            }
            else
            {
                DebugLog.AILog( "エラー：【スキル設定】が先に呼ばれていません。" );
            }
            return;
        }

		// With a three-entry list, a stored index of 1 becomes 2 and selects the last skill. The
		// next call makes it 3 and sets SKILL_TYPE_NONE.
		if (list.Count > preIndex)
		{
			ai.SetSkillType(list[preIndex].skillType);
		}
		else
		{
			ai.SetSkillType(SKILL_TYPE.SKILL_TYPE_NONE);
		}
	}

	public override bool IsEnd()
	{
		return false;
	}
}
