/// <summary>
/// Holds the schema version and dungeon_stage_treasure_item rows: within a group, a reward kind,
/// the id it targets, and its display order.
/// </summary>
public class DungeonStageTreasureItemParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class DungeonStageTreasureItemParam
{
	public const string TABLE_NAME = "dungeon_stage_treasure_item";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. ステージ報酬ＩＤ
	public int group_id;			// 3. ステージのダンジョンＩＤ
	public int item_type;			// 4. 報酬の種類
	public int target_id;			// 5. 指定ＩＤ
	public int display_order;			// 6. 表示順
}
