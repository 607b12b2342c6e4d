/// <summary>
/// Holds the schema version and dungeon_stage_floor_map rows, each an id with its map data kept as
/// a string.
/// </summary>
public class DungeonStageFloorMapParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class DungeonStageFloorMapParam
{
	public const string TABLE_NAME = "dungeon_stage_floor_map";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public string map_data;			// 3. マップデータ
}
