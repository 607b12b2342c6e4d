/*
 * Builds a node that marks, in white, the map positions of the living party members who can still
 * be given an instruction. The party is chosen by the player's type. The loop skips the player
 * hero, characters who already have an instruction, characters flagged as immobile, enemy-type
 * heroes and charmed characters. No range or path check is made, so a qualifying member anywhere
 * on the map is included.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManipulationNode_BudyInstraction : ManipulationNode
{

	List<int[]> m_positionList;

	/// <summary>
	/// チェックボックスを生成する
	/// </summary>
	/// <param name="playerCtrl">Player control.</param>
	public static ManipulationNode_BudyInstraction CreateInstance(CharacterCtrl playerCtrl)
	{
		ManipulationNode_BudyInstraction node = new ManipulationNode_BudyInstraction();

		var manager = GameManager.GetInstance().GetCharacterManager();		//　キャラクター管理クラスを取得
		// Only living members of the party that matches the calling player's type are considered.
		var charaList = manager.GetAliveParty(playerCtrl.GetPlayerType());

		foreach(CharacterCtrl chara in charaList)
		{
			// プレイヤーなら除外
			if( chara.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER )
			{
				continue;
			}

			// 既に指示済みなら除外
			if( chara.HasInstruction() )
			{
				continue;
			}

			ChrActionProperties propeties = chara.GetActionProperties();

			if( propeties.IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_IS_IMMOBILITY))
			{
				continue;
			}

			if( chara.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY )
			{
				continue;
			}

			if( chara.IsCharm() ) {
				continue;
			}

			// ノードを追加
			node.AddPosition(chara.GetMapPosition(), DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_WHITE);	// 移動の位置
		}

		return node;
	}
}
