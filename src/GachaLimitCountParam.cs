/// <summary>
/// Holds the schema version and gacha_limit_count rows: for a gacha id, a count limit and whether
/// that count is shown.
/// </summary>
public class GachaLimitCountParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class GachaLimitCountParam
{
	public const string TABLE_NAME = "gacha_limit_count";

	public int number;		// 1. テーブル内シーケンス
	public int id;		// 2. ID
	public int gacha_id;		// 3. ガチャID
	public int limit_count;		// 4. 出現までの回数
	public bool limit_display_flg;		// 5. 出現回数表示フラグ
}
