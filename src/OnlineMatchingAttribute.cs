using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// マッチング画面初期化属性
/// </summary>
public class OnlineMatchingAttribute : Attribute
{
	/// <summary>
	/// ダンジョン情報
	/// </summary>
	public DungeonStageParam dungeonStage { get; set; }

	/// <summary>
	/// ダンジョン情報
	/// </summary>
	public DungeonParam dungeonParam { get; set; }

	/// <summary>
	/// アイテムリスト
	/// </summary>
	public List<HeroStatusCalculator> statusList { get; set; }
}
