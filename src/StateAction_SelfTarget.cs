/*
 * Sets the AI's target to the owner's own target controller, so target-based actions then refer to
 * the character itself.
 */
using UnityEngine;
using System.Collections.Generic;
using ChrUtilities;

/*!
 * @brief 自身にターゲットする
 */
public class StateAction_SelfTarget : StateAction {
	public StateAction_SelfTarget()
	{
	}

	//! 開始時の処理
	public override void	ActionBegin( List<string> values )
	{
		// 使用するAIをセット
		ChrAI ai = GetAI();

		// パズルキャラクター
		CharacterCtrl owner = ai.GetOwner();

		ai.SetTarget( owner.GetTargetCtrl() );
	}
	
	//! 終了したか
	public override bool IsEnd()
	{
        // Never reports completion.
        return false;
	}
}
