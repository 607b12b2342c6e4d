/*
 * Base for sets of action-button destinations. Subclasses fill the position list through
 * AddPosition, and FlashPanel asks the active dungeon map to flash each stored position with its
 * own target type.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 行動ボタン　目的地ノード
/// </summary>
public abstract class ManipulationNode
{
	List<ManipulationInfo> m_positionList	= new List<ManipulationInfo>();

	/// <summary>
	/// Returns the live list itself, so callers such as ManipulationNode_DoubleMove read entries
	/// added earlier in the same build.
	/// </summary>
	public List<ManipulationInfo> GetPositionList()
	{
		return m_positionList;
	}

	/// <summary>
	/// 目的地を表示する
	/// </summary>
	public virtual void FlashPanel()
	{
        var activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		foreach(ManipulationInfo info in GetPositionList() )
		{
            activeMap.RequestPointFlashing(info.position, info.pointTargetType, false);
		}
	}

	protected void AddPosition(int[] pos, DungeonMapDefine.POINT_TARGET_TYPE pointTargetType, int actionCost = 1)
	{
		// A null position is dropped silently, so the list holds only non-null coordinate arrays.
		if (null == pos) {
			return;
		}

		var node		= new ManipulationInfo();
		node.position	= pos;
		node.pointTargetType = pointTargetType;

		m_positionList.Add(node);
	}

	protected void AddPosition(int x, int y, DungeonMapDefine.POINT_TARGET_TYPE pointTargetType)
	{
		// Wraps the coordinates in a new two-element {x, y} array.
		AddPosition(new[] { x, y }, pointTargetType);
	}
}
