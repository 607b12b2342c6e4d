/*
 * Copies the owner's chicken exit turn into the AI variable whose index is the first argument;
 * with no argument nothing happens.
 */
using System.Collections.Generic;
using ChrUtilities;
using UnityEngine;

/*!
 * @brief 撤退状態になったターンを指定する
 */
public class StateAction_SetChickenExitTurn : StateAction {
	public StateAction_SetChickenExitTurn()
	{
	}

	//! 開始時の処理
	public override void	ActionBegin( List<string> values )
	{
		if( values.Count < 1 ) {
			return;
		}

		// 使用するAIをセット
		ChrAI ai = GetAI();

		// values[0] is a variable index, not a turn count; the stored value comes from the owner.
		int variableValue = int.Parse(values[ 0 ]);

		// 撤退状態になったターン数を指定した変数に入れる
		ai.SetVariable( variableValue, GetAI().GetOwner().GetChickenExitTurn() );
	}
	
	//! 終了したか
	public override bool IsEnd()
	{
        return false;
	}
}
