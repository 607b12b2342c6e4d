/*
 * Builds the set of squares reachable in one or two moves. The first pass adds the single-step
 * squares from the character's position as MOVE entries. The second pass recomputes the first-step
 * squares with ignoreArrow set to false and expands each one by a further step, adding new squares
 * as ORANGE. A square already present is never added twice, so the cheaper first-pass entry wins.
 * A second step that lands back on the starting square is marked WHITE and is kept only for travel
 * requests.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManipulationNode_DoubleMove : ManipulationNode
{
	List<int[]> m_positionList;

	/// <summary>
	/// double moveコマンドのチェックボックスを生成する
	/// </summary>
	public static ManipulationNode_DoubleMove CreateInstance(CharacterCtrl chara, bool isTravelRequest = false)
	{
		ManipulationNode_DoubleMove node = new ManipulationNode_DoubleMove();

		// １回目
		int[] basePos	= chara.GetMapPosition();
		var move1		= ManipulationNode_Move.CreateInstance(chara, basePos);
		foreach( ManipulationInfo info in move1.GetPositionList() )
		{
			// 重複は除外
			if( node.GetPositionList().Exists(e => FsArrayUtility.IntEquals(e.position, info.position)) )
			{
				continue;
			}

			var cost = 1;
			node.AddPosition(info.position, DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_MOVE, cost);
		}


		//1回目で移動できる場所の周囲から２回目の移動ができる場所を取得
		move1 = ManipulationNode_Move.CreateInstance(chara, basePos, false);
		foreach( ManipulationInfo info in move1.GetPositionList() )
		{
			var move2 = ManipulationNode_Move.CreateInstance(chara, info.position);
			foreach( ManipulationInfo info2 in move2.GetPositionList() )
			{
				// 重複は除外
				if( node.GetPositionList().Exists(e => FsArrayUtility.IntEquals(e.position, info2.position)) )
				{
					continue;
				}

				var cost2 = 2;
				var pointType2 = DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ORANGE;
				// For example, starting at (3,4), stepping to (4,4) and back to (3,4) turns the
				// return square WHITE.
				if(basePos[0] == info2.position[0] && basePos[1] == info2.position[1]){
					pointType2 = DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_WHITE;
					if(!isTravelRequest){
						continue;
					}
				}
				node.AddPosition(info2.position, pointType2, cost2);
			}
		}
		
		return node;
	}
}
