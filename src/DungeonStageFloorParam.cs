public class DungeonStageFloorParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class DungeonStageFloorParam
{
	public const string TABLE_NAME = "dungeon_stage_floor";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. ダンジョン階層id
	public int dungeon_stage_id;			// 3. 該当ダンジョンのID
	/// <summary>
	/// Numbered 3-2, so the column numbers after it stay the same.
	/// </summary>
	public int dungeon_stage_floor_map_group_id;			// 3-2. ダンジョン階層グループマップID
	public int floor_order;			// 4. 読み込み順序
	/// <summary>
	/// is_fix is an int, not a bool, even though it answers a yes or no question.
	/// </summary>
	public int is_fix;			// 5. 毎回データを保存するかどうか
	/// <summary>
	/// Counted in minutes, so 5 means 300 seconds.
	/// </summary>
	public int limit_time;			// 6. 時間制限(分)
	public int background_id;			// 7. 背景画像シーケンス
	public int normal_panel_texture_id;			// 8. 通常パネルのテクスチャid
	public int bgm_id;			// 9. BGMシーケンス
	/// <summary>
	/// Each max_ field comes before its min_ twin, the reverse of ChickenParam's min-then-max
	/// order.
	/// </summary>
	public int max_light_wall;			// 10. 炎壁のMax値
	public int min_light_wall;			// 11. 炎壁のMin値
	public int panel_rate_group_id;			// 12. どのパネルが出現するかを決めるレートのグループid
	public int surprise_rate_group_id;			// 13. 何ターン目で仕掛けPをだすかをきめるレートのグループid
	/// <summary>
	/// The surprise turn is drawn between min_surprise_turn and max_surprise_turn. Both comments
	/// carry the number 14.
	/// </summary>
	public int max_surprise_turn;			// 14. 何ターン目かを決める乱数のMax値
	public int min_surprise_turn;			// 14. 何ターン目かを決める乱数のMin値
	public int max_enemy;			// 15. エネミー数のMax値
	public int min_enemy;			// 16. エネミー数のMin値
	public int enemy_rate_group_id;			// 17. どの敵が出現するかを決めるレートのグループid
	public int max_treasure_count;			// 18. 宝の数Max値
	public int min_treasure_count;			// 19. 宝の数Min値
	public int treasure_rate_group_id;			// 20. 宝カードテーブル
	public int max_object_count;			// 21. 謎の物体最大値
	public int min_object_count;			// 22. 謎の物体最小値
	public int object_rate_group_id;			// 23. 謎の物体レートグループID
	public int max_pillar_count;			// 24. 柱最大数
	public int min_pillar_count;			// 25. 柱最小数
}
