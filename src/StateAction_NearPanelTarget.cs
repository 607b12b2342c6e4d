/*
 * Targets the map panel that carries the ID given as the first action value and is closest to the
 * AI's owner. Panels of the active map are filtered by that ID and ranked by the AI's step count,
 * then by map distance from the owner. The first one becomes the AI target.
 */
using StateDefine;				// 状態定義
using System;					// 
using System.Collections;		// 
using System.Collections.Generic;
using System.Linq;

using CharacterDefine;			// SKILL_TYPEを見るために入れてます。
using InputDefines;				// INPUT_TYPEを見るために入れてます。
using MapUtilities;				// マップユーティリティ

public class StateAction_NearPanelTarget : StateAction
{
	
	public StateAction_NearPanelTarget()
	{
	}

	public override void ActionBegin(List<string> values)
	{
		// int.Parse throws when the first value is missing or not a number.
		int						id				= int.Parse(values[0]);
		
		ChrAI					ai				= GetAI();
		DungeonMapCtrl			dungeonMap		= GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		List<MapPanel>			panelList		= dungeonMap.GetPanelList();
		int[]					ownerPos		= ai.GetOwner().GetMapPosition();
		
		// パネル
		MapPanel panel = null;

		List<MapPanel> list = new List<MapPanel>();
		foreach (MapPanel ctrl in panelList)
		{
			// パネルがない
			if ( ctrl == null )
			{
				continue;
			}

			// パネルはあるけど違うパネル
			if ( ctrl.GetPanelId() != id )
			{
				continue;
			}

			list.Add( ctrl );
		}

        // When no panel carries the ID, FirstOrDefault returns null and the target is cleared
        // below.
        panel = list.OrderBy( t => ai.GetMinStep( t.GetTargetCtrl().GetHandle() ) )
                    .ThenBy( t => MapUtility.GetDistance( ownerPos, t.GetPos() ) )
                    .FirstOrDefault();

		ai.SetTarget( panel != null ? panel.GetTargetCtrl() : null );
	}

	public override bool IsEnd()
	{
		return false;
	}
}
