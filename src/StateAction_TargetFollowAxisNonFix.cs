/*
 * ActionBegin is empty, so starting this action changes nothing on the AI, and IsEnd is not
 * overridden here.
 */
using UnityEngine;
using System.Collections.Generic;
using ChrUtilities;

/*!
 * @brief ターゲットを十字方向に追跡する
 */
public class StateAction_TargetFollowAxisNonFix : StateAction {
	public StateAction_TargetFollowAxisNonFix()
	{
	}

	//! 開始時の処理
	public override void	ActionBegin( List<string> values )
	{
	}
}
