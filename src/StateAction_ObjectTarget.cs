/*
 * Reads an object ID from the first action value, logging and returning without changing the
 * target when no value is given. Objects from the dungeon object manager with that ID are ranked,
 * and the winner's target control is set on the AI. When none match, the missing ID is logged and
 * the target is cleared.
 */
using StateDefine;				// 状態定義
using System;					// 
using System.Collections;		// 
using System.Collections.Generic;
using System.Linq;

using CharacterDefine;			// SKILL_TYPEを見るために入れてます。
using InputDefines;				// INPUT_TYPEを見るために入れてます。
using MapUtilities;				// マップユーティリティ

/// <summary>
/// Targets the map object of the given ID with the fewest steps and then the shortest distance from the owner.
/// </summary>
public class StateAction_ObjectTarget : StateAction
{
	public StateAction_ObjectTarget()
	{
	}

	public override void ActionBegin(List<string> values)
	{
		DungeonMapObjectManager dungeonMapObjectManager	= GameManager.GetInstance().GetDungeonMapObjectManager();

		// This guard must come before int.Parse, which would otherwise index past the empty list.
		if ( values.Count < 1 )
		{
			DebugLog.AILog("IDが指定されていません。");
			return;
		}

		ChrAI ai							= GetAI();
		int id								= int.Parse( values[0] );
		int[]					ownerPos	= ai.GetOwner().GetMapPosition();

		DungeonMapObjectCtrl				targetObj	= null;
		List<DungeonMapObjectCtrl>	listObj		= dungeonMapObjectManager.GetObjectList();

		// Ties on step count go to map distance from the owner, and full ties keep the object
		// manager's list order.
		targetObj = listObj.Where( t => t.GetObjectId() == id ).OrderBy( t => ai.GetMinStep( t.GetTargetCtrl().GetHandle() ) )
                    .ThenBy( t => MapUtility.GetDistance( ownerPos, t.GetMapPosition() ) )
                    .FirstOrDefault();

		if ( targetObj != null )
		{
			ai.SetTarget( targetObj.GetTargetCtrl() );
		}
		else
		{
			DebugLog.AILog("対象のオブジェクトが存在しません。ID" + id);
			ai.SetTarget( null );
		}
	}

	public override bool IsEnd()
	{
		return false;
	}
}
