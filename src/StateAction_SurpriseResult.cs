/*
 * Reads the surprise ID from the surprise roulette controller of the active dungeon map and stores
 * it in the AI variable whose index is values[0].
 */
using System.Collections.Generic;
using ChrUtilities;
using UnityEngine;

/*!
 * @brief 不意打ちルーレットの結果をAIの中に保存する
 */
public class StateAction_SurpriseResult : StateAction {
	public StateAction_SurpriseResult()
	{
	}


	public override void	ActionBegin( List<string> values )
	{
		// values[0] must hold an integer variable index; it is parsed before anything else is
		// read.
		int variable = int.Parse(values[ 0 ]);

		// 使用するAIをセット
		ChrAI ai = GetAI();

		DungeonMapManager mapManager = GameManager.GetInstance().GetDungeonMapManager();
		SurpriseRouletteCtrl controller = mapManager.GetActiveMap().GetSurpriseRouletteCtrl();
		// The stored value is whatever GetSurpriseId returns when the action begins.
		ai.SetVariable( variable, controller.GetSurpriseId() );
	}
	
	//! 終了したか
	public override bool IsEnd()
	{
        return false;
	}
}
