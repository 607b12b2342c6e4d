/*
 * Stores a random integer in an AI variable: values[0] is the variable index and values[1] is the
 * inclusive upper bound of the draw.
 */
using UnityEngine;
using System.Collections.Generic;
using ChrUtilities;

/*!
 * @brief 変数にランダム値を代入
 */
public class StateAction_RandomVariableSet : StateAction {
	public StateAction_RandomVariableSet()
	{
	}

	//! 開始時の処理
	public override void	ActionBegin( List<string> values )
	{
		// With fewer than two arguments the variable is left untouched.
		if( values.Count < 2 ) {
			return;
		}

		// 使用するAIをセット
		ChrAI ai = GetAI();

		int variableValue	= int.Parse(values[ 0 ]);
		int randomValue		= int.Parse(values[ 1 ]);

		// The +1 makes the given value reachable, as the note says: a bound of 3 gives 0, 1, 2 or
		// 3.
		int value = FSRandom.Range(0, randomValue + 1);	// 0 〜 指定値 の範囲でランダム値
		ai.SetVariable( variableValue, value );
	}
	
	//! 終了したか
	public override bool IsEnd()
	{
        return false;
	}
}
