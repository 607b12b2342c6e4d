using UnityEngine;
using System;

/// <summary>
/// モーションビューアーシーン初期化属性
/// </summary>
public class MotionViewSceneAttribute : Attribute
{
	/// <summary>
	/// 対応するダンジョンIndex
	/// </summary>
	public int dungeonIndex
	{
		// Dungeon index whose data the viewer loads; defaults to zero when not set.
		get; set;
	}
}
