public class DungeonParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class DungeonParam
{
	public const string TABLE_NAME = "dungeon";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int dungeon_type;				// 3. ダンジョンタイプ
	public int open_type;				// 4. 開催タイプ
	public int daily_dungeon_no;				// 5. デイリーダンジョンNo
	public string name;			// 6. ダンジョン名
	/// <summary>
	/// dungeon_order sets the listing order. The start and end times are strings.
	/// </summary>
	public int dungeon_order;			// 7. 表示順
	public int banner_id;			// 8. バナー画像ＩＤ
	public int background_id;			// 9. 背景画像ＩＤ
	public string start_at;			// 10. 開始日時
	public string end_at;			// 11. 終了日時
}
