/*
 * Points the AI's target at the player-side hero that matches the owner's player type, so later
 * target actions act on that hero; if no such hero is found, the target is cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using ChrUtilities;

/*!
 * @brief プレイヤーにターゲットする
 */
public class StateAction_PlayerTarget : StateAction {
	public StateAction_PlayerTarget()
	{
	}

	//! 開始時の処理
	public override void	ActionBegin( List<string> values )
	{
		// 使用するAIをセット
		ChrAI ai = GetAI();

		// パズルキャラクター
		CharacterCtrl owner = ai.GetOwner();

		// キャラクター管理。各種クラスのインスタンスを操作可能。
		CharacterManager chrMana = GameManager.GetInstance().GetCharacterManager();

		CharacterCtrl heroCtrl = null;

		// プレイヤーチームを取得
		heroCtrl = chrMana.GetHero( owner.GetPlayerType(), CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );

		if( heroCtrl != null ) {
			ai.SetTarget( heroCtrl.GetTargetCtrl() ); // ターゲットをセット
		}else{
			// Clearing the target instead of keeping the old one means target-based actions, such
			// as StateAction_TargetFollow, see null and fall back to an idle input.
			ai.SetTarget( null );
		}
	}
	
	//! 終了したか
	public override bool IsEnd()
	{
        // Never reports completion; all the work happens once in ActionBegin.
        return false;
	}
}
