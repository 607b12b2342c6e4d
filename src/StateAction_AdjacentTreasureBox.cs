/*
 * AI state action that counts treasure boxes within one tile of the AI's target, diagonals
 * included. It stores the count in the AI variable whose id is parsed from the first argument.
 * Without a target, it logs and leaves the variable unchanged.
 */
using UnityEngine;

using System.Collections.Generic;

public class StateAction_AdjacentTreasureBox : StateAction
{
	public override void ActionBegin(List<string> values)
	{
		ChrAI ai = GetAI();
		DungeonMapObjectManager objectManager = GameManager.GetInstance().GetDungeonMapObjectManager();

		if (ai.GetTarget() == null)
		{
			DebugLog.AILog("ターゲットを持っていないので失敗");
			return;
		}

		// セットする変数のID
		int variableId = int.Parse(values[0]);

		// 宝箱列挙
		List<DungeonMapObjectCtrl> objectList = objectManager.GetObjectList();

		// ターゲットの位置取得
		int[] targetMapPosition = ai.GetTarget().GetPosition();

		// 隣接している宝箱の数
		int treasureBoxCount = 0;

		foreach (DungeonMapObjectCtrl objectCtrl in objectList)
		{
			if (objectCtrl is TreasureBoxObjectCtrl == false)
			{
				continue;
			}

			// 宝箱の位置を取得
			int[] mapPos = objectCtrl.GetMapPosition();

			// Both branches yield the absolute difference. A target at (3,5) and a box at (4,4)
			// give dx 1 and dy 1, so the box counts; a box at (5,5) gives dx 2 and does not count.
			int dx = targetMapPosition[0] > mapPos[0] ? Mathf.Abs(targetMapPosition[0] - mapPos[0]) : Mathf.Abs(mapPos[0] - targetMapPosition[0]);
			int dy = targetMapPosition[1] > mapPos[1] ? Mathf.Abs(targetMapPosition[1] - mapPos[1]) : Mathf.Abs(mapPos[1] - targetMapPosition[1]);

			if (dx <= 1 && dy <= 1)
			{
				++treasureBoxCount;
			}
		}

		ai.SetVariable(variableId, treasureBoxCount);
	}
}
