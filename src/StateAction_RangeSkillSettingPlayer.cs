/*
 * Parses the first argument as an integer and writes it to AI variable slot 53; with no arguments
 * nothing is written.
 */
using System.Collections.Generic;
using ChrUtilities;
using UnityEngine;

/*!
 * @brief 条件により、スキルを決定する
 */
public class StateAction_RangeSkillSettingPlayer : StateAction {
	public StateAction_RangeSkillSettingPlayer()
	{
	}

	//! 開始時の処理
	public override void	ActionBegin( List<string> values )
	{
		if( values.Count == 0 ) {
			return;
		}

		// 使用するAIをセット
		ChrAI ai = GetAI();

		// A non-numeric argument makes int.Parse throw before the variable is set.
		int variable = int.Parse(values[ 0 ]);

		// 指定値を変数に入れる
		ai.SetVariable( 53, variable );
	}
	
	//! 終了したか
	public override bool IsEnd()
	{
        return false;
	}
}
