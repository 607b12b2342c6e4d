/*
 * Targets the treasure box nearest to the AI's current target. The object manager's list is
 * filtered down to treasure boxes. They are ranked by the AI's step count and then by map distance
 * from the current target's position, and the first becomes the new target.
 */
using StateDefine;				// 状態定義
using System;					// 
using System.Collections;		// 
using System.Collections.Generic;
using System.Linq;

using CharacterDefine;			// SKILL_TYPEを見るために入れてます。
using InputDefines;				// INPUT_TYPEを見るために入れてます。
using MapUtilities;				// マップユーティリティ

public class StateAction_NearTreasureBoxTarget : StateAction
{
        
	public StateAction_NearTreasureBoxTarget()
	{
	}

	public override void ActionBegin(List<string> values)
	{
		ChrAI ai = GetAI();

		DungeonMapObjectManager dungeonMapObjectManager	= GameManager.GetInstance().GetDungeonMapObjectManager();

		// The current target supplies the reference position. Without one, the action logs and
		// returns, leaving the target unset.
		if ( ai.GetTarget() == null )
		{
			DebugLog.AILog("ターゲットを持っていないので失敗");
			return;
		}

		List<DungeonMapObjectCtrl>	listObj		= dungeonMapObjectManager.GetObjectList();
		int[]					ownerPos	= ai.GetTarget().GetPosition();
		DungeonMapObjectCtrl			targetObj	= null;
		List<DungeonMapObjectCtrl>	listObjTarget= new List<DungeonMapObjectCtrl>();

		foreach (DungeonMapObjectCtrl ctrl in listObj)
		{
			// 宝箱以外
			if ( !(ctrl is TreasureBoxObjectCtrl) )
			{
				continue;
			}

			listObjTarget.Add( ctrl );
		}
        
        targetObj = listObjTarget.OrderBy( t => ai.GetMinStep( t.GetTargetCtrl().GetHandle() ) )
                    .ThenBy( t => MapUtility.GetDistance( ownerPos, t.GetMapPosition() ) )
                    .FirstOrDefault();

		// With no treasure box on the list, the target is cleared.
		ai.SetTarget( targetObj != null ? targetObj.GetTargetCtrl() : null );
	}

	public override bool IsEnd()
	{
		return false;
	}
}
