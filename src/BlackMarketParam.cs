/// <summary>
/// Holds the schema version and black_market rows: a window given as start and end strings, plus a
/// threshold.
/// </summary>
public class BlackMarketParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class BlackMarketParam
{
	public const string TABLE_NAME = "black_market";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public string start_at;			// 3. 開始日時
	public string end_at;			// 4. 終了日時
	public int threshold_hm;			// 5. 閾値
}
