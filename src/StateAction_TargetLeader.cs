/*
 * Targets the player-side hero closest to the owner. Heroes are ordered by the AI's minimum step
 * count to each hero's target handle, ties are broken by map distance from the owner, and the
 * first hero becomes the AI target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ChrUtilities;
using MapUtilities;

/*!
 * @brief リーダーにターゲットする
 */
public class StateAction_TargetLeader : StateAction {
	public StateAction_TargetLeader()
	{
	}

	//! 開始時の処理
	public override void	ActionBegin( List<string> values )
	{
		// 使用するAIをセット
		ChrAI ai = GetAI();

		// キャラクター管理。各種クラスのインスタンスを操作可能。
		CharacterManager chrMana = GameManager.GetInstance().GetCharacterManager();
		
		// The owner's position serves only as the tie-breaker in the ordering.
		CharacterCtrl owner = ai.GetOwner();

		// プレイヤー勢
		List<CharacterCtrl> heroList = chrMana.GetHeroList( CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );
		// 距離の近い順に
		List<CharacterCtrl> sortHeroList = heroList.OrderBy( t => ai.GetMinStep( t.GetTargetCtrl().GetHandle() ) ).ThenBy( x => MapUtility.GetDistance( x.GetMapPosition(), owner.GetMapPosition() ) ).ToList();
		// 一番最初
		CharacterCtrl TargetHero = sortHeroList.GetFirst();

		// The hero list is always the PLAYER hero type, regardless of the owner's own player type.
		ai.SetTarget( TargetHero.GetTargetCtrl() );	// ターゲットをセット
	}
	
	//! 終了したか
	public override bool IsEnd()
	{
        // Never reports completion.
        return false;
	}
}
