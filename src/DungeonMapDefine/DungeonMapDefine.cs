/*
 * Plain data holders for dungeon map code: a grid search node scored by distance plus history
 * length, and tallies of items obtained and enemies defeated, each created with a count of 1.
 */
using System.Collections.Generic;

namespace DungeonMapDefine
{
	/// <summary>
	/// 探索情報.
	/// </summary>
	public struct SearchNode
	{
		public int x;
		public int y;
		public int distance;
		public List<int[]> history;
		
		public SearchNode( int x, int y, int distance )
		{ 
			this.x = x; 
			this.y = y; 
			this.distance = distance;
			this.history = new List<int[]>();
		}

		/// <summary>
		/// Example: distance 4 with 3 history entries scores 7. A default SearchNode leaves history
		/// null, so only call this on constructed nodes.
		/// </summary>
		public int GetValue()
		{
			return this.distance + this.history.Count;
		}
	}

	/// <summary>
	/// ダンジョン取得アイテムデータ.
	/// </summary>
	public class DungeonGetItemData
	{
		public DungeonGetItemData( TreasureItemRateParam param )
		{
			treasure_item_rate_id				= param.id;					// 宝箱抽選テーブルID
			item_id								= param.item_id;			// アイテムID
			// count starts at 1 whatever param.count is, and param.count goes to item_count.
			count								= 1;						// 取得数
			item_count							= param.count;				// アイテムの取得数
		}
		
		// ダンジョンで取得したアイテムID
		public int item_id								{ get; set; }

		// 宝箱抽選テーブルID
		public int treasure_item_rate_id				{ get; set; }
		
		// 取得数
		public int count								{ get; set; }

		// アイテムの取得数
		public int item_count							{ get; set; }
	}
	
	/// <summary>
	/// ダンジョンで倒したモンスターのデータ.
	/// </summary>
	public class DungeonFellDownEnemyData
	{
		public DungeonFellDownEnemyData( int enemy_id )
		{
			this.enemy_id = enemy_id;
			count = 1;
		}
		
		// モンスターID
		public int enemy_id								{ get; set; }
		
		// 倒した数
		public int count								{ get; set; }
	}
}
