/*
 * Collects the squares one step away in each offset of DIRECTION_8, measured from the character's
 * position or from a given basePos. A square is kept only if the active map's IsAbleToWalk accepts
 * the step, and every kept square is tagged MOVE. The FlashPanel override flashes every square as
 * MOVE when the owner's multiple-act count is 1, and otherwise uses each entry's stored type.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManipulationNode_Move : ManipulationNode
{

	List<int[]> m_positionList;
	CharacterCtrl m_owner;
	
	public static ManipulationNode_Move CreateInstance(CharacterCtrl chara, int[] basePos = null, bool ignoreArrow = true)
	{
		DungeonMapCtrl mapCtrl	= DungeonMapManager.GetInstance().GetActiveMap();
		var node				= new ManipulationNode_Move();
		node.m_owner			= chara;

		var deltaPosList = new List<int[]>();
		deltaPosList.AddRange(ManipulationDefine.Constants.DIRECTION_8 );

		// Passing basePos lets callers such as ManipulationNode_DoubleMove expand from a square
		// the character is not standing on.
		int[] currentPos = (basePos == null ) ? chara.GetMapPosition() : basePos;

		foreach( int[] pos in deltaPosList ) 
        {
			int nextX	= currentPos [0] + pos [0];
			// Each offset is added to the base, so (3,4) with offset (1,-1) tests the step to
			// (4,3).
			int nextY	= currentPos [1] + pos [1];

			// 行動不能
			if (mapCtrl.IsAbleToWalk(currentPos[0], currentPos[1], nextX, nextY, chara, true, ignoreArrow) == false) {
				continue;
			}

			// 行動可能
			node.AddPosition(nextX, nextY, DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_MOVE);
		}

		return node;
	}

	public override void FlashPanel()
	{
		var stateCtrl   = m_owner.GetActionCtrl().GetStateCtrl();
        var activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        foreach (ManipulationInfo info in GetPositionList())
        {
            // When the owner's multiple-act count is 1, all squares flash as MOVE, so ORANGE or
            // WHITE types stored by subclasses are shown only at other counts.
            var type = (stateCtrl.GetMultipleActCount() == 1) ? DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_MOVE : info.pointTargetType;
            activeMap.RequestPointFlashing(info.position, type, false);
        }
	}
}
